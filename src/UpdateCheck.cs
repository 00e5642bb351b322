/*
 * On enterprise-installed iPhone builds with update checks allowed, downloads a manifest and reads
 * a version number from it. When that number is newer than the app's own version, it shows a panel
 * offering the install link; otherwise the object destroys itself. GoToUpdate and SkipUpdate are
 * the panel's two outcomes: opening the install link or removing the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using UnityEngine.UI;

public class UpdateCheck : MonoBehaviour {

	internal static string updateCheckURL = "https://downloads.example/apps/game/manifest.plist";
	const string installURL = "itms-services://?action=download-manifest&url=https://downloads.example/apps/game/manifest.plist";

	public GameObject updateNotificationPanel;
	public Text updateNotificationText;

	float currentVersion;

	void Awake() {
		// Sett.ings may be absent; then only the install mode and the platform decide.
		if ((Sett.ings && !Sett.ings.checkForUpdates) || (Application.installMode != ApplicationInstallMode.Enterprise) || (Application.platform != RuntimePlatform.IPhonePlayer)) {
			GameObject.Destroy(gameObject);
			return;
		}

		// Versions are compared as floats, so a version with two dots fails to parse and ends the
		// check.
		if (!float.TryParse(Application.version, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out currentVersion)) {
			Debug.LogError("Wasn't able to convert Application.version to a float!");
			GameObject.Destroy(gameObject);
			return;
		}

		updateNotificationPanel.SetActive(false);
		
		StartCoroutine(CheckForUpdate());
	}

	public void GoToUpdate() {
		Application.OpenURL(installURL);
	}

	public void SkipUpdate() {
		GameObject.Destroy(gameObject);
	}

	IEnumerator CheckForUpdate() {
		WWW www = new WWW(updateCheckURL);
		yield return www;

		if (www.text == string.Empty || www.text == null || www.error != null) {
			Debug.LogWarning("Couldn't connect to server to check for updates.");
			yield break;
		}

		float latestVersion = 0f;

		string[] manifestLines = www.text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
		// The version is taken from the line at index 33; a shorter manifest yields an empty
		// string, which fails to parse and leaves latestVersion at 0.
		string versionLineInManifest = manifestLines.Length > 33 ? manifestLines[33] : string.Empty;
		float.TryParse(RemoveHTMLTags(versionLineInManifest), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out latestVersion);

		// Zero means no version was read, so the object is removed just as when the app is up to
		// date.
		if (latestVersion != 0 && latestVersion > currentVersion) {
			updateNotificationText.text = "Your version: " + Application.version + "\nNew version: " + latestVersion;
			updateNotificationPanel.SetActive(true);
		}
		else {
			GameObject.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Using regex to remove any HTML tags from the string
	/// </summary>
	/// <link>http://www.dotnetperls.com/remove-html-tags</link>
	public static string RemoveHTMLTags(string textWithTags) {
		// For example, " <b>1.5</b> " becomes "1.5".
		string replace = Regex.Replace(textWithTags, @"<[^>]+>|&nbsp;", string.Empty).Trim();
		string replaceAll = Regex.Replace(replace, @"\s{2,}", " "); // removes two or more spaces
		return replaceAll.Trim();
	}

}
