namespace BranoZa.IdentityModel
{
    /// <summary>
    /// RVW パッケージ種類
    /// </summary>
    public enum RvwPackage : byte
    {
        // なし
        None = 0,
        // Basic
        Basic = 1,
        // Sign
        Sign = 2,
        // UV
        UV = 3,
        // Textile
        Textile = 4
    }
}
