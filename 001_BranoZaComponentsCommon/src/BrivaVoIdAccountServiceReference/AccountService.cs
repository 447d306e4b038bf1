namespace BranoZa.Components.Common.BrivaVoIdAccountServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoginResultCode", Namespace="http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public enum LoginResultCode : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IdNotFoundOrIncorrentPassword = 100,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ApplicationUpdateRequired = 200,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccountServiceClient.ChangePasswordResultCode", Namespace="http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public enum AccountServiceClientChangePasswordResultCode : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IdNotFound = 100,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IncorrectPassword = 101,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidEmail = 102,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidPassword = 103,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RequestPasswordResetResultCode", Namespace="http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public enum RequestPasswordResetResultCode : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidParameter = 100,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IdNotFound = 200,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeviceNotRegistered = 201,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeviceNotAdministrated = 202,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IdNotAdministrator = 203,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SendMailFailed = 210,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://BranoZaServer/BrivaVoId", ConfigurationName="BrivaVoIdAccountServiceReference.AccountService")]
    public interface AccountService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/ProvisionalRegistration", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/ProvisionalRegistrationResponse" +
            "")]
        bool ProvisionalRegistration(ProvisionalRegistrationParameter parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/Create", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/CreateResponse")]
        bool Create(CreateParameter parameter);

        [System.ServiceModel.OperationContractAttribute(Action = "http://BranoZaServer/BrivaVoId/AccountService/Login", ReplyAction = "http://BranoZaServer/BrivaVoId/AccountService/LoginResponse")]
        LoginResult Login(LoginParameter parameter);

        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/Authenticate", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/AuthenticateResponse" +
            "")]
        string Authenticate(string applicationName, string brivaVoId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/AuthenticateHash", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/AuthenticateHashResponse" +
            "")]
        string AuthenticateHash(string applicationName, string brivaVoId, string passwordHash);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/WebLogin", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/WebLoginResponse")]
        string WebLogin(string brivaVoId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/WebLoginHash", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/WebLoginHashResponse")]
        WebLoginHashResult WebLoginHash(string brivaVoId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/ChangePassword", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/ChangePasswordResponse" +
            "")]
        AccountServiceClientChangePasswordResultCode ChangePassword(string brivaVoId, string currentPassword, string newPassword, bool viaWeb);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://BranoZaServer/BrivaVoId/AccountService/RequestPasswordResetViaWebServic" +
            "e", ReplyAction="http://BranoZaServer/BrivaVoId/AccountService/RequestPasswordResetViaWebServic" +
            "eResponse")]
        RequestPasswordResetResultCode RequestPasswordResetViaWebService(RequestPasswordResetParameter parameter);

        [System.ServiceModel.OperationContractAttribute(Action = "http://BranoZaServer/BrivaVoId/AccountService/Delete", ReplyAction = "http://BranoZaServer/BrivaVoId/AccountService/DeleteResponse")]
        bool Delete(string brivaVoId, string password);
    }
}
