/*
 * Sets up the credits scene. Start scrambles where the TriggerCredits characters stand and shows
 * the tvOS cursor on that platform. Update sends the tvOS Menu or Play button to BackToMenu, which
 * loads the menu and plays an interface sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreditsInterface : MonoBehaviour
{
	[Header("Credit character randomization")]
	public TextAsset creditNames;
	public GameObject characterPrefab;
	public float minDistBetweenCharacters;
	public float maxDistBetweenCharacters;
	public int startShuffleAmount = 100;
	public float initialRadius = 2f;
	public float radiusIncrement = 0.8f;
	public float randomRadiusOffset = 0.1f;

	[Header("Sound randomization")]
	public List<Sound> possibleSounds = new List<Sound>();

	public void Start()
	{
		TriggerCredits[] triggers = UnityEngine.Object.FindObjectsOfType<TriggerCredits>();
		// Each character swaps position with a randomly picked one, which may be itself, and the
		// two also swap quick-tap sounds. Because sound and position move together, each spot
		// keeps its sound while the characters move: A lands on B's spot holding B's sound. Every
		// TriggerCredits needs a TriggerSoundQuickTap component.
		for (int i = 0; i < triggers.Length; i++)
		{
			TriggerCredits triggerCredits = triggers[i];
			TriggerCredits randomCharacter = triggers[UnityEngine.Random.Range(0, triggers.Length)];
			Vector3 position = triggerCredits.transform.position;
			triggerCredits.transform.position = randomCharacter.transform.position;
			randomCharacter.transform.position = position;
			TriggerSoundQuickTap quickTap = triggerCredits.GetComponent<TriggerSoundQuickTap>();
			TriggerSoundQuickTap randomQuickTap = randomCharacter.GetComponent<TriggerSoundQuickTap>();
			Sound soundOnQuickTap = quickTap.soundOnQuickTap;
			quickTap.soundOnQuickTap = randomQuickTap.soundOnQuickTap;
			randomQuickTap.soundOnQuickTap = soundOnQuickTap;
		}
		if (Application.platform == RuntimePlatform.tvOS)
		{
			TvOSCursor.SetCursorVisible(true);
		}
	}

	private void Update()
	{
		if (Application.platform == RuntimePlatform.tvOS && (Input.GetButtonDown("tvOS-Menu") || Input.GetButtonDown("tvOS-Play")))
		{
			this.BackToMenu();
		}
	}

	public void BackToMenu()
	{
		LevelManager.LoadMenu();
		SoundManager.PlayInterfaceSound(new Sound("Toot", true));
	}

	private class CreditCharacter
	{
		public TriggerCredits.CreditsType role;

		public string name = string.Empty;
	}
}
