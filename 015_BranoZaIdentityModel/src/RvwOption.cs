namespace BranoZa.IdentityModel
{
    /// <summary>
    /// RVW オプション種類
    /// </summary>
    public enum RvwOption : byte
    {
        // なし
        None = 0,
        // クリップ分割・画付
        ClipDivision = 1,
        // VDP
        VDP = 2,
        // 面付
        StepRepeat = 3,
        // ネスティング
        Nesting = 4,
        // PRN入力ソフト
        Composing = 5,
        // スポットカラー画付
        SpotColorImport = 6,
        // サーバー機能
        ServerSupport = 7,
        // テクスチャライブラリ
        TextureLibrary = 8,
        // マテリアルライブラリ
        MetallicTextureLibrary = 9,
        // スプーラー仕上げ加工
        SpoolerExtension = 10
    }
}
