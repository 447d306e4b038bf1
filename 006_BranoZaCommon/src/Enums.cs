/*
 * Enumerations shared across the common library: area codes numbered in declaration order from DGJ
 * = 0 to ZOO = 24, and authentication results starting at Succeed = 0.
 */
namespace BranoZa.Common
{
    /// <summary>
    /// HotNews writes these by name and reads them by name or number, so renaming a member breaks
    /// stored XML, while inserting one shifts the numbers of every member after it.
    /// </summary>
    public enum AreaCode : int
    {
        DGJ = 0,
        DGA,
        RBZ,
        APS,
        ATI,
        AVS,
        BHI,
        DAS,
        GEN,
        RTW,
        SYN,
        SVO,
        ALF,
        ATL,
        BRL,
        DBX,
        DGB,
        DIB,
        DME,
        EMI,
        KEM,
        REE,
        DGN,
        TEL,
        ZOO,
    }

    public enum AuthenticationResult : int
    {
        Succeed = 0,
        UnknownError,
        CannotConnectServer,
        IDNotFoundOrIncorrentPassword,
        IDNotFound,
        IncorrentPassword,
        AllReadyLogined,
        InputError,
    }
}
