// Job 24, the custom level editor's interface: back to the menu, add a target, cycle the target
// previews, shuffle the preview's body parts.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorInterfaceTests : LateJobsKit
{
	static Sprite head = Spr("HeadA");

	// The host's editor interface, loaded beside a custom level as the level manager loads it.
	static CustomEditorInterface Editor()
	{
		Boot(LevelManager.menuLevelSelection);
		EngineHost.RegisterScene("MyLevel", () => {
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			Make<Character>("LevelPerson", set: ch => {
				ch.head = Sr("Head", 0f, 0.4f, 4, ch.transform);
				ch.body = ch.armL = ch.armR = ch.legL = ch.legR = Sr("Body", 0f, 0f, 2, ch.transform);
			}).head.sprite = head;
		});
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
		Click(Find<Button>("AddTargetButton"));
		Assert.True(ei.targetEditPanel.activeSelf);
		Click(Find<Button>("NextButton"));
		Assert.Equal(1, Shown(ei));
		Click(Find<Button>("BackButton"));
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
		Click(Find<Button>("AddTargetButton"));
		Click(Find<Button>("PreviousButton"));
		Assert.Equal(2, Shown(ei));
		Assert.False(ei.shuffleBodyPartsButton.activeSelf);
		Click(Find<Button>("NextButton"));
		Assert.Equal(0, Shown(ei));
		Assert.True(ei.shuffleBodyPartsButton.activeSelf);

		Sprite headC = Spr("HeadC");
		ei.randomizer.heads = new[] { headC };
		Click(Find<Button>("ShuffleButton"));
		Assert.Same(headC, Find<Character>("Character").head.sprite);
		Assert.Same(head, Find<Character>("LevelPerson").head.sprite);
	}
}
