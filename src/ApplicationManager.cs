/*
 * At startup, lets iPads autorotate to every orientation while other iOS devices stay portrait,
 * caps the frame rate at 60, and switches localization to English when Sett.ings requests it.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
    void Awake()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (SystemInfo.deviceModel.Contains("iPad"))
            {
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = true;
            }
            else
            {
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
            }
        }

        Application.targetFrameRate = 60;

        // Checking Sett.ings first skips the switch when no settings object exists, and the
        // language test avoids setting English again.
        if (Sett.ings && Sett.ings.forceEnglish && I2.Loc.LocalizationManager.CurrentLanguage != "English")
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
        }
    }


}
