// Job 10: what goes to the analytics stand-ins, and Sett's switch that keeps it all back.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameKit
{
	/// <summary>
	/// Only the lines of the three analytics outputs, in logged order.
	/// </summary>
	string[] Sent() => logs.Where(l => l.Contains("[GameAnalytics]") || l.Contains("[Heatmap]") || l.Contains("Analytics.CustomEvent")).ToArray();

	/// <summary>
	/// 1.5 s of engine time after returning to the menu lets the level end and log its Finished
	/// events before any check.
	/// </summary>
	static void Leave()
	{
		LevelManager.LoadMenu();
		EngineHost.RunSeconds(1.5f);
	}

	[Fact]
	public void LevelStartFoundTargetsTapsAndFinishAreSent()
	{
		Boot();
		Go("JungleTutorial");
		Find(0);
		Tap(-1f, -1f);
		// The check below masks the digits after "Time: " and "value=" with #, so timings never
		// make it fail.
		EngineHost.RunSeconds(2f);
		Leave();
		// the times are the level's seconds so far (their sum over visits is tested below)
		Assert.Equal(new[] {
			"[Log] Analytics.CustomEvent LevelProgress {Name: JungleTutorial, Progress: Started}",
			"[Log] [GameAnalytics] progression Start:Level:JungleTutorial",
			"[Log] Analytics.CustomEvent TargetFound {Level: JungleTutorial, Name: Ada, Time: #}",
			"[Log] [GameAnalytics] design TargetFound:JungleTutorial:Ada value=#",
			"[Log] [Heatmap] Tap x=-6 y=2.5 z=0 level=JungleTutorial",
			"[Log] [Heatmap] Tap x=-1 y=-1 z=0 level=JungleTutorial",
			"[Log] Analytics.CustomEvent LevelProgress {Name: JungleTutorial, Progress: Finished, Time: #}",
			"[Log] [GameAnalytics] progression Complete:Level:JungleTutorial" },
			Sent().Select(l => Regex.Replace(l, @"(?<=Time: |value=)\d+", "#")));
	}

	[Fact]
	public void TimeInALevelAddsUpOverVisits_NothingIsSentOrKeptOnceDisabled()
	{
		Boot();
		Go("JungleTutorial");
		EngineHost.RunSeconds(3f);
		Leave();
		Go("JungleTutorial");
		EngineHost.RunSeconds(3f);
		Leave();
		// The total covers both visits, about 3 s each plus the time spent leaving, hence the 8 to
		// 10 second range.
		float time = SaveGame.GetTimeSpentInLevel("JungleTutorial");
		Assert.InRange(time, 8f, 10f);
		Assert.EndsWith("Progress: Finished, Time: " + Mathf.Round(time) + "}", Sent().Last(l => l.Contains("Finished")));

		// With the log cleared, a full visit with a find and a tap must then send nothing and
		// leave the saved time as it was.
		Sett.ings.disableAnalytics = true;
		logs.Clear();
		Go("JungleTutorial");
		Find(0);
		Tap(-1f, -1f);
		EngineHost.RunSeconds(3f);
		Leave();
		Assert.Empty(Sent());
		Assert.Equal(time, SaveGame.GetTimeSpentInLevel("JungleTutorial"));
	}
}
