namespace BranoZa.Components.Core
{
    /// <summary>
    /// Resource を localize します。
    /// </summary>
    public interface ILocalizable
    {
        /// <summary>
        /// OperationStatusMessage implements this by refilling its static strings.
        /// </summary>
        void Localize();
    }
}
