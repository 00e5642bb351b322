// Job 21, display and platform: post-processing mode and brightness kept in PlayerPrefs, the
// cursor's states, orientation, frame rate and forced English, platform-dependent objects and the
// hint indicator.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisplayTests : LateJobsKit
{
	/// <summary>
	/// Reads Cursor's non-public static field texture, so the active state can be told apart by the
	/// texture's name.
	/// </summary>
	static Texture2D SystemCursor() =>
		(Texture2D)typeof(Cursor).GetField("texture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	/// <summary>
	/// Each texture carries its state's name. The hotspot (4, 28) on a 32×32 texture is checked as
	/// a pivot on tvOS.
	/// </summary>
	static CustomCursor Cursors() => Make<CustomCursor>("CustomCursor", set: c => {
		string[] names = { "Default", "Pressed", "Held" };
		c.cursors = new CustomCursor.CursorState[3];
		for (int i = 0; i < 3; i++)
			c.cursors[i] = new CustomCursor.CursorState { name = names[i], cursor = new Texture2D(32, 32) { name = names[i] }, hotspot = new Vector2(4f, 28f) };
	});

	static CameraPostProcessing PostProcessedCamera()
	{
		Camera.main.gameObject.AddComponent<CameraPostProcessing>();
		// Two frames let the component start up and set instance.
		Frames(2);
		return CameraPostProcessing.instance;
	}

	[Fact]
	public void NightModeAndBrightnessAreKeptForTheNextStart()
	{
		PostProcessedCamera();
		CameraPostProcessing.SetEffect(CameraPostProcessing.PostProcessingEffect.NightMode);
		CameraPostProcessing.SetBrightness(0.4f);
		// Quit and Reset stand in for a restart: only what went to PlayerPrefs carries over, and
		// the fresh start needs its own main camera.
		EngineHost.Quit();

		EngineHost.Reset();
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		CameraPostProcessing cpp = PostProcessedCamera();
		Assert.Equal(CameraPostProcessing.PostProcessingEffect.NightMode, cpp.activeEffect);
		Assert.Equal(0.4f, cpp.brightness);
	}

	[Fact]
	public void EachEffectIsStoredUnderItsOwnName()
	{
		PostProcessedCamera();
		foreach (CameraPostProcessing.PostProcessingEffect e in new[] { CameraPostProcessing.PostProcessingEffect.FluxMode,
			CameraPostProcessing.PostProcessingEffect.NightMode, CameraPostProcessing.PostProcessingEffect.None }) {
			CameraPostProcessing.SetEffect(e);
			Assert.Equal(e, CameraPostProcessing.GetActiveEffect());
		}
		// With None set last, the stored string is "none".
		Assert.Equal("none", PlayerPrefs.GetString("PostProcessingEffect"));
	}

	[Fact]
	public void CursorShowsPressHoldAndRelease()
	{
		Cursors();
		Frames(1);
		Assert.Equal("Default", SystemCursor().name);
		// A press shows Pressed at once, holding 0.5 s shows Held, and a release returns to
		// Default.
		Press(Vector2.zero);
		Assert.Equal("Pressed", SystemCursor().name);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("Held", SystemCursor().name);
		Release();
		Assert.Equal("Default", SystemCursor().name);
	}

	// tvOS has no system cursor: the drawn one takes the state's texture, its hotspot as pivot, and
	// follows the pointer.
	[Fact]
	public void TvOSDrawsCursorAtItsHotspotFollowingThePointer()
	{
		EngineHost.platform = RuntimePlatform.tvOS;
		Cursors();
		Frames(1);
		Vector2 at = new Vector2(300f, 200f);
		// A touch at (300, 200) with the touch-area click button held counts as a press.
		EngineHost.touches.Add(new Touch { fingerId = 0, position = at });
		EngineHost.heldButtons.Add("tvOS-TouchAreaClick");
		Frames(2);
		Image drawn = Find<Image>("Cursor");
		Assert.Equal("Pressed", drawn.sprite.texture.name);
		// Pivot x is 4 / 32 = 0.125; pivot y is (32 − 28) / 32 = 0.125, so the hotspot's y counts
		// from the top.
		Assert.Equal(new Vector2(0.125f, 0.125f), drawn.rectTransform.pivot);
		Assert.Equal((Vector3)at, drawn.rectTransform.position);
	}

	// A second cursor object goes with its object; an unknown state warns and takes the first;
	// on phones the cursor is removed and showing or hiding it does nothing.
	[Fact]
	public void CursorKeepsOneInstanceFallsBackAndStaysOffPhones()
	{
		CustomCursor first = Cursors();
		CustomCursor second = Cursors();
		Frames(1);
		Assert.True(first);
		// The duplicate's whole GameObject is destroyed, not just the component.
		Assert.False(second.gameObject);
		CustomCursor.SetCursor("Pressed");
		CustomCursor.SetCursor("Grab");
		// The unknown state falls back to the first state, Default, rather than keeping Pressed.
		Assert.Equal("Default", SystemCursor().name);
		Assert.Contains("[Warning] Couldn't find cursor state: Grab", logs);
		CustomCursor.SetCursorVisible(false);
		Assert.False(Cursor.visible);

		EngineHost.Reset();
		// Set to a known true so the phone case can show that hiding is ignored.
		Cursor.visible = true;
		EngineHost.platform = RuntimePlatform.Android;
		CustomCursor phone = Cursors();
		Frames(1);
		Assert.False(phone);
		CustomCursor.SetCursorVisible(false);
		Assert.True(Cursor.visible);
	}

	[Fact]
	public void PlatformDependentObjectsFollowTheirPlatformList()
	{
		EngineHost.platform = RuntimePlatform.IPhonePlayer;
		// Builds one object that either enables or disables on a single listed platform.
		PlatformDependentEnabler Obj(bool enable, RuntimePlatform p) => Make<PlatformDependentEnabler>("P", set: e => {
			e.enableForSpecificPlatforms = enable;
			e.disableForSpecificPlatforms = !enable;
			e.platforms = new[] { p };
		});
		// On iPhone, an enable list with iPhone and a disable list without it stay active; the
		// other two are deactivated.
		Assert.True(Obj(true, RuntimePlatform.IPhonePlayer).gameObject.activeSelf);
		Assert.False(Obj(true, RuntimePlatform.Android).gameObject.activeSelf);
		Assert.False(Obj(false, RuntimePlatform.IPhonePlayer).gameObject.activeSelf);
		Assert.True(Obj(false, RuntimePlatform.Android).gameObject.activeSelf);
		EngineHost.isEditor = true;
		// In the editor an enable-listed object stays active even when its platform does not
		// match.
		Assert.True(Obj(true, RuntimePlatform.Android).gameObject.activeSelf);
	}

	[Fact]
	public void PhoneStaysUprightTabletTurnsAt60FramesInForcedEnglish()
	{
		EngineHost.platform = RuntimePlatform.IPhonePlayer;
		// Dutch is set first so the switch to English by forceEnglish can be seen.
		I2.Loc.LocalizationManager.CurrentLanguage = "Dutch";
		Make<Sett>("Sett", set: s => s.forceEnglish = true);
		Make<ApplicationManager>("ApplicationManager");
		Assert.True(Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown);
		Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
		// With the device model changed, a new manager also allows both landscape sides.
		EngineHost.deviceModel = "iPad8,1";
		Make<ApplicationManager>("TabletManager");
		Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
	}

	// Shown once ever: the next one removes itself, as does one without the level manager.
	[Fact]
	public void HintIndicatorShowsOnlyOnce()
	{
		HintIndicator Hint() => Make<HintIndicator>("Hint", set: h => {
			h.panel = Child(h.transform, "Panel");
			h.arrow = Child(h.transform, "Arrow").AddComponent<RectTransform>();
		});
		// Without a booted level manager, the hint removes itself within a frame.
		HintIndicator orphan = Hint();
		Frames(1);
		Assert.False(orphan);

		Boot(LevelManager.menuLevelSelection);
		HintIndicator hint = Hint();
		Frames(1);
		// The panel stays hidden until Show is called.
		Assert.False(hint.panel.activeSelf);
		hint.Show();
		Assert.True(hint.panel.activeSelf);
		EngineHost.Quit();
		EngineHost.Reset();
		Boot(LevelManager.menuLevelSelection);
		HintIndicator next = Hint();
		Frames(1);
		// The shown flag survives the restart, so the next hint removes itself.
		Assert.False(next);
	}
}
