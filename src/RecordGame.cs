/*
 * Holds references to labels and buttons for recording, and deactivates its own GameObject as soon
 * as Start runs.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class RecordGame : MonoBehaviour {

    public GameObject initializingLabel;
    public GameObject startRecordingButton;
    public GameObject stopRecordingButton;
    public GameObject processingLabel;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void StartRecording()
    {
    }

    public void StopRecording()
    {
    }
}
