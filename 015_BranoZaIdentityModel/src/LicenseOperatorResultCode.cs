namespace BranoZa.IdentityModel
{
    /// <summary>
    /// ライセンス処理結果コード
    /// </summary>
    public enum LicenseOperatorResultCode
    {
        // 不明
        Unknown = 0,
        // 成功
        Success = 1,
        // 不正なパラメータ
        IncorrectParameter = 2,
        // 認証失敗
        AuthenticationFailed = 3,
        // ライセンスキーの使用が禁止されている
        NotPermitted = 4,
        // ライセンスキーは有効化されている
        AlreadyActivated = 5,
        // バイナリは有効化されていない
        NotInactive = 6,
        // ライセンスキーは無効化されている
        AlreadyDeactivated = 7,
        // バイナリは無効化されていない
        NotActive = 8,
        // サーバーエラー
        ServerError = 9
    }
}
