/*
 * Covers the screen with a white image whose alpha rises and falls over time, and ties sound
 * volume to it. Awake starts fully white with sound muted, then fades out. FadeInAndLoadLevel
 * fades back to white and then calls LevelManager.LoadScene. The static methods act on the single
 * instance assigned in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFade : MonoBehaviour {

	private static ScreenFade instance;
	public Image image;

	private float fadeStartTime;
	private int currentFrame;
	private bool isFading;
	private bool fadeIn;
	private float fadeInDuration = 0.25f;
	private float fadeOutDuration = 0.5f;
	/// <summary>
	/// currentFrame only ever increases, so this three-frame wait applies only to the first fade
	/// after Awake.
	/// </summary>
	private int frameWait = 3;

	Color white = Color.white;
	float currentAlpha = 1f;

	string levelToLoad = string.Empty;

	AnimationCurve fadeCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	void Awake () {
		instance = this;

		image.color = white;
		image.enabled = true;

		SoundManager.SetVolumeMultiplier(0f);

		FadeOut();
	}

	void Update () {

		if (!isFading) return;

		if (Time.time < fadeStartTime) return;

		if (currentFrame < frameWait) {
			currentFrame++;
			return;
		}

		if (fadeIn) {
			// Alpha moves at 1/duration per second: 0 to 1 in 0.25 s when fading in, and 1 to 0 in
			// 0.5 s when fading out.
			currentAlpha += Time.deltaTime * (1f/fadeInDuration);
		} else {
			currentAlpha -= Time.deltaTime * (1f/fadeOutDuration);
		}

		// Leaving the 0 to 1 range ends the fade and clamps the alpha. A finished fade-in loads
		// levelToLoad, and a finished fade-out disables the image.
		if (currentAlpha > 1f || currentAlpha < 0f) {
			isFading = false;
			currentAlpha = fadeIn ? 1f : 0f;

			if (fadeIn) {
				LevelManager.LoadScene(levelToLoad);
			} else {
				image.enabled = false;
			}
		}

		// The eased alpha drives both the image and the volume. An alpha of 1 gives volume 0, and
		// 0 gives full volume.
		float fCA = fadeCurve.Evaluate(currentAlpha);
		image.color = MiniatureTools.ColorTools.WithAlpha(white, fCA);
		SoundManager.SetVolumeMultiplier(1f - fCA);
	}

	public static void FadeInAndLoadLevel (string levelToLoad, float delay = 0f) {
		instance.isFading = true;
		instance.fadeIn = true;
		instance.levelToLoad = levelToLoad;
		// The delay is measured in Time.time, and Update waits until that time is reached.
		instance.fadeStartTime = Time.time + delay;
		instance.image.enabled = true;
	}

	public static void FadeOut () {
		instance.isFading = true;
		instance.fadeIn = false;
	}
}
