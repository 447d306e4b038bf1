namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// 状態機械の保存・復元に使うコンテキスト
    /// </summary>
    public interface IStateMachineContext
    {
    }
}
