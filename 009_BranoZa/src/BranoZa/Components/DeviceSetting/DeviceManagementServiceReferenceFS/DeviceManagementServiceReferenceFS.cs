using System.Runtime.Serialization;
using System;

namespace BranoZa.Components.DeviceSetting.DeviceManagementServiceReferenceFS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute (Namespace="http://FieldServiceServer/DeviceManagement/", ConfigurationName="DeviceManagementServiceReferenceFS.IDeviceManagementService")]
    public interface IDeviceManagementService
    {
        [System.ServiceModel.OperationContractAttribute (Action="http://FieldServiceServer/DeviceManagement/IDeviceManagementService/UploadDHF", ReplyAction="http://FieldServiceServer/DeviceManagement/IDeviceManagementService/UploadDHFRe" +
            "sponse")]
        UploadResultCode UploadDHF(string servicemanId, string mibModelName, string serialNumber, string historyContent);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UploadResultCode", Namespace="http://schemas.datacontract.org/2004/07/FieldServiceServer.DeviceManagement")]
    public enum UploadResultCode : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidParameter = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidData = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GSNConversionFailed = 4,
    }
}
