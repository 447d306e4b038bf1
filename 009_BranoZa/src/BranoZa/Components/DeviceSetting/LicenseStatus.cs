namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// ライセンス認証の状態を表す列挙体です。
    /// </summary>
    enum LicenseStatus
    {
        // ネットワーク接続エラーが発生した状態
        NetworkError = int.MinValue,

        // ライセンス不要な機種に対しての認証取得を行った状態
        NotGiven = -1,

        // 認証状態不明な状態
        Unknown = -2,

        // このパソコンで認証してファイルが消失した状態
        ActiveOnThisPcButFileNotFound = -3,

        // このパソコンで認証してファイルが壊れた状態
        ActiveOnThisPcButFileBroken = -4,

        // 認証なしの状態
        Inactive = 0,

        // このパソコンで認証して、ファイルが存在する状態
        ActiveOnThisPC = 1,

        // 他のパソコンで認証して、ファイルが存在する状態
        ActiveOnOtherPC = 2,
    }
}
