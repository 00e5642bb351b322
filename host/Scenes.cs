// The scenes the game loads, each built in code from the game's classes as its scene file held
// them; the art is blank placeholders (sprites of a size, clips of a length) named after what they
// stand for.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using I2.Loc;

public static partial class Scenes
{
	const string inGame = "Additive-InGame";

	// Registers a builder for each scene name the game loads; the settings named (Sett's bool
	// fields) are on in the first scene's Sett.
	public static void RegisterAll(params string[] settings)
	{
		Register(LevelManager.menuLevelSelection, () => Menu(settings));
		foreach (string level in LevelManager.requiredLevelSequence) {
			string l = level;
			Register(l, () => Level(l));
		}
		Register(inGame, InGame);
		Register("Additive-CustomBuilder", CustomBuilder);
		// the levels with an epilogue, as LevelManager lists them (privately)
		string[] epilogues = (string[])typeof(LevelManager).GetField("epilogues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		foreach (string level in epilogues) {
			string l = level + "Epilogue";
			Register(l, () => Epilogue(l));
		}
		Register(LevelManager.menuInBetween, InBetween);
		Register(LevelManager.menuCredits, Credits);
	}

	#region Building

	// Roots of the scene being built: each is held inactive while it is filled and woken at the end
	// in creation order, so Awake and OnEnable find their fields set, as a loaded scene's scripts do.
	static readonly List<GameObject> roots = new List<GameObject>();

