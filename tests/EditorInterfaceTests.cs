// Job 24, the custom level editor's interface: back to the menu, add a target, cycle the target
// previews, shuffle the preview's body parts.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorInterfaceTests : LateJobsKit
{
	static Sprite head = Spr("HeadA");

	static Character Person(string name, Transform parent)
	{
		Character c = Make<Character>(name, parent: parent, set: ch => {
			ch.head = Sr("Head", 0f, 0.4f, 4, ch.transform);
			ch.body = Sr("Body", 0f, 0f, 2, ch.transform);
			ch.armL = Sr("ArmL", -0.2f, 0f, 3, ch.transform);
			ch.armR = Sr("ArmR", 0.2f, 0f, 3, ch.transform);
			ch.legL = Sr("LegL", -0.1f, -0.4f, 0, ch.transform);
			ch.legR = Sr("LegR", 0.1f, -0.4f, 1, ch.transform);
		});
		c.head.sprite = head;
		return c;
	}

	static Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
	{
		Button b = Child(parent, name).AddComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	// The editor's interface scene, loaded beside the custom level as the level manager loads it.
	static void EditorScene()
	{
		Canvas canvas = Make<Canvas>("EditorCanvas");
		Make<ScreenFade>("ScreenFade", set: f => f.image = Child(f.transform, "Fade").AddComponent<Image>());
		CustomEditorInterface ei = Make<CustomEditorInterface>("CustomEditorInterface", parent: canvas.transform, set: e => {
			e.canvases = new[] { canvas };
			e.targetEditPanel = Child(e.transform, "TargetEditPanel");
			e.targetEditPanel.SetActive(false);
			e.targetPreviewParent = Child(e.transform, "Previews");
			for (int i = 0; i < 3; i++) Child(e.targetPreviewParent.transform, "Preview" + i).SetActive(i == 0);
			e.randomizer = Make<CharacterRandomizerSelect>("Randomizer", parent: e.targetPreviewParent.transform.GetChild(0),
				set: r => r.heads = new[] { Spr("HeadB") });
			Person("PreviewPerson", e.randomizer.transform);
		});
		ei.shuffleBodyPartsButton = Btn("Shuffle", ei.transform, ei.ShuffleBodyParts).gameObject;
		Btn("Back", ei.transform, ei.BackToMenu);
		Btn("AddTarget", ei.transform, ei.AddTarget);
		Btn("Next", ei.transform, ei.NextTargetPreview);
		Btn("Previous", ei.transform, ei.PreviousTargetPreview);
	}

	static CustomEditorInterface Editor()
	{
		Boot(LevelManager.menuLevelSelection);
		EngineHost.RegisterScene("MyLevel", () => {
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			Person("LevelPerson", null);
		});
		EngineHost.RegisterScene("Additive-CustomBuilder", EditorScene);
		LevelManager.LoadCustomLevelEditor("MyLevel");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal("MyLevel", Scene());
		return CustomEditorInterface.instance;
	}

	static int Shown(CustomEditorInterface ei) =>
		Enumerable.Range(0, 3).Single(i => ei.targetPreviewParent.transform.GetChild(i).gameObject.activeSelf);

	[Fact]
	public void AddTargetNextPreviewAndBackToMenu()
	{
		CustomEditorInterface ei = Editor();
		Assert.Same(Camera.main, ei.canvases[0].worldCamera);
		Click(Find<Button>("AddTarget"));
		Assert.True(ei.targetEditPanel.activeSelf);
		Click(Find<Button>("Next"));
		Assert.Equal(1, Shown(ei));
		Click(Find<Button>("Back"));
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.menuLevelSelection, Scene());
		Assert.False(LevelManager.isCustomLevel || LevelManager.isCustomLevelEditor);
	}

	// Previews wrap around both ways; shuffling is offered on the first preview only and
	// re-dresses the preview's characters, not the level's.
	[Fact]
	public void PreviewsWrapAndShuffleDressesOnlyThePreview()
	{
		CustomEditorInterface ei = Editor();
		Click(Find<Button>("Previous"));
		Assert.Equal(2, Shown(ei));
		Assert.False(ei.shuffleBodyPartsButton.activeSelf);
		Click(Find<Button>("Next"));
		Assert.Equal(0, Shown(ei));
		Assert.True(ei.shuffleBodyPartsButton.activeSelf);

		Sprite headC = Spr("HeadC");
		ei.randomizer.heads = new[] { headC };
		Click(Find<Button>("Shuffle"));
		Assert.Same(headC, Find<Character>("PreviewPerson").head.sprite);
		Assert.Same(head, Find<Character>("LevelPerson").head.sprite);
	}
}
