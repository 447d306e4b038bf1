using System.Runtime.Serialization;

namespace BranoZa.Components.DeviceSetting.ExtraProcessServiceReference
{
    /// <summary>
    /// A device as the extra-process service names it.
    /// </summary>
    [DataContract(Name = "Device", Namespace = "http://schemas.datacontract.org/2004/07/FieldServiceServer.ReferenceDevice")]
    public partial class Device
    {
        [DataMember]
        public string MibModelName { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }
    }

    /// <summary>
    /// The extra process the service asks of one device.
    /// </summary>
    [DataContract(Name = "QueryExtraProcessResult", Namespace = "http://schemas.datacontract.org/2004/07/FieldServiceServer.ReferenceDevice")]
    public partial class QueryExtraProcessResult
    {
        [DataMember]
        public Device Device { get; set; }

        [DataMember]
        public ExtraProcessStatus Status { get; set; }
    }

    /// <summary>
    /// The service's answer to RequestUpload.
    /// </summary>
    [DataContract(Name = "RequestUploadResult", Namespace = "http://schemas.datacontract.org/2004/07/FieldServiceServer.ReferenceDevice")]
    public partial class RequestUploadResult
    {
        [DataMember]
        public ExtraProcessResultCode Code { get; set; }
    }
}
