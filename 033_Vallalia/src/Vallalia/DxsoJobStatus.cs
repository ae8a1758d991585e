/*
 * Plain, non-flags status of a dxso job, with seven exclusive values from 0 to 6. The Description
 * texts order them as still open (0), in progress (1), outcomes of processing (2 to 4) and
 * outcomes of a cancellation in Belege online (5 and 6).
 */
using System.ComponentModel;

namespace Vallalia
{

    /// <summary>
    /// Status des Dxso Jobs
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum DxsoJobStatus
    {
        /// <summary>
        /// DataTransfer is 0, the default of an unset field, so a new status reads as an open
        /// transfer.
        /// </summary>
        [Description("data transfer (dxso-job) is still open and has yet not been finalized")]
        DataTransfer = 0,
        
        [Description("processing of the data transfer (dxso-job) has been started and is still in progress")]
        Processing = 1,
        
        [Description("data transfer (dxso-job) has been processed successfully")]
        DataTransferSuccessfully = 2,
        
        /// <summary>
        /// 3 means nothing was processed, while 4 means part of it was; both need checking.
        /// </summary>
        [Description("data transfer (dxso-job) has not been processed – critical errors occurred that have to be checked")]
        DataTransferHasNotBeenProcessed = 3,

        [Description("data transfer (dxso-job) has been processed partially – errors occurred that have to be checked")]
        DataTransferHasBeenProcessedPartially = 4,

        /// <summary>
        /// Members 5 and 6 describe the result of a cancellation, not of processing.
        /// </summary>
        [Description("data transfer (dxso-job) has been successfully cancelled in Belege online")]
        DataTransferHasBeenSuccessfullyCanceld = 5,

        [Description("data transfer (dxso-job) has not been cancelled in Belege online because the requirements were not fulfilled")]
        DataTransferHasNotBeenCancelled = 6
    }
}
