/*
 * Serializable description of a sound to play: a clip or group name, whether any clip of the group
 * may be picked, and a volume that counts only after OverrideVolume is called.
 */
using UnityEngine;

[System.Serializable]
/// <summary>Names a sound to play, with an optional volume override.</summary>
public class Sound {

	public string name;
	private bool overrideVolume;
	public bool playAny = true;
	private float volume = 1;

	public Sound (string name) {
		this.name = name;
	}
	public Sound (string name, bool playAny) {
		this.name = name;
		this.playAny = playAny;
	}

	public void OverrideVolume (float vol) {
		overrideVolume = true;
		volume = vol;
	}

	public float GetVolume() {
		if (overrideVolume) {
			return volume;
		} else {
			return 1;
		}
	}

}
