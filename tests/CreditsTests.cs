// Job 20, credits: the credit characters are shuffled, a tapped one shows a circle with its name and
// role, and the way back leads to the menu.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreditsTests : LateJobsKit
{
	static CreditsCircle[] Circles() => Object.FindObjectsOfType<CreditsCircle>();

	static void TapOn(TriggerCredits tc)
	{
		Vector3 p = tc.transform.TransformPoint(tc.localCenter);
		Tap(p.x, p.y);
	}

	[Fact]
	public void TappedCharacterShowsNameAndRoleThenBackLeadsToMenu()
	{
		Scenes.RegisterAll();
		EngineHost.LoadFirstScene(LevelManager.menuCredits);
		TriggerCredits[] people = Object.FindObjectsOfType<TriggerCredits>();
		Vector3[] before = people.Select(p => p.transform.position).OrderBy(v => v.x).ThenBy(v => v.y).ToArray();
		EngineHost.RunSeconds(1f); // the fade out
		// shuffled among their own places: no place left empty or taken twice
		Assert.Equal(before, people.Select(p => p.transform.position).OrderBy(v => v.x).ThenBy(v => v.y).ToArray());

		TriggerCredits alex = people.Single(p => p.name == "Alex");
		TapOn(alex);
		Frames(2);
		CreditsCircle circle = Assert.Single(Circles());
		Assert.Equal("Alex", circle.targetName.text);
		Assert.Equal("Game design", circle.targetRole.GetComponent<Text>().text);
		EngineHost.RunSeconds(4.5f);
		Assert.Empty(Circles());

		Click(Find<Button>("BackButton"));
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.menuLevelSelection, Scene());
	}

	// On tvOS the credits show the drawn cursor and the remote's Menu button goes back to the menu.
	[Fact]
	public void TvOSShowsCursorAndMenuButtonGoesBack()
	{
		EngineHost.platform = RuntimePlatform.tvOS;
		Boot(LevelManager.menuCredits);
		Assert.True(Find<Image>("Cursor").gameObject.activeInHierarchy);
		EngineHost.RunSeconds(1f);
		EngineHost.heldButtons.Add("tvOS-Menu");
		EngineHost.RunSeconds(1.5f);
		Assert.Equal(LevelManager.menuLevelSelection, Scene());
	}
}
