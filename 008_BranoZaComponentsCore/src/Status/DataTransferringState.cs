using System;

namespace BranoZa.Components.Core.Status
{
    /// <summary>
    /// Several names share a value. ServerToPC and PCToDevice are both 1, so the value alone cannot
    /// tell which transfer is running.
    /// </summary>
    [Flags()]
    public enum DataTransferringState
    {
        Idle = 0x0000,
        None = Idle,
        // The link shown when an operation has ended: the stopped picture, as idle.
        Complete = Idle,

        RightDirection = 0x0001,
        ServerToPC = 0x0001,
        PCToDevice = 0x0001,
        Receive = ServerToPC,

        LeftDirection = 0x0002,
        PCToServer = 0x0002,
        DeviceToPC = 0x0002,
        Send = PCToServer,

        /// <summary>
        /// Forward references are allowed between enum members, so the order of these two lines
        /// does not matter.
        /// </summary>
        BothDirection = Both,
        Both = RightDirection | LeftDirection,

        UnprocessableRequest = 0x4000,

        /// <summary>
        /// Error and UnprocessableRequest are separate bits and can be combined with a direction.
        /// </summary>
        Error = 0x8000,

        // The names the connecting animation switches on.
        NONE = Idle,
        UP = RightDirection,
        DOWN = LeftDirection,
        BOTH = Both,
        ERROR = Error
    }
}
