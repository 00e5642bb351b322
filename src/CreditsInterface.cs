using System;
using System.Collections.Generic;
using UnityEngine;

public class CreditsInterface : MonoBehaviour
{
	[HeaderAttribute("Credit character randomization")]
	public TextAsset creditNames;
	public GameObject characterPrefab;
	public float minDistBetweenCharacters;
	public float maxDistBetweenCharacters;
	public int startShuffleAmount = 100;
	public float initialRadius = 2f;
	public float radiusIncrement = 0.8f;
	public float randomRadiusOffset = 0.1f;

	[HeaderAttribute("Sound randomization")]
	public List<Sound> possibleSounds = new List<Sound>();

	public void Start()
	{
		TriggerCredits[] array = UnityEngine.Object.FindObjectsOfType<TriggerCredits>();
		for (int i = 0; i < array.Length; i++)
		{
			TriggerCredits triggerCredits = array[i];
			TriggerCredits randomCharacters = array[UnityEngine.Random.Range(0, array.Length)];
			Vector3 position = triggerCredits.transform.position;
			triggerCredits.transform.position = randomCharacters.transform.position;
			randomCharacters.transform.position = position;
			TriggerSoundQuickTap component = triggerCredits.GetComponent<TriggerSoundQuickTap>();
			TriggerSoundQuickTap component2 = randomCharacters.GetComponent<TriggerSoundQuickTap>();
			Sound soundOnQuickTap = component.soundOnQuickTap;
			component.soundOnQuickTap = component2.soundOnQuickTap;
			component2.soundOnQuickTap = soundOnQuickTap;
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
