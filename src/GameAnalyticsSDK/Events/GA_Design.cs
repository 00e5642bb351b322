/*
 * Logs design events by name, with or without a value; both overloads funnel into CreateNewEvent,
 * which picks the wrapper call by whether a value was given.
 */
namespace GameAnalyticsSDK.Events
{
    public static class GA_Design
    {
        public static void NewEvent(string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName);
        }

        static void CreateNewEvent(string eventName, float? eventValue = null)
        {
            if (eventValue.HasValue)
            {
                Wrapper.GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
            }
            else
            {
                Wrapper.GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }
}
