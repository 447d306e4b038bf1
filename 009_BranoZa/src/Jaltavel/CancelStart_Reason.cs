namespace Jaltavel
{
    /// <summary>
    /// Reason a job was cancelled. Zero means the user cancelled it. All other values are
    /// cancellations caused by the device.
    /// </summary>
    public enum CancelStart_Reason : int
    {
        UserCancel = 0,
                                //	ユーザキャンセル以外のReason Type
        PinchLeverUp = 1,       //	挟圧閉を認識（あらかじめ、キャンセルを入力させる）
        MediaEnd = 2,           //	メディアアウトエラー
        DataError = 3,          //	データエリア外エラー（キャンセル）
        CrashAvoidance = 4,     //	CarriageSub受付不可（そり上がり）
        SubPowerOff = 5,        //	ドット落ち機/GSS機の電源OFFを認識（5sec. 以上）
        ConnectionError = 6,    //	送信データエラー（毎ライン ”00” で始まる。次ライン ”0(2)” も来ない）
    }
}
