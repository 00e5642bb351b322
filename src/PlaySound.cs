/*
 * Plays its Sound through SoundManager, either positioned in 3D or as an interface sound; the
 * inspector volume is stored on the Sound at Awake.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {
    public Sound sound;
    public bool playIn3D = false;
    [Range(0, 1)]
    public float volume = 1;
    [HideWhenFalse("playIn3D")]
    public bool isInteraction = true;

    private void Awake() {
        sound.OverrideVolume(volume);
    }

    public void Play () {
        if (playIn3D) {
            SoundManager.PlaySound(sound, transform.position, isInteraction);
        } else {
            SoundManager.PlayInterfaceSound(sound);
        }
    }
}
