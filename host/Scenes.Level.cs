// The level scenes and the in-game interface loaded beside them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniatureTools;

public static partial class Scenes
{
	// Where a level's five targets stand, in world units; the camera starts at 0,0 seeing 10 high.
	static readonly Vector2[] targetPoints = { new Vector2(-6f, 2.5f), new Vector2(-3f, -2f), new Vector2(0f, 1f), new Vector2(3f, -2.5f), new Vector2(6f, 2f) };
	static readonly string[] targetNames = { "Ada", "Bo", "Cleo", "Dex", "Eve", "Finn", "Gus", "Hana", "Ivo", "Jade", "Kai", "Lou", "Mo", "Nia", "Oz" };
	static readonly string[] poses = { "Idle", "Wave", "Sit", "Dance", "LookAround" };

	// A level: its camera, scenery, five targets to find and the randomizer that dresses them.
	static void Level(string name)
	{
		int index = Array.IndexOf(LevelManager.requiredLevelSequence, name);
		Camera cam = Cam("Main Camera", 5f);
		Add<CameraPostProcessing>(cam.gameObject);
		CameraBehaviour cb = Add<CameraBehaviour>(cam.gameObject);
		cb.cam = cam;
		cb.wantedOrthographicSize = 5f;
		cb.minimumOrthographicSize = 2f;
		cb.maximumOrthographicSize = 8f;

		Add<LevelResources>(Obj("LevelResources"));
		Sr("Background", null, 0f, 0f, Spr(name + "Background", 2400, 1400), -1000);

		for (int i = 0; i < targetPoints.Length; i++) {
			Character c = NewCharacter(targetNames[(index * 2 + i) % targetNames.Length], null, targetPoints[i].x, targetPoints[i].y, poses[i]);
			Findable f = Add<Findable>(c.gameObject);
			f.listOrder = i;
		}
		RandomizerFor<CharacterRandomizer>(null);
	}

	// The animator states a character's poses and walks play, one clip each.
	static RuntimeAnimatorController CharacterController()
	{
		string[] states = { "Idle", "Sit", "OneLeg", "LieDown", "Jump", "Dance", "LookLeft", "LookRight", "LookAround", "Wave",
			"WalkUp", "WalkDown", "WalkLeft", "WalkRight", "LookAround2", "HandStand", "RunInPlace", "JumpWeird", "Stretching",
			"JumpingJacksUp", "JumpingJacksDown", "DanceLame", "DefaultLookLeft", "DefaultTransformReset" };
		List<AnimationClip> clips = new List<AnimationClip>();
		foreach (string s in states) clips.Add(new AnimationClip(s, 1f));
		return new RuntimeAnimatorController("Character", clips.ToArray());
	}

	// A character as the game's character prefab is: six body-part renderers, its hit box and its
	// animator, playing a pose.
	static Character NewCharacter(string name, Transform parent, float x, float y, string pose)
	{
		GameObject go = Obj(name, parent, x, y);
		Add<Animator>(go).runtimeAnimatorController = CharacterController();
		Character c = Add<Character>(go);
		c.legL = Sr("LegL", go.transform, -0.1f, -0.35f, Spr("LegL", 15, 40), 0);
		c.legR = Sr("LegR", go.transform, 0.1f, -0.35f, Spr("LegR", 15, 40), 0);
		c.body = Sr("Body", go.transform, 0f, 0f, Spr("Body", 40, 50), 0);
		c.armL = Sr("ArmL", go.transform, -0.25f, 0.05f, Spr("ArmL", 15, 40), 0);
		c.armR = Sr("ArmR", go.transform, 0.25f, 0.05f, Spr("ArmR", 15, 40), 0);
		c.head = Sr("Head", go.transform, 0f, 0.4f, Spr("Head", 40, 40), 0);
		LevelTools.SetCharacterSortOrder(c, (int)(-(y - 0.55f) * 100));
		c.hasCustomAnimation = true;
		c.customAnimationName = pose;
		if (pose == "Wave") c.customAnimationArmCurve = CharacterRandomizer.ArmCurve.Up;
		BoxCollider2D box = Add<BoxCollider2D>(go);
		box.size = new Vector2(0.7f, 1.3f);
		box.offset = new Vector2(0f, 0.05f);
		return c;
	}

