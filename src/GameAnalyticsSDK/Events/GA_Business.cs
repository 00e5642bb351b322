/*
 * Passes a business event's currency, amount, item and cart fields straight to
 * GA_Wrapper.AddBusinessEvent.
 */
namespace GameAnalyticsSDK.Events
{
    public static class GA_Business
    {
        public static void NewEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Wrapper.GA_Wrapper.AddBusinessEvent(currency, amount, itemType, itemId, cartType);
        }
    }
}
