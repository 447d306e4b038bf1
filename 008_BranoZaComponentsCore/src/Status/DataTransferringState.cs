using System;

namespace BranoZa.Components.Core.Status
{
    [Flags()]
    public enum DataTransferringState
    {
        Idle = 0x0000,

        RightDirection = 0x0001,
        ServerToPC = 0x0001,
        PCToDevice = 0x0001,

        LeftDirection = 0x0002,
        PCToServer = 0x0002,
        DeviceToPC = 0x0002,

        BothDirection = Both,
        Both = RightDirection | LeftDirection,

        UnprocessableRequest = 0x4000,

        Error = 0x8000
    }
}