	// The randomizer with its placeholder sprite sets, dressing the characters of the scene (a
	// CharacterRandomizerSelect: those under it).
	static T RandomizerFor<T>(Transform parent) where T : CharacterRandomizer
	{
		T r = Add<T>(Obj("CharacterRandomizer", parent));
		r.heads = Set("Head", 40, 40);
		r.bodies = Set("Body", 40, 50);
		r.legs = Set("Legs", 15, 40);
		r.armsDown = Set("ArmDown", 15, 40);
		r.armsUp = Set("ArmUp", 15, 40);
		return r;
	}

	static Sprite[] Set(string name, int w, int h)
	{
		Sprite[] set = new Sprite[4];
		for (int i = 0; i < set.Length; i++) set[i] = Spr(name + (char)('A' + i), w, h);
		return set;
	}

	// The puff a tap on nothing leaves.
	static GameObject TapSmoke(Transform prefabs)
	{
		GameObject go = Obj("TapSmoke", prefabs);
		SpriteRenderer sr = Add<SpriteRenderer>(go);
		sr.sortingOrder = 1000;
		SpriteSwapAnimator a = Add<SpriteSwapAnimator>(go);
		a.frames = new Sprite[] { Spr("Smoke1", 60, 60), Spr("Smoke2", 60, 60), Spr("Smoke3", 60, 60) };
		a.framesPerSecond = 12;
		a.loop = false;
		a.randomTimeOffset = false;
		Timer t = Add<Timer>(go);
		t.isRunning = true;
		t.defaultTime = 0.5f;
		a.emptySpriteOnStop = true;
		t.onTimerEnd.AddListener(a.Stop);
		MovementLoop end = Add<MovementLoop>(go);	// stands still; once played it removes the puff
		end.speed = 0f;
		t.onTimerEnd.AddListener(end.SelfDestruct);
		return go;
	}

