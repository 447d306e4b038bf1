using System.Runtime.Serialization;
using System;

namespace BranoZa.Components.DeviceSetting.ExtraProcessServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExtraProcessResultCode", Namespace="http://schemas.datacontract.org/2004/07/FieldServiceServer.ReferenceDevice" +
        "")]
    public enum ExtraProcessResultCode : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stop = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Continue = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExtraProcessStatus", Namespace="http://schemas.datacontract.org/2004/07/FieldServiceServer.ReferenceDevice")]
    public enum ExtraProcessStatus : int
    {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InValidPC = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stop = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Once = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Repeat = 3,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://FieldServiceServer/ExtraProcess/", ConfigurationName="ExtraProcessServiceReference.IExtraProcessService")]
    public interface IExtraProcessService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://FieldServiceServer/ExtraProcess/IExtraProcessService/QueryExtraProcess", ReplyAction="http://FieldServiceServer/ExtraProcess/IExtraProcessService/QueryExtraProces" +
            "sResponse")]
        QueryExtraProcessResult[] QueryExtraProcess(string installationId, Device[] deviceList);

        [System.ServiceModel.OperationContractAttribute(Action="http://FieldServiceServer/ExtraProcess/IExtraProcessService/RequestUpload", ReplyAction="http://FieldServiceServer/ExtraProcess/IExtraProcessService/RequestUploadRes" +
            "ponse")]
        RequestUploadResult RequestUpload(string installationId, Device device);

        [System.ServiceModel.OperationContractAttribute(Action="http://FieldServiceServer/ExtraProcess/IExtraProcessService/UploadExtraHistory", ReplyAction="http://FieldServiceServer/ExtraProcess/IExtraProcessService/UploadExtraHisto" +
            "ryResponse")]
        ExtraProcessResultCode UploadExtraHistory(Device device, string historyContent);
    }
}
