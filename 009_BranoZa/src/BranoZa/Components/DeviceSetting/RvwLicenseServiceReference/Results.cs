using System.Runtime.Serialization;
using BranoZa.IdentityModel;

namespace BranoZa.Components.DeviceSetting.RvwLicenseServiceReference
{
    /// <summary>
    /// The licence service's answer to QueryLicense for one device.
    /// </summary>
    [DataContract(Name = "QueryLicenseResult", Namespace = "http://schemas.datacontract.org/2004/07/LicenseServiceServer.VersaWorks")]
    public partial class QueryLicenseResult
    {
        [DataMember]
        public Device Device { get; set; }

        [DataMember]
        public LicenseOperatorResultCode Code { get; set; }

        [DataMember]
        public License License { get; set; }
    }

    /// <summary>
    /// The licence service's answer to ActivateLicense and DeactivateLicense.
    /// </summary>
    [DataContract(Name = "ActivateLicenseResult", Namespace = "http://schemas.datacontract.org/2004/07/LicenseServiceServer.VersaWorks")]
    public partial class ActivateLicenseResult
    {
        [DataMember]
        public LicenseOperatorResultCode Code { get; set; }

        [DataMember]
        public License License { get; set; }
    }
}
