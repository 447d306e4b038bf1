namespace BranoZa.Components.Core
{
    public static class MessageNotificationHelper
    {
        /// <summary>
        /// サーバの設定（サポートしない通知するかどうか）を
        /// ローカルのレジストリに記録するための
        /// 値に変換します。
        /// 
        /// =================
        /// !!! CAUTION !!!
        /// =================
        /// レジストリにはブーリアン値で書き込んでしまうと
        /// パース時に、ユーザがレジストリを編集した場合に
        /// ブーリアン(true, false)以外の値がはいってしまう
        /// 可能性がある（例：２というような値に設定する）ため
        /// このクラスでコードを変換し、数値で書き込むように
        /// する仕様とした。
        /// そのためコードを追加する場合は、既存の数字の意味を
        /// 変えないようにすること。
        /// 
        /// レジストリの書き込みと読み出しは、ライブラリ内の
        /// "OnsCryptoComponent" クラスの "GetRegistryString" メソッドと
        /// "SetRegistryString" メソッドを参照すること。
        /// </summary>
        public static BranoZa.Components.Core.MessageNotification Convert(bool isDisabled)
        {
            // Only two codes are produced here; the values are persisted as numbers, so existing
            // meanings must stay fixed.
            if (isDisabled)
            {
                return BranoZa.Components.Core.MessageNotification.DoNotNotify;
            }
            else
            {
                return BranoZa.Components.Core.MessageNotification.NotifyAgain;
            }
        }
    }

}
