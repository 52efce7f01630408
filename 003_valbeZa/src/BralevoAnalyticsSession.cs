/*
 * Supplies the GoogleAnalyticsTracker library with a session whose session id is the client id
 * given at construction. It also supplies a screenview parameter type with ten integer counters,
 * each tagged with a Beacon name from cm1 to cm10.
 */
using System;
using GoogleAnalyticsTracker.Core.Interface;

namespace valbeZa
{
    public class bralevoAnalyticsSession : IAnalyticsSession
    {
        private String ClientId { get; set; }


        public bralevoAnalyticsSession(String clientID)
        {
            this.ClientId = clientID;
        }

        /// <summary>
        /// Returns the stored client id unchanged, so each call on one instance yields the same
        /// session id.
        /// </summary>
        public String GenerateSessionId()
        {
            return ClientId;
        }

        public string GenerateCacheBuster()
        {
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// The Beacon attribute on each property, not the property name, sets the parameter key, so
    /// renaming a property keeps its cm slot while editing an attribute moves the value to another
    /// slot.
    /// </summary>
    public class bralevoScreenviewTracking : GoogleAnalyticsTracker.Core.TrackerParameters.ScreenviewTracking
    {
        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm1")]
        public int NumberofAccounts { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm2")]
        public int NumberOfEntries { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm3")]
        public int CustomObjects { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm4")]
        public int CustomRules { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm5")]
        public int CustomOrders { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm6")]
        public int CustomCategories { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm7")]
        public int CustomBudgets { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm8")]
        public int CustomTransfers { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm9")]
        public int CustomSplits { get; set; }

        [GoogleAnalyticsTracker.Core.TrackerParameters.Beacon("cm10")]
        public int CustomFavorites { get; set; }
    }

}
