/*
 * Operation status whose progress message is set to the updating-latest-information text on
 * construction.
 */
using BranoZa.Components.Core.Status;

namespace BranoZa.Components.Core
{
    public class UpdateLatestInfoStatus : OperationStatus
    {
        public UpdateLatestInfoStatus()
            : base()
        {
            this.ProgressMessage = OperationStatusMessage.UpdatingLatestInformation;
        }
    }
}
