namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// 送信メールキューが変化した際に呼び出されるイベントハンドラ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void SendMailQueueChangedEventHandler(object sender, SendMailQueueChangedEventArgs e);
}
