/*
 * Two enums of delete actions, one for the referred object and one for its referrers.
 */
namespace Vallalia.ComponentModel {
    public enum DeleteReferredAction {
        NoAction = 0,
        Cascade = 1,
        /// <summary>
        /// No member uses the value 2, so CascadeOrphaned sits at 3.
        /// </summary>
        CascadeOrphaned = 3,
    }

    public enum DeleteReferrerAction {
        NoAction = 0,
        SetNull = 1,
        Cascade = 2,
    }
}
