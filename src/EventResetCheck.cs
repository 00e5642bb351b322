/*
 * Resets the game after inactivity when Sett.ings enables it: any input refreshes
 * lastInteractionTime, after 20 idle seconds a notice counts down, and at 30 seconds it loads the
 * first level and clears saved data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;

public class EventResetCheck : MonoBehaviour
{
    float lastInteractionTime;
    string resetText;
    public Text resetHeader;
    public GameObject noticePanel;

    void Awake()
    {
        if (!Sett.ings || !Sett.ings.resetAfter30Seconds)
        {
            Destroy(gameObject);
            return;
        }

        
    }

    // Use this for initialization
    void Start()
    {
        // Zero means no timer, so on the first level the countdown waits for input; 0.1 replaces a
        // start time of exactly zero.
        if (!LevelManager.CurrectLevelIsFirstLevel())
            lastInteractionTime = Time.time == 0 ? 0.1f : Time.time;

        resetText = ScriptLocalization.Get("Interface/ResettingInX");
    }

    // Update is called once per frame
    void Update()
    {
        if (Inp.ut.any || UnityEngine.Input.anyKey || Inp.ut.firstDeltaPosition != Vector2.zero)
            lastInteractionTime = Time.time;

        if (lastInteractionTime != 0 && Time.time > lastInteractionTime + 20)
        {
            if (!noticePanel.activeSelf)
                noticePanel.SetActive(true);

            // Example: last input at 100 and time 124.2 shows ceil(5.8) = 6.
            resetHeader.text = resetText.Replace("%count%", Mathf.Ceil(lastInteractionTime + 30 - Time.time).ToString());
            if (Time.time > lastInteractionTime + 30)
            {
                lastInteractionTime = 0;

                LevelManager.LoadFirstLevel();
                SaveGame.ClearAllData(false);
            }
        }
        else if (noticePanel.activeSelf)
            noticePanel.SetActive(false);
    }
}
