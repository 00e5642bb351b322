/*
 * Reports level progress, found targets, user feedback and tap positions to both Unity Analytics
 * and GameAnalytics. Every sender returns early when Sett.ings exists and has disableAnalytics
 * set. Level timing is shared static state. StartRecordingTimeInLevel loads the saved total and
 * stamps the current Time.time, so timeSpentInLevel adds the live session time to that total.
 * StopRecordingTimeInLevel stores only the session part. StartRecordingTimeInLevel must run before
 * the timed events, or they measure from a stale or zero start.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityAnalyticsHeatmap;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

public class HiddenFolksAnalytics
{
	private static float levelStartTime;
	static float previousTimeInLevel = 0;

	/// <summary>
	/// Saved total plus this session's elapsed time. For example, a saved 120 s with a start at
	/// Time.time 50, read at 80, gives 150.
	/// </summary>
	static float timeSpentInLevel
	{
		get { return previousTimeInLevel + (Time.time - levelStartTime); }
	}

	public static void StartRecordingTimeInLevel(string levelName)
	{
		// The Unity object check lets a missing Sett.ings leave analytics enabled instead of
		// throwing.
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		// A record is created first so that the saved time can be read for a new level.
		if (!SaveGame.HasLevelSessionData(levelName))
			SaveGame.AddLevelSessionData(levelName); 
		previousTimeInLevel = SaveGame.GetTimeSpentInLevel(levelName);
		levelStartTime = Time.time;
	}

	public static void StopRecordingTimeInLevel(string levelName)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		// Without a record there is no recorded start for this level, so nothing is saved.
		if (!SaveGame.HasLevelSessionData(levelName))
			return;
		// Only this session's delta is added; adding timeSpentInLevel would count the earlier
		// saved time twice.
		SaveGame.AddTimeSpentInLevel(levelName, Time.time - levelStartTime);
	}

	public static void SendLevelStarted(string levelName)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Name", levelName);
		eventData.Add("Progress", "Started");
		Analytics.CustomEvent("LevelProgress", eventData);
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level", levelName);
	}

	public static void SendLevelFinished(string levelName)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Name", levelName);
		eventData.Add("Progress", "Finished");
		// Rounded to whole seconds, so 149.6 is sent as 150.
		eventData.Add("Time", Mathf.Round(timeSpentInLevel));
		Analytics.CustomEvent("LevelProgress", eventData);
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level", levelName);
	}

	public static void SendAllTargetsFound(string levelName)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Name", levelName);
		eventData.Add("Time", Mathf.Round(timeSpentInLevel));
		Analytics.CustomEvent("AllTargetsFound", eventData);
		// The level name goes into the event id, and the rounded seconds become the event value.
		GameAnalytics.NewDesignEvent("AllTargetsFound:" + levelName, Mathf.Round(timeSpentInLevel));
	}

	public static void SendTargetFound(string levelName, string findableName)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Level", levelName);
		eventData.Add("Name", findableName);
		eventData.Add("Time", Mathf.Round(timeSpentInLevel));
		Analytics.CustomEvent("TargetFound", eventData);
		// Colon-separated id of level and findable, with the rounded time as the value.
		GameAnalytics.NewDesignEvent("TargetFound:" + levelName + ":" + findableName, Mathf.Round(timeSpentInLevel));
	}

	public static void SendUserFeedback(bool positive)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("Version", Application.version);
		eventData.Add("Language", I2.Loc.LocalizationManager.CurrentLanguage);
		eventData.Add("Positive", positive);
		Analytics.CustomEvent("UserFeedback", eventData);
		// Language and sentiment are encoded in the id, and no value is sent.
		GameAnalytics.NewDesignEvent("UserFeedback:" + I2.Loc.LocalizationManager.CurrentLanguage + ":" + (positive ? "Positive" : "Negative"));
	}

	public static void SendTap(Vector2 worldPosition)
	{
		if (Sett.ings && Sett.ings.disableAnalytics)
			return;

		Dictionary<string, object> values = new Dictionary<string, object>();
		values.Add("level", SceneManager.GetActiveScene().name);
		// The level comes from the active scene's name, and the Vector2 becomes a Vector3 with z
		// set to 0.
		HeatmapEvent.Send("Tap", (Vector3) worldPosition, values);	
	}
}
