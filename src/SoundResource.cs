using UnityEngine;

/// <summary>When added to a scene, this script will register audio clips and inform the soundmanager of its mixer.</summary>
public class SoundResource : MonoBehaviour {

	public UnityEngine.Audio.AudioMixer mixer;
	public AudioClip[] sounds;

	private void Awake() {
        if (sounds == null || sounds.Length == 0) {
            Debug.LogError("This SoundResouce is empty. Remove it from the scene or add sounds to it.", gameObject);
            return;
        }

        for (int i = 0; i < sounds.Length; i++) {
            if (sounds[i] == null) {
                Debug.LogError("This SoundResouce has empty audio clips. Refresh me!", gameObject);
                return;
            }
        }
        SoundManager.AddSoundResource(this);
	}

	private void OnDestroy() {
        if (SoundManager.isActive) {
            SoundManager.RemoveSoundResource(this);
        }
	}
}
