/*
 * Plays a named sound from an AudioSource either as a continuous loop or as one-shots separated by
 * random gaps, with optional random volume and pitch for each play. Awake caches the starting
 * volume and pitch, Start fetches the clip set from SoundManager and chooses loop or timed mode
 * from maxTimeBetweenPlays, and Update drives the timed mode. The fade coroutines set flags so
 * that PlaySource leaves a fading volume or pitch alone.
 */
using UnityEngine;
using System.Collections;
using MiniatureTools;

[RequireComponent(typeof(AudioSource))]
/// <summary>Ambient sources play sounds after a (random) time interval.
/// The timer starts counting as soon as the sound is done playing.</summary>
public class AmbientSource : MonoBehaviour {
    public Sound sound;
    public float maxTimeBetweenPlays = 5;
    [HideWhenFalse("randomizeVolume")]
    public float maxVolumeOffset = 0.2f;
    public bool randomizeVolume = false;
    /// <summary>
    /// Starting volume, used as the centre of volume randomization and as the FadeIn target.
    /// </summary>
    private float originalVolume;
    [HideWhenFalse("randomizePitch")]
    public float maxPitchOffset = 0.1f;
    public bool randomizePitch = false;
    private float originalPitch;

    private AudioSource source;
    private AudioClip[] clips;
    /// <summary>
    /// Time at which Update next plays; OnDisable resets it to the current time so a re-enabled
    /// source plays on its next Update.
    /// </summary>
    private float nextPlayTime;
    private int currentClipId;
    private bool isFadingVolume;
    private bool isFadingPitch;

    private void Awake() {
        source = GetComponent<AudioSource>();
        originalVolume = source.volume;
        originalPitch = source.pitch;
        // Pushes the source to z = -10, the same depth SoundManager gives its 3D sounds.
        transform.position = MathVector.SetZ(transform.position, -10);

        if (string.IsNullOrEmpty(sound.name)) {
            Debug.LogError("This ambient source ("+name+") doesn't have a sound name.", gameObject);
            enabled = false;
        }
        if (source.outputAudioMixerGroup == null) {
            Debug.LogError("Godverdomme Alnevan! Pick an audio group for "+name+"!");
            enabled = false;
        }

    }

    private void OnEnable() {
        //resume looping audio when the component is enabled again
        if (clips != null && maxTimeBetweenPlays == 0 && !source.isPlaying) {
            source.Play();
        }
        
    }

    private void OnDisable() {
        nextPlayTime = Time.time;
    }

    private void Start() {
        clips = SoundManager.GetAllClips(sound);
        if (clips == null || clips.Length == 0) {
            Debug.LogError("This ambient source doesn't have any audio clips!", gameObject);
            enabled = false;
            return;
        }


        if (!sound.playAny || clips.Length == 1) {
            source.clip = clips[currentClipId];
        } else if(maxTimeBetweenPlays == 0) {
            currentClipId = Random.Range(0, clips.Length);
            source.clip = clips[currentClipId];
        }

        if (maxTimeBetweenPlays > 0) {
            source.loop = false;
            // The first play comes at a random moment within the first maxTimeBetweenPlays seconds
            // rather than immediately.
            nextPlayTime = Time.time + (Random.value * maxTimeBetweenPlays);
        } else {
            source.loop = true;
            PlaySource();
        }
    }

    private void Update() {
        if (maxTimeBetweenPlays > 0) {
            if (Time.time > nextPlayTime) {

                //will only play new clip from the sound if it's more than 1 clip
                if (sound.playAny && clips.Length >= 2) {
                    int newId = currentClipId;

                    // This needs at least two clips, which the check above ensures, or it would
                    // never exit.
                    while (newId == currentClipId) { //make sure not to play the same sample twice in a row
                        newId = Random.Range(0, clips.Length);
                    }

                    currentClipId = newId;
                    source.clip = clips[currentClipId];
                }

                PlaySource();

                // The next gap counts from the end of the clip: a 2 s clip with
                // maxTimeBetweenPlays 5 schedules the next play 2 to 7 s from now.
                nextPlayTime = Time.time + clips[currentClipId].length + (Random.value * maxTimeBetweenPlays);
            }
        }
    }

    private void PlaySource() {
        if (randomizeVolume && !isFadingVolume) {
            // Example: volume 0.8 and offset 0.2 give a random volume between 0.6 and 1.0.
            source.volume = originalVolume - maxVolumeOffset + (Random.value * maxVolumeOffset * 2);
        }
        if (randomizePitch && !isFadingPitch) {
            source.pitch = originalPitch - maxPitchOffset + (Random.value * maxPitchOffset * 2);
        }
        source.Play();
    }

    public void FadeIn(float fadeTime = 1.0f) {
        // Cancels any running fade, volume or pitch, before starting a new one; the flags are
        // cleared because the stopped coroutine can no longer clear them.
        StopAllCoroutines();
        isFadingVolume = isFadingPitch = false;
        StartCoroutine(FadeVolume(originalVolume, fadeTime));
    }

    public void FadeOutToZeroInTime(float fadeTime = 1.0f) {
        StopAllCoroutines();
        isFadingVolume = isFadingPitch = false;
        StartCoroutine(FadeVolume(0, fadeTime));
    }

    public void FadeOutInHalfASecondToVolume(float volume) {
        StopAllCoroutines();
        isFadingVolume = isFadingPitch = false;
        StartCoroutine(FadeVolume(volume, 0.5f));
    }

    IEnumerator FadeVolume (float endVolume, float fadeTime) {
        isFadingVolume = true;
        float startVolume = source.volume;
        float startTime = Time.time;

        // Mathf.Lerp clamps its fraction to 1, so the volume lands exactly on endVolume once
        // fadeTime has passed and the loop ends; fading 1 to 0 over 0.5 s gives 0.5 after 0.25 s.
        while (source.volume != endVolume) {
            source.volume = Mathf.Lerp(startVolume, endVolume,(Time.time - startTime) / fadeTime);
            yield return new WaitForEndOfFrame();
        }

        isFadingVolume = false;
    }

    public void FadePitchInHalfASecond(float pitch) {
        StopAllCoroutines();
        isFadingVolume = isFadingPitch = false;
        StartCoroutine(FadePitch(pitch, 0.5f));
    }

    IEnumerator FadePitch(float endPitch, float fadeTime) {
        isFadingPitch = true;
        float startPitch = source.pitch;
        float startTime = Time.time;

        while (source.pitch != endPitch) {
            source.pitch = Mathf.Lerp(startPitch, endPitch,(Time.time - startTime) / fadeTime);
            yield return new WaitForEndOfFrame();
        }

        isFadingPitch = false;
    }
}
