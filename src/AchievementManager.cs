using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracker of achievements.. sends unlocks on to Steam.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public enum AvailableAchievement
    {
        ForestCompleted,
        DryLandsCompleted,
        CityCompleted,
        FactoryCompleted,
        AllTargetsCompleted
    }

    public static AchievementManager instance;

    private void Awake()
    {
        // A duplicate destroys only this component, not its game object, so the first instance
        // stays the one that survives scene loads.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Runs only on the kept instance, because a duplicate is destroyed in Awake before Start.
        SteamManager.RequestCurrentStats();
    }

    public void OpenAchievementUI()
    {
    }

    /// <summary>
    /// Returned ids are the names sent to Steam, so a rename here must match there. An enum value
    /// without a case yields null.
    /// </summary>
    string GetAchievementId(AvailableAchievement achievement)
    {
	    switch (achievement)
	    {
	        case AvailableAchievement.CityCompleted:
	            return "citythemecompleted";
	        case AvailableAchievement.DryLandsCompleted:
	            return "drylandsthemecompleted";
	        case AvailableAchievement.FactoryCompleted:
	            return "factorythemecompleted";
	        case AvailableAchievement.ForestCompleted:
	            return "forestthemecompleted";
            case AvailableAchievement.AllTargetsCompleted:
                return "alltargetsfound";
	        default:
	            return null;
	    }
    }

    /// <summary>
    /// Unlocks an achievement if a service exists
    /// </summary>
    /// <param name="achievement">Achievement to unlock</param>
    public void UnlockAchievement(AvailableAchievement achievement)
	{
	    // A null id is passed on unchecked.
	    string id = GetAchievementId(achievement);

        TryUnlockAchievement(id);
    }

    private void TryUnlockAchievement(string achievementId)
    {
        TryUnlockSteamAchievement(achievementId);
    }

    /// <summary>
    /// This is going to store it locally for later unlocking to support
    /// being offline at the time of unlocking.
    /// </summary>
    private void StoreAchievementForLaterUnlock(string achievementId)
    {
        Debug.Log(string.Format("Achievement with id {0} stored for later unlock", achievementId));
        SaveGame.AddAchievementToUnlock(achievementId);
        SaveGame.SaveAchievementData();
    }

    /* STEAM ACHIEVEMENTS */

    private void TryUnlockSteamAchievement(string achievementId)
    {
        SteamManager.SetAchievementUnlocked(achievementId);
    }
}
