/*
 * Names constant key strings, grouped into nested classes by topic; the classes hold only
 * constants.
 */
namespace BranoZa.Common
{
    public class KeyDefinitions
    {
        /// <summary>
        /// Spelled "InstallationId" with a lower-case d, unlike the "InstallationID" names used
        /// elsewhere in this document.
        /// </summary>
        public const string InstallationId = "InstallationId";

        public class Installation
        {
            public const string GeographicID = "GeographicID";
        }

        public class WelsalioID
        {
            /// <summary>
            /// The ID key is the string "WelsalioID", not "ID".
            /// </summary>
            public const string ID                  = "WelsalioID";
            public const string Password            = "Password";
            public const string NewPassword         = "NewPassword";
            public const string MibModelName        = "MibModelName";
            public const string SerialNumber        = "SerialNumber";
            public const string OperationType       = "OperationType";
            /// <summary>
            /// The values put the verb first, "RequestPasswordReset" and "ExecutePasswordReset",
            /// unlike the member names.
            /// </summary>
            public const string PasswordReset_Request = "RequestPasswordReset";
            public const string PasswordReset_Execute = "ExecutePasswordReset";
        }

        public class Device
        {
            public const string DeviceIDList   = "DeviceIDList";
            public const string MibName        = "MibName";
            public const string Serial         = "Serial";
            public const string RemoteManagementInfo = "RemoteManagementInfo";
            public const string ResponseType = "ResponseType";
        }

        public class CustomerSearch
        {
            /// <summary>
            /// This key is the short string "ID", not the top-level InstallationId value.
            /// </summary>
            public const string InstallationID = "ID";
        }

        public class News
        {
            public const string StartDate = "StartDate";
            /// <summary>
            /// "Language" also appears in FirmwareInfo, and "Model" in both FirmwareInfo and
            /// DeviceReportUpload, so only the class, not the value, tells them apart.
            /// </summary>
            public const string Language  = "Language";
        }

        public class FirmwareInfo
        {
            public const string Model = "Model";
            public const string Language = "Language";
        }

        public class DeviceReportUpload
        {
            public const string Model = "Model";
            public const string Serial = "Serial";
            public const string Report = "Report";
        }

        public class ProductInfo
        {
            /// <summary>
            /// The only char constant here; every other member is a string.
            /// </summary>
            public const char Separator = ',';
            public const string ModelList = "ModelList";
        }
    }
}
