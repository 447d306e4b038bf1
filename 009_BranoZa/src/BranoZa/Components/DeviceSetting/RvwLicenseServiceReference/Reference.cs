#pragma warning disable 1591

namespace BranoZa.Components.DeviceSetting.RvwLicenseServiceReference {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Device", Namespace="http://schemas.datacontract.org/2004/07/LicenseServiceServer.VersaWorks")]
    [System.SerializableAttribute()]
    public partial class Device : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerialized()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MibModelNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SerialNumberField;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MibModelName {
            get {
                return this.MibModelNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MibModelNameField, value) != true)) {
                    this.MibModelNameField = value;
                    this.RaisePropertyChanged("MibModelName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SerialNumber {
            get {
                return this.SerialNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.SerialNumberField, value) != true)) {
                    this.SerialNumberField = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://LicenseServiceServer/VersaWorks", ConfigurationName="RvwLicenseServiceReference.IVersaWorksService")]
    public interface IVersaWorksService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://LicenseServiceServer/VersaWorks/IVersaWorksService/QueryLicense", ReplyAction="http://LicenseServiceServer/VersaWorks/IVersaWorksService/QueryLicenseResponse")]
        BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.QueryLicenseResult[] QueryLicense(BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.Device[] devices);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://LicenseServiceServer/VersaWorks/IVersaWorksService/ActivateLicense", ReplyAction="http://LicenseServiceServer/VersaWorks/IVersaWorksService/ActivateLicenseResponse")]
        BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.ActivateLicenseResult ActivateLicense(string brivaVoId, string password, byte[] identityBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://LicenseServiceServer/VersaWorks/IVersaWorksService/DeactivateLicense", ReplyAction="http://LicenseServiceServer/VersaWorks/IVersaWorksService/DeactivateLicenseResponse" +
            "")]
        BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.ActivateLicenseResult DeactivateLicense(string brivaVoId, string password, byte[] identityBytes);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IVersaWorksServiceChannel : BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.IVersaWorksService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class VersaWorksServiceClient : System.ServiceModel.ClientBase<BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.IVersaWorksService>, BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.IVersaWorksService {
        
        public VersaWorksServiceClient() {
        }
        
        public VersaWorksServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public VersaWorksServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public VersaWorksServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public VersaWorksServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.QueryLicenseResult[] QueryLicense(BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.Device[] devices) {
            return base.Channel.QueryLicense(devices);
        }
        
        public BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.ActivateLicenseResult ActivateLicense(string brivaVoId, string password, byte[] identityBytes) {
            return base.Channel.ActivateLicense(brivaVoId, password, identityBytes);
        }
        
        public BranoZa.Components.DeviceSetting.RvwLicenseServiceReference.ActivateLicenseResult DeactivateLicense(string brivaVoId, string password, byte[] identityBytes) {
            return base.Channel.DeactivateLicense(brivaVoId, password, identityBytes);
        }
    }
}
#pragma warning restore 1591