	static void Register(string name, Action build)
	{
		EngineHost.RegisterScene(name, () => {
			roots.Clear();
			build();
			GameObject[] wake = roots.ToArray();
			roots.Clear();
			foreach (GameObject r in wake) r.SetActive(true);
		});
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		} else {
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	// A holder that stays inactive: the game's prefabs, active templates under it that only their
	// clones bring to life.
	static Transform Prefabs()
	{
		GameObject go = new GameObject("Prefabs");
		go.SetActive(false);
		return go.transform;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static Sprite Spr(string name, int w = 100, int h = 100)
	{
		Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100);
		s.name = name;
		return s;
	}

	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static SpriteRenderer Sr(string name, Transform parent, float x, float y, Sprite sprite, int order)
	{
		SpriteRenderer sr = Add<SpriteRenderer>(Obj(name, parent, x, y));
		sr.sprite = sprite;
		sr.sortingOrder = order;
		return sr;
	}

	static Camera Cam(string name, float size, float x = 0f, float y = 0f)
	{
		GameObject go = Obj(name);
		go.tag = "MainCamera";
		go.transform.position = new Vector3(x, y, -10f);
		Camera c = Add<Camera>(go);
		c.orthographic = true;
		c.orthographicSize = size;
		return c;
	}

	static void EventSys()
	{
		Add<EventSystem>(Obj("EventSystem"));
	}

	// A canvas in screen pixels (no camera), its rect the whole screen; with a camera, a canvas the
	// engine keeps in front of that camera, its children in canvas pixels around its centre.
	static RectTransform Canvas(string name, int order, Camera cam = null)
	{
		GameObject go = Obj(name);
		RectTransform rt = Add<RectTransform>(go);
		rt.sizeDelta = new Vector2(EngineHost.screenWidth, EngineHost.screenHeight);
		rt.position = new Vector3(EngineHost.screenWidth / 2f, EngineHost.screenHeight / 2f, 0f);
		Canvas c = Add<Canvas>(go);
		c.sortingOrder = order;
		if (cam != null) {
			c.renderMode = RenderMode.ScreenSpaceCamera;
			c.worldCamera = cam;
		}
		return rt;
	}

	static RectTransform Ui(string name, Transform parent, float x, float y, float w, float h)
	{
		RectTransform rt = Add<RectTransform>(Obj(name, parent));
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	static Image Img(string name, Transform parent, float x, float y, float w, float h, Sprite sprite)
	{
		Image im = Add<Image>(Ui(name, parent, x, y, w, h).gameObject);
		im.sprite = sprite;
		return im;
	}

	static Text Txt(string name, Transform parent, float x, float y, float w, float h, string text)
	{
		Text t = Add<Text>(Ui(name, parent, x, y, w, h).gameObject);
		t.text = text;
		t.raycastTarget = false;
		return t;
	}

	// A label whose text is the term's, in the current language.
	static Localize Loc(string name, Transform parent, float x, float y, float w, float h, string term)
	{
		Text t = Txt(name, parent, x, y, w, h, "");
		Localize l = Add<Localize>(t.gameObject);
		l.mTerm = term;
		return l;
	}

	static Button Btn(string name, Transform parent, float x, float y, float w, float h, params UnityAction[] onClick)
	{
		Image im = Img(name, parent, x, y, w, h, Spr(name + "Button", (int)w, (int)h));
		Button b = Add<Button>(im.gameObject);
		foreach (UnityAction a in onClick) b.onClick.AddListener(a);
		return b;
	}

	static void Fade()
	{
		RectTransform canvas = Canvas("ScreenFade", 100);
		Image im = Img("Fade", canvas, 0f, 0f, EngineHost.screenWidth, EngineHost.screenHeight, Spr("White", 4, 4));
		Add<ScreenFade>(canvas.gameObject).image = im;
	}

	#endregion

	#region Menu-LevelSelection

	// The clips of every sound name the game plays: a few of a kind for the ones played as "any".
	static readonly string[] soundNames = { "Tap1", "Tap2", "Tap3", "Hallo1", "Hallo2", "Hallo3", "Toot1", "Error1", "LevelStart1",
		"Hey1", "Hey2", "Oops1", "Laugh1", "Whistle1" };

	// The first scene: the persistent managers (each keeps itself once across loads), the fade and
	// the level selection.
	static void Menu(string[] settings)
	{
		Sett sett = Add<Sett>(Obj("Sett"));
		foreach (string name in settings) typeof(Sett).GetField(name).SetValue(sett, true);

		GameObject lm = Obj("LevelManager");
		Add<LevelManager>(lm);
		SoundResource res = Add<SoundResource>(lm);
		res.mixer = new AudioMixer("MainMixer", "Master", "Master/Interactions", "Master/Interface", "Master/SpacialAmbient", "Master/StaticAmbient");
		List<AudioClip> clips = new List<AudioClip>();
		foreach (string s in soundNames) clips.Add(Clip(s, s.StartsWith("Tap") ? 0.3f : 0.8f));
		res.sounds = clips.ToArray();

		Add<Inp>(Obj("Inp"));

		CustomCursor cc = Add<CustomCursor>(Obj("CustomCursor"));
		cc.cursors = new CustomCursor.CursorState[3];
		string[] states = { "Default", "Pressed", "Held" };
		for (int i = 0; i < 3; i++) {
			cc.cursors[i] = new CustomCursor.CursorState();
			cc.cursors[i].name = states[i];
			cc.cursors[i].cursor = new Texture2D(32, 32);
			cc.cursors[i].cursor.name = "Cursor" + states[i];
			cc.cursors[i].hotspot = new Vector2(4f, 28f);
		}

		Add<AchievementManager>(Obj("AchievementManager"));
		Add<SteamManager>(Obj("SteamManager"));
		Add<ApplicationManager>(Obj("ApplicationManager"));

		// a camera whose world units are the screen's pixels, so the menu's scroll view maps the pointer
		// the same through it as through its canvas
		Cam("Main Camera", EngineHost.screenHeight / 2f, EngineHost.screenWidth / 2f, EngineHost.screenHeight / 2f);
		EventSys();
		Fade();

		RectTransform canvas = Canvas("LevelSelection", 0);
		LevelSelectionInterface lsi = Add<LevelSelectionInterface>(canvas.gameObject);
		lsi.levelLock = Spr("LevelLock", 40, 40);
		lsi.levelAvailable = Spr("LevelAvailable", 40, 40);
		lsi.levelInProgress = Spr("LevelInProgress", 40, 40);
		lsi.levelDone = Spr("LevelDone", 40, 40);
		lsi.rectangleWithBottomLine = Spr("RectangleWithBottomLine", 200, 60);

		Transform prefabs = Prefabs();
		RectTransform label = Ui("Label", prefabs, 0f, -80f, 200f, 60f);
		Add<Image>(label.gameObject).sprite = lsi.rectangleWithBottomLine;
		Loc("LabelText", label, 0f, 0f, 200f, 60f, "");
		lsi.labelPrefab = label.gameObject;

		Txt("Title", canvas, 0f, 420f, 800f, 100f, "Choose an area");

		// the levels, side by side in a view scrolled by dragging
		RectTransform nav = Ui("LevelNavigation", canvas, 0f, 0f, EngineHost.screenWidth, 500f);
		lsi.bottomCanvas = nav.gameObject;
		RectTransform view = Ui("LevelScroll", nav, 0f, 0f, EngineHost.screenWidth, 500f);
		string[] levels = LevelManager.requiredLevelSequence;
		RectTransform content = Ui("Content", view, 0f, 0f, levels.Length * 300f, 400f);
		ScrollHorizontalTouch scroll = Add<ScrollHorizontalTouch>(view.gameObject);
		scroll.content = content;
		scroll.window = Ui("Window", view, 0f, 0f, EngineHost.screenWidth, 500f);
		for (int i = 0; i < levels.Length; i++) {
			Button b = Btn(levels[i], content, (i - (levels.Length - 1) / 2f) * 300f, 0f, 260f, 360f);
			b.GetComponent<Image>().sprite = Spr(levels[i] + "Picture", 260, 360);
			LevelSelectionButton lb = Add<LevelSelectionButton>(b.gameObject);
			lb.dot = Img("Dot", b.transform, 0f, -140f, 40f, 40f, null);
			lb.sound = Add<PlaySound>(b.gameObject);
			lb.sound.sound = new Sound("LevelStart");
			b.onClick.AddListener(lb.Play);
			Loc("Name", b.transform, 0f, 150f, 260f, 40f, "Interface/" + levels[i] + "-name");
			if (i == 0) lsi.levelSelectionFirstSelected = b.gameObject;
		}

		// credits, reset with its confirmation, quit
		RectTransform buttons = Ui("Buttons", canvas, 0f, -400f, 1200f, 120f);
		lsi.buttonsPanel = buttons.gameObject;
		lsi.resetButton = Btn("ResetButton", buttons, -400f, 0f, 300f, 100f, lsi.PlayButtonSound, lsi.ToggleResetInterface).gameObject;
		Txt("Text", lsi.resetButton.transform, 0f, 0f, 300f, 100f, "Start over");
		Txt("Text", Btn("CreditsButton", buttons, 0f, 0f, 300f, 100f, lsi.PlayButtonSound, lsi.LoadCredits).transform, 0f, 0f, 300f, 100f, "Credits");
		Txt("Text", Btn("QuitButton", buttons, 400f, 0f, 300f, 100f, lsi.QuitGame).transform, 0f, 0f, 300f, 100f, "Quit");

		RectTransform sure = Ui("ResetAreYouSure", canvas, 0f, -400f, 1200f, 120f);
		sure.gameObject.SetActive(false);
		lsi.resetAreYouSure = sure.gameObject;
		Txt("Question", sure, -300f, 0f, 500f, 100f, "Forget everything found?");
		Txt("Text", Btn("ResetYes", sure, 100f, 0f, 200f, 100f, lsi.PlayButtonSound, lsi.ResetGame).transform, 0f, 0f, 200f, 100f, "Yes");
		lsi.resetButtonNo = Btn("ResetNo", sure, 400f, 0f, 200f, 100f, lsi.PlayButtonSound, lsi.ToggleResetInterface).gameObject;
		Txt("Text", lsi.resetButtonNo.transform, 0f, 0f, 200f, 100f, "No");

		// the update check of iOS enterprise builds, with its notice (on other builds it removes itself)
		RectTransform updateCanvas = Canvas("UpdateCheck", 60);
		UpdateCheck uc = Add<UpdateCheck>(updateCanvas.gameObject);
		uc.updateNotificationPanel = Img("UpdateNotification", updateCanvas, 0f, 0f, 900f, 400f, Spr("NoticeBackground", 900, 400)).gameObject;
		uc.updateNotificationText = Txt("Text", uc.updateNotificationPanel.transform, 0f, 60f, 860f, 200f, "");
		Txt("Text", Btn("UpdateButton", uc.updateNotificationPanel.transform, 200f, -120f, 300f, 100f, uc.GoToUpdate).transform, 0f, 0f, 300f, 100f, "Update");
		Txt("Text", Btn("SkipButton", uc.updateNotificationPanel.transform, -200f, -120f, 300f, 100f, uc.SkipUpdate).transform, 0f, 0f, 300f, 100f, "Later");
	}

	#endregion

	#region Epilogues, in-between, credits

	// An epilogue: a short scene that goes on to the level after it when its timer ends.
	static void Epilogue(string name)
	{
		Cam("Main Camera", 5f);
		Sr("Epilogue", null, 0f, 0f, Spr(name, 800, 450), 0);
		GameObject go = Obj("EpilogueTimer");
		LoadLevelHelper helper = Add<LoadLevelHelper>(go);
		Timer timer = Add<Timer>(go);
		timer.isRunning = true;
		timer.defaultTime = 5f;
		timer.onTimerEnd.AddListener(helper.LoadNextLevelAfterEpilogue);
	}

	// The transition between two levels when the way from one to the other is not plain.
	static void InBetween()
	{
		Cam("Main Camera", 5f);
		EventSys();
		Fade();
		RectTransform canvas = Canvas("InBetween", 0);
		Txt("Message", canvas, 0f, 100f, 1000f, 100f, "On to the next area");
		Txt("Text", Btn("ContinueButton", canvas, 0f, -200f, 300f, 100f, LevelManager.LoadLevelAfterInBetween).transform, 0f, 0f, 300f, 100f, "Continue");
	}

	// The credits: characters to tap, each showing a circle with its name and role.
	static void Credits()
	{
		Camera cam = Cam("Main Camera", 5f);
		EventSys();
		Fade();
		Transform prefabs = Prefabs();

		GameObject im = Obj("InteractionManager");
		Add<InteractionManager>(im).tapSmoke = TapSmoke(prefabs);

		RectTransform canvas = Canvas("CreditsCanvas", 0);
		CreditsInterface ci = Add<CreditsInterface>(canvas.gameObject);
		ci.possibleSounds.Add(new Sound("Hey"));
		ci.possibleSounds.Add(new Sound("Oops"));
		ci.possibleSounds.Add(new Sound("Laugh"));
		Txt("Text", Btn("BackButton", canvas, -800f, 450f, 200f, 100f, ci.BackToMenu).transform, 0f, 0f, 200f, 100f, "Back");

		RectTransform feedback = Ui("CreditsFeedback", canvas, 0f, 0f, EngineHost.screenWidth, EngineHost.screenHeight);
		CreditsFeedback cf = Add<CreditsFeedback>(feedback.gameObject);
		cf.canvasRect = canvas;
		RectTransform circle = Ui("CreditsCircle", prefabs, 0f, 0f, 400f, 400f);
		CreditsCircle cc = Add<CreditsCircle>(circle.gameObject);
		cc.panelToPosition = circle;
		cc.circleTransform = Img("Circle", circle, 0f, 0f, 256f, 256f, Spr("Circle", 256, 256)).rectTransform;
		cc.characterLocator = Ui("CharacterLocator", cc.circleTransform, 0f, 0f, 1f, 1f);
		cc.namePanel = Img("NamePanel", circle, 0f, -111f, 300f, 40f, Spr("NamePanel", 300, 40)).rectTransform;
		cc.targetName = Txt("Name", cc.namePanel, 0f, 0f, 300f, 40f, "");
		cc.rolePanel = Img("RolePanel", circle, 0f, -81f, 300f, 30f, Spr("RolePanel", 300, 30)).rectTransform;
		cc.targetRole = Loc("Role", cc.rolePanel, 0f, 0f, 300f, 30f, "");
		cf.creditsCirclePrefab = circle.gameObject;

		string[] people = { "Alex", "Billie", "Charlie", "Dee", "Eli", "Frankie" };
		TriggerCredits.CreditsType[] roles = { TriggerCredits.CreditsType.GameDesigner, TriggerCredits.CreditsType.Illustrator,
			TriggerCredits.CreditsType.SoundDesigner, TriggerCredits.CreditsType.Writer, TriggerCredits.CreditsType.QualityAssurance,
			TriggerCredits.CreditsType.SpecialThanks };
		string[] sounds = { "Hey", "Oops", "Laugh", "Whistle", "Hey", "Oops" };
		for (int i = 0; i < people.Length; i++) {
			Character c = NewCharacter(people[i], null, -6f + i * 2.4f, i % 2 == 0 ? 1.5f : -1.5f, "Idle");
			TriggerCredits tc = Add<TriggerCredits>(c.gameObject);
			tc.creditsType = roles[i];
			Add<TriggerSoundQuickTap>(c.gameObject).soundOnQuickTap = new Sound(sounds[i]);
		}
		RandomizerFor<CharacterRandomizer>(null);
	}

	#endregion
}
