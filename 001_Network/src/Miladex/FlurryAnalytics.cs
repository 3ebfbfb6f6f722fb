using DataBase;


namespace Miladex
{
    /// <summary>
    /// Flurry recording status enum.
    /// </summary>	
    public enum FlurryEventRecourdStatus
    {

        /// <summary>
        /// The unavailable.
        /// </summary>
        None = 0,
        /// <summary>
        /// The flurry event failed.
        /// </summary>
        FlurryEventFailed = -1,

        /// <summary>
        /// The flurry event log count exceeded.
        /// </summary>
        FlurryEventLogCountExceeded = 1,

        /// <summary>
        /// The flurry event logging delayed.
        /// </summary>
        FlurryEventLoggingDelayed = 2,

        /// <summary>
        /// The flurry event parameters count exceeded.
        /// </summary>
        FlurryEventParamsCountExceeded = 3,

        /// <summary>
        /// The flurry event recorded.
        /// </summary>
        FlurryEventRecorded = 4,

        /// <summary>
        /// The flurry event unique count exceeded.
        /// </summary>
        FlurryEventUniqueCountExceeded = 5,
    }

    /// <summary>
    /// User gender.
    /// </summary>
    public enum UserGender
    {
        /// <summary>
        /// MALE is 0, so an unset gender reads as MALE.
        /// </summary>
        MALE = 0,
        FEMALE = 1,
    }

}
