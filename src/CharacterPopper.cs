/*
 * Reveals the scene's characters from the numeric keypad: 0 hides all shown ones, 1 shows one at
 * random, and 2 and 3 show the rest at one or four per step. Characters move between the hidden
 * and shown lists, and each reveal activates the object, restarts its current animation and plays
 * the appear sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterPopper : MonoBehaviour {

	public Sound appearSound;

	List<Character> shown = new List<Character>();
	List<Character> hidden = new List<Character>();

	// Use this for initialization
	void Start () {
	
		// FindObjectsOfType returns only active objects, so every character must start active to
		// be tracked; each is then deactivated and listed as hidden.
		Character[] arr = FindObjectsOfType<Character>();
		for (int i = 0; i < arr.Length; i++) {
			hidden.Add(arr[i]);
			arr[i].gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetKeyDown(KeyCode.Keypad0)) {
			HideAll();
		}

		if (Input.GetKeyDown(KeyCode.Keypad1)) {
			ShowOne();
		}

		if (Input.GetKeyDown(KeyCode.Keypad2)) {
			ShowAllAtSpeed(1);
		}

		if (Input.GetKeyDown(KeyCode.Keypad3)) {
			ShowAllAtSpeed(4);
		}
	}

	void HideAll() {
		// Stops a running reveal first so it can't show more characters after they are hidden.
		StopAllCoroutines();
		for (int i = shown.Count - 1; i >= 0; i--) {
			hidden.Add(shown[i]);
			shown[i].gameObject.SetActive(false);
			shown.RemoveAt(i);
		}
	}

	void ShowOne() {
		if (hidden.Count == 0) {
			return;
		}
		MiniatureTools.ListTools.Shuffle(hidden);
		shown.Add(hidden[0]);
		Show(hidden[0]);
		hidden.RemoveAt(0);
	}

	void ShowAllAtSpeed(int amountPerFrame) {
		MiniatureTools.ListTools.Shuffle(hidden);
		StopAllCoroutines();
		StartCoroutine(ShowAllCharacters(amountPerFrame));
	}

	IEnumerator ShowAllCharacters(int amountPerFrame) {
		int amount = 0;
		for (int i = hidden.Count - 1; i >= 0; i--) {
			shown.Add(hidden[i]);
			Show(hidden[i]);
			hidden.RemoveAt(i);
			amount++;
			if (amount >= amountPerFrame) {
				yield return new WaitForSeconds(Time.deltaTime);
				amount = 0;
			}
		}
	}

	void Show(Character c) {
		c.gameObject.SetActive(true);
		c.PlayAnimation(c.currentAnimation, -1);
		SoundManager.PlayInterfaceSound(appearSound);
	}

}
