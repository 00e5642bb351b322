/*
 * Central audio player, created on first use and kept across scene loads. Each SoundResource
 * registers its clips, which RebuildLists collects and groups by name with the digits removed and
 * the text lowercased, and the first resource added supplies the mixer and its groups. Sounds play
 * either as one-shots on a shared interface AudioSource or on temporary 3D AudioSources. A name
 * played once in a frame is ignored until LateUpdate clears the list. The static volume and zoom
 * methods write exposed parameters on that mixer.
 */
using UnityEngine;
using MiniatureTools;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class SoundManager : MonoBehaviour {

    private static SoundManager _instance;
    /// <summary>
    /// Scales the stored master volume when it is applied; only the unscaled value is saved in
    /// PlayerPrefs.
    /// </summary>
    private static float volumeMultiplier = 1;

    private List<AudioClip> sounds = new List<AudioClip>();
    private Dictionary<string, List<AudioClip>> groupedSounds = new Dictionary<string, List<AudioClip>>();
    public List<SoundResource> soundResources = new List<SoundResource>();
    private List<string> soundsPlayedThisFrame = new List<string>();

    private AudioSource interfaceSource;
    private UnityEngine.Audio.AudioMixer mixer;
    private UnityEngine.Audio.AudioMixerGroup mixerInteractionsGroup;
    private UnityEngine.Audio.AudioMixerGroup mixerInterfaceGroup;
    private UnityEngine.Audio.AudioMixerGroup mixerSpacialAmbientGroup;
    /// <summary>
    /// Reading this creates the manager, with its interface AudioSource, if none exists; use
    /// isActive to check without creating one.
    /// </summary>
    private static SoundManager instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("SoundManager");
                _instance = go.AddComponent<SoundManager>();
                _instance.interfaceSource = go.AddComponent<AudioSource>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
    public static bool isActive {
        get {
            return _instance != null;
        }
    }

    private void LateUpdate () {
        // Resets the once-per-frame guard used by PlayInterfaceSound and PlaySound.
        soundsPlayedThisFrame.Clear();
    }
	#region volumeymcvolume

	public static void SetVolume(float volume) {
        
		float vol = AudioTools.LinearToDecibel(volume * volumeMultiplier);
		// Without a mixer the value is only saved; AddSoundResource reapplies it through
		// ResetVolume once a mixer is known.
		if (isActive && instance.mixer != null) {
			instance.mixer.SetFloat("masterVolume", vol);
		}
		PlayerPrefs.SetFloat("masterVolume", volume);
	}

    public static void SetVolumeMultiplier(float m) {
        volumeMultiplier = m;
        SetVolume(GetVolume());
    }

    public static float GetVolume () {
		return PlayerPrefs.GetFloat("masterVolume", 1);
	}

	private void ResetVolume () {
		SetVolume(GetVolume());
	}

    #endregion

    #region filteryMcFilter

    /// <summary>Filters the interactions and spacial ambient groups. Used as sound falloff based on camera zoom level</summary>
    /// <param name="zoom">Pass it the zoomlevel-- 1 being zoomed out, and 0 zoomed in</param>
    public static void SetZoom(float zoom) {
        if (instance.mixer == null) {
            return;
        }

        zoom = Mathf.Clamp01(zoom);

        // Example: zoom 0 gives cutoffs 800 and 600 and interaction volume LinearToDecibel(0.25);
        // zoom 1 gives 210 and 10, LinearToDecibel(1), and static ambient -6.
        float cutOffSpacial = 800 - 590 * zoom;
        float cutOffInteraction = 600 - 590 * zoom;
        float volumeInteraction = AudioTools.LinearToDecibel(0.25f + (0.75f * zoom));
        float staticAmbientVolume = zoom * -6;
      
        instance.mixer.SetFloat("interactionsCutOff", cutOffInteraction);
        instance.mixer.SetFloat("interactionsVolume", volumeInteraction);

        instance.mixer.SetFloat("spacialAmbientCutOff", cutOffSpacial);
        // The spacial ambient group shares the interaction volume.
        instance.mixer.SetFloat("spacialAmbientVolume", volumeInteraction);

        instance.mixer.SetFloat("staticAmbientVolume", staticAmbientVolume);
    }

    #endregion

    public static void AddSoundResource (SoundResource ss) {
        instance.soundResources.Add(ss);
        instance.RebuildLists();
        // Only the first resource's mixer is used, and it must contain groups matching
        // Interactions, Interface and SpacialAmbient, because indexing an empty match result
        // throws.
        if (instance.mixer == null) {
            instance.mixer = ss.mixer;
            instance.mixerInteractionsGroup = instance.mixer.FindMatchingGroups("Interactions")[0];
            instance.mixerInterfaceGroup = instance.mixer.FindMatchingGroups("Interface")[0];
            instance.mixerSpacialAmbientGroup = instance.mixer.FindMatchingGroups("SpacialAmbient")[0];
            instance.interfaceSource.outputAudioMixerGroup = instance.mixerInterfaceGroup;
            // Applies the saved master volume to the new mixer through a zero-delay Invoke.
            instance.Invoke("ResetVolume", 0F);
        }    
    }
	
	public static void RemoveSoundResource (SoundResource ss) {
		instance.soundResources.Remove(ss);
        instance.RebuildLists();
	}

    /// <summary> Collects the clips of all sound resources and groups them by name. </summary>
    private void RebuildLists () {
        groupedSounds.Clear();
        sounds.Clear();

        foreach (SoundResource s in soundResources) {
            // The lists are rebuilt from scratch on every add and remove; null clips stay in
            // sounds but are skipped for grouping.
            sounds.AddRange(s.sounds);
        }
        foreach (AudioClip c in sounds) {
            if (c == null) {
                continue;
            }
            string n = SoundToGroupName(c.name);
            if (!groupedSounds.ContainsKey(n)) {
                groupedSounds.Add(n, new List<AudioClip>());
            }
            groupedSounds[n].Add(c);
        }
    }

	/// <returns>Returns sound name without the number at the end.</returns>
	public static string SoundToGroupName(string soundName) {
		// Strips every digit, not only trailing ones, then lowercases: Step03 becomes step and
		// Door2Open1 becomes dooropen.
		return Regex.Replace(soundName, "[0-9]", string.Empty).ToLower();
	}

    public static UnityEngine.Audio.AudioMixerGroup GetMixerGroup (string groupName) {

        UnityEngine.Audio.AudioMixerGroup[] newGroups;

        // The isActive check keeps this lookup from creating the manager; without one it falls
        // back to the mixer of the first SoundResource found in the scene.
        if (isActive && instance.mixer != null) {
            newGroups = instance.mixer.FindMatchingGroups(groupName);
        } else {
            SoundResource[] soundResources = FindObjectsOfType<SoundResource>();

            if (soundResources == null || soundResources.Length == 0) {
                Debug.LogError("Couldn't get mixer group because there is no sound resource in the scene with a reference to the mixer. "+
                    "Add a SoundResource, and add the output group to this audiosource!");
                return null;
            }
            newGroups = soundResources[0].mixer.FindMatchingGroups(groupName);
        }

        if (newGroups == null || newGroups.Length == 0) {
            Debug.LogError("No groups were found named "+groupName+" on the mixer.");
            return null;
        }

        if (newGroups.Length > 1) {
            Debug.Log("Multiple groups containing name "+groupName+" were found. Picking the first one.");
        }

        return newGroups[0];
    }

    public static void PlayInterfaceSound(Sound sound) {
        AudioClip clip;
        if (sound.playAny) {
            clip = instance.GetAnyClip(sound);
        } else {
            clip = instance.GetClip(sound);
        }

        if (clip != null && !instance.soundsPlayedThisFrame.Contains(sound.name)) {
            // PlayOneShot lets overlapping interface sounds play together on the one source; the
            // Sound's volume override is not applied on this path.
            instance.interfaceSource.PlayOneShot(clip);
            instance.soundsPlayedThisFrame.Add(sound.name);
        }
    }

    /// <param name="isInteraction">Is this noise an interaction in the world, or a general ambient noise?</param>
    public static void PlaySound(Sound sound, Vector3 position, bool isInteraction = true) {

        AudioClip clip;
        if (sound.playAny) {
            clip = instance.GetAnyClip(sound);
        } else {
            clip = instance.GetClip(sound);
        }

        if (clip != null && !instance.soundsPlayedThisFrame.Contains(sound.name)) {
            instance.soundsPlayedThisFrame.Add(sound.name);
            GameObject obj = new GameObject(sound.name);
            // Each 3D sound gets its own GameObject at z = -10, destroyed half a second after the
            // clip ends.
            obj.transform.position = MathVector.SetZ(position, -10);
            AudioSource source = obj.AddComponent<AudioSource>();
            source.clip = clip;
            source.loop = false;
            source.volume = sound.GetVolume();
            source.rolloffMode = AudioRolloffMode.Linear;

            if (isInteraction) {
                // With linear rolloff, interactions stay at full volume up to 20 units and fade
                // out by 500, while other sounds fade between 3 and 6; a lower priority number
                // wins when voices run short.
                source.priority = 128;
                source.outputAudioMixerGroup = instance.mixerInteractionsGroup;
                source.minDistance = 20f;
                source.maxDistance = 500f;
            }
            else {
                source.priority = 130;
                source.outputAudioMixerGroup = instance.mixerSpacialAmbientGroup;

                source.minDistance = 3f;
                source.maxDistance = 6f;
            }

            source.spatialBlend = 1;
            // Random pitch between 0.95 and 1.05 for each play.
            source.pitch = 0.95f + (Random.value*0.1f);
            source.Play();
            Destroy(obj, clip.length+0.5f);
        }
    }

    private AudioClip GetClip(Sound sound) {
        foreach (AudioClip clip in instance.sounds) {
            if (clip != null && !string.IsNullOrEmpty(sound.name) &&
                clip.name.ToLower().StartsWith(sound.name.ToLower())) {
                return clip;
            }
        }

        Debug.LogWarning("Sound with name '"+sound.name+"' wasn't found in a sound resource in this scene.");
        return null;
    }

    private AudioClip GetAnyClip(Sound sound) {
        // Digits in the sound name are removed too, so step2 picks any clip of the step group.
        string groupName = SoundToGroupName(sound.name);
        if (!instance.groupedSounds.ContainsKey(groupName)) {
            Debug.LogWarning("Sound group with name '" + sound.name + "' hasn't been added to the sound resource in this scene.");
            return null;
        }
        return instance.groupedSounds[groupName][Random.Range(0, instance.groupedSounds[groupName].Count)];
    }

    public static AudioClip[] GetAllClips(Sound sound) {
        if (!sound.playAny) {
			// Single-element array, whose element is null when no clip matched.
			return new AudioClip[] { instance.GetClip(sound) };
        }
        
        string groupName = SoundToGroupName(sound.name);
        if (!instance.groupedSounds.ContainsKey(groupName)) {
            Debug.LogWarning("Sounds with a name '" + sound.name + "' haven't been added to the sound resource in this scene.");
            return null;
        }
        // ToArray returns a copy, so callers can't alter the group list.
        return instance.groupedSounds[groupName].ToArray();
    }
}
