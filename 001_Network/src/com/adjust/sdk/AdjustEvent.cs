/*
 * Holds one event to be tracked: the token given at construction, an optional revenue that stays
 * null until setRevenue sets it together with its currency, and partner parameters kept in call
 * order as key/value pairs, so a repeated key is kept twice.
 */
using System.Collections.Generic;

namespace com.adjust.sdk
{
    /// <summary>
    /// One tracked event (stands in for the Adjust SDK's AdjustEvent).
    /// </summary>
    public class AdjustEvent
    {
        public string eventToken;
        public double? revenue;
        public string currency;
        public List<KeyValuePair<string, string>> partnerList = new List<KeyValuePair<string, string>>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            this.revenue = amount;
            this.currency = currency;
        }

        public void addPartnerParameter(string key, string value)
        {
            partnerList.Add(new KeyValuePair<string, string>(key, value));
        }
    }
}
