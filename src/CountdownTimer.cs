/*
 * Counts down from 100 seconds on a text mesh, with keypad plus adding a minute and minus taking
 * ten seconds, and shows a closing message once time runs out.
 */
using UnityEngine;
using System;

public class CountdownTimer : MonoBehaviour {

	public TextMesh showStartsText;
	public TextMesh timerText;

	float secondsLeft = 100f;

	void Start() {
	}
	
	void Update() {

		if (Input.GetKeyDown(KeyCode.KeypadPlus)) {
			secondsLeft += 60f;
			showStartsText.text = "The show starts in";
		}

		if (Input.GetKeyDown(KeyCode.KeypadMinus)) {
			secondsLeft -= 10f;
		}
	
		if (secondsLeft < 0f)
			return;

		secondsLeft -= Time.deltaTime;

		TimeSpan t = TimeSpan.FromSeconds(secondsLeft);

		// For example, 125 seconds shows 02m, 05s.
		string answer = string.Format("{0:D2}m, {1:D2}s",
						t.Minutes,
						t.Seconds);

		timerText.text = answer;

		if (secondsLeft < 0f) {
			showStartsText.text = "Show starts";
			timerText.text = "any time now!!!";
		}
	}
}
