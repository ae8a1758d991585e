/*
 * Outcome of a geocoding request, converted through GeocodeStatusConverter; codes 1 to 7 form one
 * block and codes from 100 another, leaving room in each.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [TypeConverter(typeof(GeocodeStatusConverter))]
    public enum GeocodeStatus
    {
        /// <summary>
        /// Zero names no status.
        /// </summary>
        None = 0,

        // Result without any remarks
        Ok = 1,

        ZeroResults = 2,
        OverDailyLimit = 3,
        OverQueryLimit = 4,
        RequestDenied = 5,
        InvalidRequest = 6,
        UnknownError = 7,

        // Result with remarks
        MultipleResults = 100,

        PartialMatch = 101,
        NoLocation = 102
    }
}
