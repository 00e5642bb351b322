// Stand-in for the GameAnalytics plug-in (GameAnalyticsSDK): the facade members the game calls,
// forwarding to the game's own GA_Progression/GA_Design, the enums, and the wrapper that would send
// events to the service; here it writes each event as one log line (no service).
using System.Globalization;
using UnityEngine;
using GameAnalyticsSDK.Events;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start = 1, Complete = 2 }

    public enum GAResourceFlowType { }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            GA_Progression.NewEvent(progressionStatus, progression01, progression02);
        }

        public static void NewDesignEvent(string eventName)
        {
            GA_Design.NewEvent(eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            GA_Design.NewEvent(eventName, eventValue);
        }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        static string F(float v) { return v.ToString(CultureInfo.InvariantCulture); }

        // Event ids are the parts joined with ':', unused (null or empty) parts left out.
        static string Id(params string[] parts)
        {
            return string.Join(":", System.Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
        }

        static void Send(string category, string text) { Debug.Log("[GameAnalytics] " + category + " " + text); }

        public static void AddBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Send("business", Id(itemType, itemId) + " amount=" + amount + " currency=" + currency + " cart=" + cartType);
        }

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Send("resource", Id(flowType.ToString(), currency, itemType, itemId) + " amount=" + F(amount));
        }

        public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Send("progression", Id(progressionStatus.ToString(), progression01, progression02, progression03));
        }

        public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Send("progression", Id(progressionStatus.ToString(), progression01, progression02, progression03) + " score=" + score);
        }

        public static void AddDesignEvent(string eventID)
        {
            Send("design", eventID);
        }

        public static void AddDesignEvent(string eventID, float eventValue)
        {
            Send("design", eventID + " value=" + F(eventValue));
        }
    }
}
