namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// 状態遷移が発生した際に呼び出されるイベントハンドラ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void TransitionOccurredEventHandler(object sender, TransitionOccurredEventArgs e);
}
