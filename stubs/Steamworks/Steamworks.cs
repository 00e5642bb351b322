// Stand-in for the Steamworks plug-in (the Steam client API): only the types and members the game's
// scripts call. There is no Steam client here, so SteamAPI.Init, which stands for the client and its
// licence check, always refuses; the game then keeps achievements in its save for a later unlock.
namespace Steamworks
{
    public enum EResult { k_EResultOK = 1 }

    public struct AppId_t
    {
        public static readonly AppId_t Invalid = new AppId_t(0);
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
    }

    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, System.Text.StringBuilder pchDebugText);

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        // With no client running, no callback ever arrives.
        public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(); }
    }

    public static class SteamAPI
    {
        // The Steam client and its licence check: not present, so it always refuses.
        public static bool Init() { return false; }
        public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }

    public static class Packsize
    {
        public static bool Test() { return true; }
    }

    public static class DllCheck
    {
        public static bool Test() { return true; }
    }

    public static class SteamClient
    {
        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() { return AppId_t.Invalid; }
    }

    // Without a client there are no stats: every call fails.
    public static class SteamUserStats
    {
        public static bool RequestCurrentStats() { return false; }
        public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = false; return false; }
        public static bool SetAchievement(string pchName) { return false; }
        public static bool StoreStats() { return false; }
    }
}
