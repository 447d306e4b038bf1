using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace BranoZa.Components.Common.BrivaVoIdAccountServiceReference
{
    // The data contracts and the client of the account service contract in AccountService.cs.

    [DataContract(Name = "LoginParameter", Namespace = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public class LoginParameter
    {
        /// <summary>
        /// A DataMember without a Name is sent under the property's name, so renaming a property
        /// changes what the service receives.
        /// </summary>
        [DataMember]
        public string BrivaVoId { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }
    }

    /// <summary>
    /// The service's serializer matches on this Name and Namespace, so changing either breaks the
    /// match with the service.
    /// </summary>
    [DataContract(Name = "LoginResult", Namespace = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public class LoginResult
    {
        [DataMember]
        public LoginResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// This type has no data members, so it always goes out as an empty element of this contract.
    /// </summary>
    [DataContract(Name = "ProvisionalRegistrationParameter", Namespace = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public class ProvisionalRegistrationParameter
    {
    }

    [DataContract(Name = "CreateParameter", Namespace = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public class CreateParameter
    {
    }

    [DataContract(Name = "WebLoginHashResult", Namespace = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public class WebLoginHashResult
    {
    }

    [DataContract(Name = "RequestPasswordResetParameter", Namespace = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId")]
    public class RequestPasswordResetParameter
    {
    }

    /// <summary>
    /// Each method passes its arguments straight to the channel ClientBase opens for the binding
    /// and address it was given. The client keeps no state of its own.
    /// </summary>
    public class AccountServiceClient : ClientBase<AccountService>, AccountService
    {
        public AccountServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public bool ProvisionalRegistration(ProvisionalRegistrationParameter parameter) => Channel.ProvisionalRegistration(parameter);

        public bool Create(CreateParameter parameter) => Channel.Create(parameter);

        public LoginResult Login(LoginParameter parameter) => Channel.Login(parameter);

        public string Authenticate(string applicationName, string brivaVoId, string password) => Channel.Authenticate(applicationName, brivaVoId, password);

        public string AuthenticateHash(string applicationName, string brivaVoId, string passwordHash) => Channel.AuthenticateHash(applicationName, brivaVoId, passwordHash);

        public string WebLogin(string brivaVoId, string password) => Channel.WebLogin(brivaVoId, password);

        public WebLoginHashResult WebLoginHash(string brivaVoId, string password) => Channel.WebLoginHash(brivaVoId, password);

        public AccountServiceClientChangePasswordResultCode ChangePassword(string brivaVoId, string currentPassword, string newPassword, bool viaWeb) => Channel.ChangePassword(brivaVoId, currentPassword, newPassword, viaWeb);

        public RequestPasswordResetResultCode RequestPasswordResetViaWebService(RequestPasswordResetParameter parameter) => Channel.RequestPasswordResetViaWebService(parameter);

        public bool Delete(string brivaVoId, string password) => Channel.Delete(brivaVoId, password);
    }
}