	// The in-game interface beside each level: the targets panel, target info, progress panel and
	// popup, the found feedback, the tap handling and the kiosk reset notice.
	static void InGame()
	{
		EventSys();
		Fade();
		Transform prefabs = Prefabs();
		Add<InteractionManager>(Obj("InteractionManager")).tapSmoke = TapSmoke(prefabs);
		RectTransform canvas = Canvas("Interface", 10, Camera.main);	// on the level's camera

		// the targets, one preview each along the bottom, scrolled by dragging; a tapped one tells who it is
		RectTransform panel = Img("TargetsPanel", canvas, 0f, -460f, EngineHost.screenWidth, 160f, Spr("TargetsPanelBackground", 1920, 160)).rectTransform;
		TargetsPanel tp = Add<TargetsPanel>(panel.gameObject);
		RectTransform view = Ui("TargetsScroll", panel, 0f, 0f, 1400f, 160f);
		ScrollHorizontalBase scroll = Application.platform == RuntimePlatform.tvOS ? (ScrollHorizontalBase)Add<ScrollHorizontalTvOS>(view.gameObject) : Add<ScrollHorizontalTouch>(view.gameObject);
		scroll.content = Ui("Content", view, 0f, 0f, 0f, 160f);
		scroll.window = Ui("Window", view, 0f, 0f, 1400f, 160f);
		scroll.OnRectQuickTap.AddListener(tp.OpenTargetInfo);
		tp.scroll = scroll;
		RectTransform preview = Img("TargetPreview", prefabs, 0f, 0f, 180f, 160f, Spr("TargetPreviewBackground", 180, 160)).rectTransform;
		TargetPreview tpv = Add<TargetPreview>(preview.gameObject);
		tpv.locator = Ui("Locator", preview, 0f, -30f, 1f, 1f);
		tpv.foundMark = Img("FoundMark", preview, 60f, 50f, 40f, 40f, Spr("FoundMark", 40, 40)).gameObject;
		tp.targetPreviewPrefab = preview.gameObject;

		TargetInfo info = Add<TargetInfo>(Ui("TargetInfo", canvas, 0f, -280f, 800f, 160f).gameObject);
		info.panel = Img("Panel", info.transform, 0f, 0f, 800f, 160f, Spr("TargetInfoBackground", 800, 160)).gameObject;
		info.nameLabel = Loc("Name", info.panel.transform, 0f, 40f, 760f, 50f, "");
		info.descriptionLabel = Loc("Description", info.panel.transform, 0f, -30f, 760f, 80f, "");

		// how many are still needed for the next area, or the way on
		LevelProgressPanel lpp = Add<LevelProgressPanel>(Ui("LevelProgressPanel", canvas, 700f, 470f, 460f, 100f).gameObject);
		lpp.targetsLeftPanel = Img("TargetsLeftPanel", lpp.transform, 0f, 0f, 460f, 100f, Spr("TargetsLeftBackground", 460, 100)).gameObject;
		lpp.targetsLeftLabel = Txt("TargetsLeft", lpp.targetsLeftPanel.transform, 0f, 0f, 440f, 90f, "");
		Button load = Btn("LoadLevelButton", lpp.transform, 0f, 0f, 460f, 100f, lpp.LoadLevel);
		lpp.loadLevelButton = load.gameObject;
		lpp.loadLevelButtonLabel = Loc("Label", load.transform, 0f, 0f, 440f, 90f, "");

		// the popup that offers the next area, the menu or the credits
		LevelProgressPopup popup = Add<LevelProgressPopup>(Ui("LevelProgressPopup", canvas, 0f, 0f, EngineHost.screenWidth, EngineHost.screenHeight).gameObject);
		RectTransform pp = Img("Panel", popup.transform, 0f, 0f, 900f, 700f, Spr("PopupBackground", 900, 700)).rectTransform;
		AnimatableInterfacePanel anim = Add<AnimatableInterfacePanel>(pp.gameObject);
		anim.positionAtZero = new Vector2(0f, -900f);
		anim.positionAtOne = Vector2.zero;
		anim.onPositionAtOne.AddListener(popup.OnOpened);
		anim.onPositionAtZero.AddListener(popup.OnClosed);
		popup.panel = anim;
		popup.headerLabel = Loc("Header", pp, 0f, 290f, 860f, 80f, "");
		popup.levelPreviewPanel = Ui("LevelPreviewPanel", pp, 0f, 40f, 860f, 380f).gameObject;
		popup.levelPreviewLocator = Ui("Locator", popup.levelPreviewPanel.transform, 0f, 20f, 1f, 1f);
		popup.nextLevelNameLabel = Loc("NextLevelName", popup.levelPreviewPanel.transform, 0f, -160f, 860f, 60f, "");
		popup.menuPreviewPanel = Img("MenuPreviewPanel", pp, 0f, 40f, 860f, 380f, Spr("MenuPreview", 860, 380)).gameObject;
		popup.gameCompletedPanel = Img("GameCompletedPanel", pp, 0f, 40f, 860f, 380f, Spr("GameCompleted", 860, 380)).gameObject;
		Button next = Btn("NextLevelButton", pp, 200f, -280f, 400f, 100f, popup.LoadLevel);
		popup.nextLevelButton = next.gameObject;
		popup.nextLevelButtonLabel = Loc("Label", next.transform, 0f, 0f, 380f, 90f, "");
		popup.stayHereButtonLabel = Loc("Label", Btn("StayHereButton", pp, -200f, -280f, 400f, 100f, popup.Close).transform, 0f, 0f, 380f, 90f, "");
		List<GameObject> previews = new List<GameObject>();
		foreach (string level in LevelManager.requiredLevelSequence) {
			GameObject p = Obj(level, prefabs);
			Sr("Picture", p.transform, 0f, 0f, Spr(level + "Preview", 300, 200), 0);
			p.transform.localScale = Vector3.one * 100f;
			previews.Add(p);
		}
		popup.levelPreviewPrefabs = previews.ToArray();

		// the circle around a found target
		RectTransform feedback = Ui("FoundFeedback", canvas, 0f, 0f, EngineHost.screenWidth, EngineHost.screenHeight);
		FoundFeedback ff = Add<FoundFeedback>(feedback.gameObject);
		ff.canvasRect = canvas;
		ff.foundCirclePrefab = Img("FoundCircle", prefabs, 0f, 0f, 256f, 256f, Spr("FoundCircle", 256, 256)).gameObject;
		ff.foundCirclePrefab.GetComponent<Image>().raycastTarget = false;

		// the kiosk's notice before it starts over (the object keeps itself only with that setting)
		RectTransform resetCanvas = Canvas("EventResetCheck", 50);
		EventResetCheck reset = Add<EventResetCheck>(resetCanvas.gameObject);
		RectTransform notice = Img("Notice", resetCanvas, 0f, 0f, 900f, 200f, Spr("NoticeBackground", 900, 200)).rectTransform;
		reset.noticePanel = notice.gameObject;
		reset.resetHeader = Txt("Header", notice, 0f, 0f, 860f, 180f, "");
		notice.gameObject.SetActive(false);
	}

