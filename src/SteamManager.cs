using UnityEngine;
using Steamworks;


[DisallowMultipleComponent]
class SteamManager : MonoBehaviour {

	private static SteamManager _instance;

	private static SteamManager instance {
		get { return _instance; }
		set { _instance = value; }
	}

	private static bool s_EverInialized = false;

	public static bool initialized {
		get { return instance != null && instance.m_bInitialized; }
	}

	private bool m_bInitialized = false;

	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

	private CGameID m_GameID;
	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

	private static bool userStatsReceived = false;

	void Awake() {

		if (Application.isMobilePlatform || Application.isConsolePlatform || (Sett.ings && Sett.ings.disableSteamAPI) ) {
            Debug.Log("Removing SteamManager");
			Destroy(this);
			return;
		}

		// Let only one instance of this class exist. Destroy new
		// instaces.
		if (_instance != null && _instance != this) {
			Destroy(this);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(this.gameObject);


		if (s_EverInialized) {
			throw new System.Exception("Tried to Initialize the SteamAPI twice in one session!");
		}

		if (!Packsize.Test()) {
			Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
		}

		if (!DllCheck.Test()) {
			Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
		}

		// Initializes the Steamworks API.
		// If this returns false then this indicates one of the following conditions:
		// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
		// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
		// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
		// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
		// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
		try {
			if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid)) {
				Application.Quit();
				return;
			}

		}
		catch (System.DllNotFoundException e) { // We catch this exception here, as it will be the first occurence of it.
			Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

			Application.Quit();

			return;
		}

		m_bInitialized = SteamAPI.Init();
		if (!m_bInitialized) {
			Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed.", this);

			return;
		}

		s_EverInialized = true;
	}

	void OnEnable() {
		if (instance == null) {
			instance = this;
		}

		if (!m_bInitialized)
			return;

		if (m_SteamAPIWarningMessageHook == null) {
			// Set up our callback to recieve warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to recieve warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}

		m_GameID = new CGameID(SteamUtils.GetAppID());

		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
	}

	// Update is called once per frame
	void Update() {
		if (!m_bInitialized)
			return;

		// Run Steam client callbacks
		SteamAPI.RunCallbacks();
	}

	static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText) {
		Debug.LogWarning(pchDebugText);
	}

	public static void RequestCurrentStats() {
		if (!initialized)
			return;

		SteamUserStats.RequestCurrentStats();
	}

	public static void SetAchievementUnlocked(string achievementId) {
		if (SteamManager.initialized && userStatsReceived) {
			bool achievementIsUnlocked = false;
			SteamUserStats.GetAchievement(achievementId, out achievementIsUnlocked);
			if (!achievementIsUnlocked) {
				Debug.Log("Unlocking Steam Achievement: " + achievementId);
				SteamUserStats.SetAchievement(achievementId);
				SteamUserStats.StoreStats(); // store to steam
			}
			else {
				// Achievement has been unlocked before, so if its in savegame remove it
				if (SaveGame.HasAchievementData(achievementId)) {
					SaveGame.RemoveAchievementData(achievementId);
					SaveGame.SaveAchievementData();
				}
			}
		}
		else {
			Debug.Log(string.Format("Achievement with id {0} stored for later unlock", achievementId));
			SaveGame.AddAchievementToUnlock(achievementId);
			SaveGame.SaveAchievementData();
		}
	}


	private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		if (!initialized)
			return;

		// Ignore values from other applications
		if ((ulong)m_GameID != pCallback.m_nGameID)
			return;

		if (pCallback.m_eResult == EResult.k_EResultOK) {
			userStatsReceived = true;
			// remove achievements from savedata and unlock them on steam
			UnlockSavedAchievements();
		}
		else {
			Debug.Log("RequestStats() failed; " + pCallback.m_eResult);
		}
	}

	private void UnlockSavedAchievements() {
		SaveGame.AchievementData[] achievementsToUnlock = SaveGame.GetAchievementsToUnlock();

		if (achievementsToUnlock.Length == 0)
			return;

		for (int i = 0; i < achievementsToUnlock.Length; i++) {
			SetAchievementUnlocked(achievementsToUnlock[i].achievementId);
		}
	}

	// Delete achievement from savegame (meaning it has been unlocked on steam)
	private void OnAchievementStored(UserAchievementStored_t pCallback) {
		if ((ulong)m_GameID != pCallback.m_nGameID)
			return;

		if (SaveGame.HasAchievementData(pCallback.m_rgchAchievementName)) {
			SaveGame.RemoveAchievementData(pCallback.m_rgchAchievementName);
			SaveGame.SaveAchievementData();
		}
	}


	void OnDestroy() {
		if (instance != this)
			return;

		instance = null;

		if (!m_bInitialized)
			return;

		SteamAPI.Shutdown();
	}
}
