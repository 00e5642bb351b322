// Jobs 3 to 5: exploring a level, finding its targets, the targets panel and the target info.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameKit
{
	static readonly Vector2 middle = new Vector2(960f, 540f);	// 108 pixels a world unit at the level camera's start

	/// <summary>
	/// One frame of wheel input at the screen middle; a positive delta zooms in.
	/// </summary>
	static void Scroll(float delta)
	{
		EngineHost.mousePosition = middle;
		EngineHost.mouseScrollDelta = new Vector2(0f, delta);
		EngineHost.Step();
	}

	[Fact]
	public void DragPans_WheelZoomsWithinBounds_TheCameraComesBackWhereItWasLeft()
	{
		Boot();
		Go("JungleTutorial");
		Camera cam = Camera.main;
		// Dragging 216, 108 px right and up moves the camera 2, 1 units the other way, so the
		// level follows the pointer.
		DragScreen(middle, middle + new Vector2(216f, 108f));
		Assert.Equal(new Vector3(-2f, -1f, -10f), cam.transform.position);
		// Steps of 20 and -40 overshoot the zoom range, so the sizes 2 and 8 are its clamped ends.
		Scroll(20f);
		Assert.Equal(2f, cam.orthographicSize);
		Scroll(-40f);
		Assert.Equal(8f, cam.orthographicSize);

		// Back at the menu and in again, the level camera returns to the panned position and the
		// size-8 zoom.
		LevelManager.LoadMenu();
		EngineHost.RunSeconds(1.5f);
		Go("JungleTutorial");
		Assert.Equal(new Vector3(-2f, -1f, -10f), Camera.main.transform.position);
		Assert.Equal(8f, Camera.main.orthographicSize);
	}

	[Fact]
	public void PinchZooms_APressOnTheInterfaceDoesNotPan()
	{
		Boot();
		Go("JungleTutorial");
		Camera cam = Camera.main;
		DragScreen(new Vector2(300f, 80f), new Vector2(700f, 200f));	// begins on the targets panel
		Assert.Equal(new Vector3(0f, 0f, -10f), cam.transform.position);

		// Two touches 200, then 400 px apart, one frame each: doubling their distance halves the
		// size from 5 to 2.5 without moving the camera.
		foreach (float half in new[] { 100f, 200f }) {
			EngineHost.touches = new List<Touch> { new Touch { fingerId = 0, position = middle - new Vector2(half, 0f) },
				new Touch { fingerId = 1, position = middle + new Vector2(half, 0f) } };
			EngineHost.Step();
		}
		EngineHost.touches = new List<Touch>();
		EngineHost.Step();
		Assert.Equal(2.5f, cam.orthographicSize, 3);
		Assert.Equal(new Vector3(0f, 0f, -10f), cam.transform.position);
	}

	[Fact]
	public void AFixedCameraFollowsItsTarget_AndZoomsWithinBounds()
	{
		// The kit's camera is destroyed and a frame run so Camera.main finds the new one, whose
		// Camera and follow target are set before CameraFixed wakes.
		Object.Destroy(Camera.main.gameObject);
		Frames(1);
		Transform walker = new GameObject("Walker").transform;
		walker.position = new Vector3(3f, 1f, 0f);
		CameraFixed cf = Make<CameraFixed>("Main Camera", set: c => {
			c.gameObject.tag = "MainCamera";
			c.gameObject.AddComponent<Camera>().orthographicSize = 5f;
			c.followTarget = walker;
			c.allowZooming = true;
		});
		Frames(1);
		Assert.Equal(new Vector3(3f, 1f, -10f), cf.transform.position);
		walker.position = new Vector3(-2f, 0f, 0f);
		Frames(1);
		Assert.Equal(new Vector3(-2f, 0f, -10f), cf.transform.position);
		// With the walker inactive, the camera stays at -2, 0 although the walker moved to 0, 0,
		// and the wheel still zooms to 2 because allowZooming is on.
		walker.gameObject.SetActive(false);
		walker.position = Vector3.zero;
		Scroll(20f);
		Assert.Equal(new Vector3(-2f, 0f, -10f), cf.transform.position);
		Assert.Equal(2f, cf.cam.orthographicSize);
	}

	[Fact]
	public void ATappedTargetIsFoundOnce_WithSoundFeedbackPanelMarkAndSave()
	{
		Boot();
		Go("JungleTutorial");
		Find(0);
		Findable ada = Get<Findable>("Ada");
		Assert.True(ada.wasFound);
		Assert.Contains(Target("JungleTutorial", "Ada"), Saved("targets.data"));
		Assert.Contains(Playing(), n => n.StartsWith("Hallo"));
		Assert.True(ada.interfacePreview.foundMark.activeSelf);
		Assert.NotNull(Obj("FoundCircle(Clone)"));
		Assert.Equal("Find 3 more to open the next area", Text("TargetsLeft"));

		// Finding Ada again sends no second TargetFound event and leaves the count as it was;
		// after 3 s the FoundCircle clone is gone.
		Find(0);
		Assert.Single(logs, l => l.Contains("design TargetFound:JungleTutorial:Ada"));
		Assert.Equal("Find 3 more to open the next area", Text("TargetsLeft"));
		EngineHost.RunSeconds(3f);
		Assert.Null(Obj("FoundCircle(Clone)"));
		NoExceptions();
	}

	[Fact]
	public void EnoughFoundOpensTheNextArea_ThePopupOffersIt_AllFoundIsTold()
	{
		Boot();
		Go("JungleTutorial");
		// Three targets leave Jungle without session data and the fourth opens it. TrimEnd('}')
		// matches the saved unvisited Jungle entry as a prefix, so any fields after it do not
		// matter.
		Find(0, 1, 2);
		Assert.False(SaveGame.HasLevelSessionData("Jungle"));
		Find(3);
		Assert.Contains(Level("Jungle", visited: false).TrimEnd('}'), Saved("sessions.data"));
		Assert.True(SaveGame.GetLevelEnoughFound("JungleTutorial"));
		Assert.Equal("Go to Jungle", Get<Button>("LoadLevelButton").GetComponentInChildren<Text>().text);
		// The new-area popup shows 2.5 s later; staying closes it, and the fifth target brings the
		// all-found popup and its analytics event.
		EngineHost.RunSeconds(2.5f);
		Assert.Equal("A new area is open", Text("Header"));
		Assert.Equal("Keep looking here", Get<Button>("StayHereButton").GetComponentInChildren<Text>().text);

		Click("StayHereButton");
		EngineHost.RunSeconds(1f);
		Assert.Null(Obj("Header"));
		Find(4);
		EngineHost.RunSeconds(2.5f);
		Assert.Equal("You found everyone!", Text("Header"));
		Assert.Equal("Go to Jungle", Get<Button>("NextLevelButton").GetComponentInChildren<Text>().text);
		Assert.Contains("[GameAnalytics] design AllTargetsFound:JungleTutorial", string.Join("\n", logs));
		Click("NextLevelButton");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("Jungle", Active);
		NoExceptions();
	}

	[Fact]
	public void AFinishedLevelEnteredAgainOffersTheWayOn()
	{
		WriteSave(LevelManager.menuLevelSelection, new[] { Level("Lab") });
		Boot();
		Go("Lab");
		Find(0, 1, 2, 3, 4);
		LevelManager.LoadMenu();	// through the last level's epilogue
		// Seven seconds cover the epilogue before the menu is active; back in the finished Lab, no
		// targets-left panel shows and the button leads to the menu.
		EngineHost.RunSeconds(7f);
		Assert.Equal(LevelManager.menuLevelSelection, Active);
		Go("Lab");
		Assert.Null(Obj("TargetsLeftPanel"));
		Assert.Equal("Back to the menu", Get<Button>("LoadLevelButton").GetComponentInChildren<Text>().text);
		NoExceptions();
	}

	[Fact]
	public void ThePanelListsTargetsInListOrder_ATappedPreviewTellsWhoItIs()
	{
		// As the tutorial loads, 4 - listOrder turns 0 into 4 and 4 into 0, so the panel lists Eve
		// first and Ada last, which shows the order comes from listOrder.
		SceneManager.sceneLoaded += (s, mode) => {
			if (s.name == "JungleTutorial") foreach (Findable f in Findable.targets) f.listOrder = 4 - f.listOrder;
		};
		Boot();
		Go("JungleTutorial");
		Transform content = Get<TargetsPanel>("TargetsPanel").scroll.content;
		Assert.Equal(new[] { "EvePreview", "DexPreview", "CleoPreview", "BoPreview", "AdaPreview" },
			Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name));

		// Tapping Dex's preview opens the target info on Dex, its text naming the level by its
		// display name.
		TapScreen(OnScreen("DexPreview"));
		Assert.Equal("Dex", TargetInfo.instance.shownTarget?.name);
		Assert.Equal("Dex is somewhere in Jungle Tutorial.", Text("Description"));
		Assert.True(TargetInfo.instance.panel.activeSelf);
		Tap(-1f, -1f);	// a tap in the level closes it
		Assert.False(TargetInfo.instance.panel.activeSelf);
	}
}