	// The custom level editor's interface beside the level it edits: back to the menu, the target
	// previews to add one from (the first a character to dress anew), and where to place it.
	static void CustomBuilder()
	{
		EventSys();
		Fade();
		RectTransform canvas = Canvas("CustomEditor", 10, Camera.main);
		CustomEditorInterface ei = Add<CustomEditorInterface>(canvas.gameObject);
		ei.canvases = new[] { canvas.GetComponent<Canvas>() };
		Txt("Text", Btn("BackButton", canvas, -800f, 450f, 200f, 100f, ei.BackToMenu).transform, 0f, 0f, 200f, 100f, "Back");
		ei.targetAddButton = Btn("AddTargetButton", canvas, 800f, 450f, 200f, 100f, ei.AddTarget).gameObject;
		Txt("Text", ei.targetAddButton.transform, 0f, 0f, 200f, 100f, "Add");

		RectTransform edit = Img("TargetEditPanel", canvas, 0f, -250f, 1200f, 500f, Spr("TargetEditBackground", 1200, 500)).rectTransform;
		ei.targetEditPanel = edit.gameObject;
		edit.gameObject.SetActive(false);
		ei.targetPreviewParent = Ui("TargetPreviews", edit, 0f, 20f, 400f, 400f).gameObject;
		ei.randomizer = RandomizerFor<CharacterRandomizerSelect>(ei.targetPreviewParent.transform);
		NewCharacter("Character", ei.randomizer.transform, 0f, 0f, "Idle");
		foreach (string thing in new[] { "Bench", "Tree" })
			Sr(thing, ei.targetPreviewParent.transform, 0f, 0f, Spr(thing, 80, 80), 0).gameObject.SetActive(false);
		for (int i = 0; i < ei.targetPreviewParent.transform.childCount; i++)
			ei.targetPreviewParent.transform.GetChild(i).localScale = Vector3.one * 100f;
		Btn("PreviousButton", edit, -500f, 20f, 100f, 100f, ei.PreviousTargetPreview);
		Btn("NextButton", edit, 500f, 20f, 100f, 100f, ei.NextTargetPreview);
		ei.shuffleBodyPartsButton = Btn("ShuffleButton", edit, 300f, -200f, 200f, 80f, ei.ShuffleBodyParts).gameObject;
		Btn("PositionButton", edit, -300f, -200f, 200f, 80f, ei.PositionSelectedTarget);
		Btn("SendButton", edit, 0f, -200f, 200f, 80f, ei.SendTarget);

		RectTransform position = Ui("TargetPositionPanel", canvas, 0f, -450f, 1200f, 120f);
		ei.targetPositionPanel = position.gameObject;
		position.gameObject.SetActive(false);
		Btn("PushButton", position, -450f, 0f, 200f, 100f, ei.PushLayer);
		Btn("PullButton", position, -150f, 0f, 200f, 100f, ei.PullLayer);
		Btn("ResetLayerButton", position, 150f, 0f, 200f, 100f, ei.ResetLayer);
		Btn("DoneButton", position, 450f, 0f, 200f, 100f, ei.DonePositioningTarget);
	}
}
