namespace BranoZa.Components.Core
{
    /// <summary>
    /// Values run from 0 in declaration order. Inserting a member shifts every member after it.
    /// </summary>
    public enum BranoZaEdition
    {
        /// <summary>
        /// ユーザー用
        /// </summary>
        EndUser,

        /// <summary>
        /// フィールドサービス用
        /// </summary>
        FieldService,

        /// <summary>
        /// BranoZa センター用
        /// </summary>
        SupportCenter,

        // The editions that 009's device setting checks for.
        Calibration,
        Manager,
        VersaWorks,
    }
}
