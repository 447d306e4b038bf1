namespace BranoZa.Components.Core.Status
{
    /// <summary>
    /// The progress of an operation that a content panel reports to the status panel. Idle, Busy
    /// and BusyServerToPC each return a new instance, so a caller may set progress on its own.
    /// </summary>
    public class OperationStatus : ContentStatus
    {
        public OperationStatus()
        {
        }

        public OperationStatus(bool isBusy, DataTransferringState state)
        {
            this.IsBusy = isBusy;
            this.State = state;
        }

        public static OperationStatus Idle => new OperationStatus(false, DataTransferringState.Idle);

        public static OperationStatus Busy => new OperationStatus(true, DataTransferringState.Idle);

        public static OperationStatus BusyServerToPC => new OperationStatus(true, DataTransferringState.ServerToPC);

        public bool IsBusy { get; set; }

        public DataTransferringState State { get; set; }

        public string ProgressMessage { get; set; }

        /// <summary>
        /// 0 to 100; a negative value shows no percentage.
        /// </summary>
        public int ProgressPercentage { get; set; } = -1;

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
