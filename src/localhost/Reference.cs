namespace com.honeywell.guardian.LocationDataService.localhost {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Diagnostics;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="managementsvc", Namespace="http://localhost:9093/managementsvc.wsdl")]
    public partial class managementsvc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback StartSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback StopSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendMessageOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public managementsvc() {
            this.Url = global::com.honeywell.guardian.LocationDataService.Properties.Settings.Default.LocationDataParser_localhost_managementsvc;
            this.Credentials = new System.Net.NetworkCredential("system", "<password>");
            System.Net.ServicePointManager.ServerCertificateValidationCallback -= new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidate);
            System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidate);
        }
        
        private static bool RemoteCertificateValidate(
        object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, 
        System.Security.Cryptography.X509Certificates.X509Chain chain, 
        System.Net.Security.SslPolicyErrors error)
        {
            return error == System.Net.Security.SslPolicyErrors.None;
        }
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.Credentials = new System.Net.NetworkCredential("system", "<password>");
                    System.Net.ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidate);
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event StartSessionCompletedEventHandler StartSessionCompleted;
        
        public event StopSessionCompletedEventHandler StopSessionCompleted;
        
        public event SendMessageCompletedEventHandler SendMessageCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:managementsvc", ResponseNamespace="urn:managementsvc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ErrorCode")]
        public int StartSession([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string SessionID) {
            object[] results = this.Invoke("StartSession", new object[0]);
            SessionID = ((string)(results[1]));
            return ((int)(results[0]));
        }
        
        public void StartSessionAsync() {
            this.StartSessionAsync(null);
        }
        
        public void StartSessionAsync(object userState) {
            if ((this.StartSessionOperationCompleted == null)) {
                this.StartSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStartSessionOperationCompleted);
            }
            this.InvokeAsync("StartSession", new object[0], this.StartSessionOperationCompleted, userState);
        }
        
        private void OnStartSessionOperationCompleted(object arg) {
            if ((this.StartSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StartSessionCompleted(this, new StartSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:managementsvc", ResponseNamespace="urn:managementsvc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void StopSession([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string SessionID, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out System.Nullable<int> ErrorCode, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] [System.Xml.Serialization.XmlIgnoreAttribute()] out bool ErrorCodeSpecified) {
            object[] results = this.Invoke("StopSession", new object[] {
                        SessionID});
            ErrorCode = ((System.Nullable<int>)(results[0]));
            ErrorCodeSpecified = ((bool)(results[1]));
        }
        
        public void StopSessionAsync(string SessionID) {
            this.StopSessionAsync(SessionID, null);
        }
        
        public void StopSessionAsync(string SessionID, object userState) {
            if ((this.StopSessionOperationCompleted == null)) {
                this.StopSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnStopSessionOperationCompleted);
            }
            this.InvokeAsync("StopSession", new object[] {
                        SessionID}, this.StopSessionOperationCompleted, userState);
        }
        
        private void OnStopSessionOperationCompleted(object arg) {
            if ((this.StopSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.StopSessionCompleted(this, new StopSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:managementsvc", ResponseNamespace="urn:managementsvc", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ErrorCode")]
        public int SendMessage([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string SessionID, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string MessageClass, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] string MessageInput, int Response, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out string MessageOutput) {
            object[] results = this.Invoke("SendMessage", new object[] {
                        SessionID,
                        MessageClass,
                        MessageInput,
                        Response});
            MessageOutput = ((string)(results[1]));
            return ((int)(results[0]));
        }
        
        public void SendMessageAsync(string SessionID, string MessageClass, string MessageInput, int Response) {
            this.SendMessageAsync(SessionID, MessageClass, MessageInput, Response, null);
        }
        
        public void SendMessageAsync(string SessionID, string MessageClass, string MessageInput, int Response, object userState) {
            if ((this.SendMessageOperationCompleted == null)) {
                this.SendMessageOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendMessageOperationCompleted);
            }
            this.InvokeAsync("SendMessage", new object[] {
                        SessionID,
                        MessageClass,
                        MessageInput,
                        Response}, this.SendMessageOperationCompleted, userState);
        }
        
        private void OnSendMessageOperationCompleted(object arg) {
            if ((this.SendMessageCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendMessageCompleted(this, new SendMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void StartSessionCompletedEventHandler(object sender, StartSessionCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StartSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal StartSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
        
        public string SessionID {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[1]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void StopSessionCompletedEventHandler(object sender, StopSessionCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class StopSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal StopSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Nullable<int> ErrorCode {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Nullable<int>)(this.results[0]));
            }
        }
        
        public bool ErrorCodeSpecified {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }
}
