namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// デバイス稼動状態の状態遷移用列挙体
    /// </summary>
    public enum DeviceOperatingState
    {
        /// <summary> 状態不明 </summary>
        Unknown,
        /// <summary> アイドル </summary>
        Idle,
        /// <summary> ジョブ実行中 </summary>
        JobExecuting,
        /// <summary> 緊急停止中 </summary>
        EmargencyStop
    }
}
