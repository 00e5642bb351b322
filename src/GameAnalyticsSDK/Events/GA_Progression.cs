/*
 * Builds progression events from one to three progression strings and an optional score; every
 * NewEvent overload forwards to CreateEvent, filling unused levels with null, and CreateEvent
 * picks the score or no-score wrapper call.
 */
using GameAnalyticsSDK;

namespace GameAnalyticsSDK.Events
{
    public static class GA_Progression
    {
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            CreateEvent(progressionStatus, progression01);
        }

        /// <summary>
        /// Example: NewEvent(status, "a", "b") arrives with progression03 and score both null, so
        /// the no-score call is made.
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            CreateEvent(progressionStatus, progression01, progression02);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03);
        }

        /// <summary>
        /// Score overloads pass null for the levels they lack, so a score can attach to a one- or
        /// two-level progression.
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }

        /// <summary>
        /// The nullable score lets one method serve both families: null selects
        /// AddProgressionEvent, while any value, including 0, selects AddProgressionEventWithScore.
        /// </summary>
        static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02 = null, string progression03 = null, int? score = null)
        {
            if (score.HasValue)
            {
                Wrapper.GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
            }
            else
            {
                Wrapper.GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
    }
}
