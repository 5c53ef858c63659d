namespace CalUI.CalBugs {
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://remote.pelmeza.com/WebServices", ConfigurationName="CalBugs.ErrorReportingSoap")]
    public interface ErrorReportingSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://remote.pelmeza.com/WebServices/TakeErrorReport", ReplyAction="*")]
        CalUI.CalBugs.TakeErrorReportResponse TakeErrorReport(CalUI.CalBugs.TakeErrorReportRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class TakeErrorReportRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="TakeErrorReport", Namespace="http://remote.pelmeza.com/WebServices", Order=0)]
        public CalUI.CalBugs.TakeErrorReportRequestBody Body;
        
        public TakeErrorReportRequest() {
        }
        
        public TakeErrorReportRequest(CalUI.CalBugs.TakeErrorReportRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://remote.pelmeza.com/WebServices")]
    public class TakeErrorReportRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string errorInfo;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string subject;
        
        public TakeErrorReportRequestBody() {
        }
        
        public TakeErrorReportRequestBody(string errorInfo, string subject) {
            this.errorInfo = errorInfo;
            this.subject = subject;
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class TakeErrorReportResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="TakeErrorReportResponse", Namespace="http://remote.pelmeza.com/WebServices", Order=0)]
        public CalUI.CalBugs.TakeErrorReportResponseBody Body;
        
        public TakeErrorReportResponse() {
        }
        
        public TakeErrorReportResponse(CalUI.CalBugs.TakeErrorReportResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TakeErrorReportResponseBody {
        
        public TakeErrorReportResponseBody() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ErrorReportingSoapClient : System.ServiceModel.ClientBase<CalUI.CalBugs.ErrorReportingSoap>, CalUI.CalBugs.ErrorReportingSoap {
        
        public ErrorReportingSoapClient() {
        }
        
        public ErrorReportingSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ErrorReportingSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ErrorReportingSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ErrorReportingSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CalUI.CalBugs.TakeErrorReportResponse CalUI.CalBugs.ErrorReportingSoap.TakeErrorReport(CalUI.CalBugs.TakeErrorReportRequest request) {
            return base.Channel.TakeErrorReport(request);
        }
        
        public void TakeErrorReport(string errorInfo, string subject) {
            CalUI.CalBugs.TakeErrorReportRequest inValue = new CalUI.CalBugs.TakeErrorReportRequest();
            inValue.Body = new CalUI.CalBugs.TakeErrorReportRequestBody();
            inValue.Body.errorInfo = errorInfo;
            inValue.Body.subject = subject;
            CalUI.CalBugs.TakeErrorReportResponse retVal = ((CalUI.CalBugs.ErrorReportingSoap)(this)).TakeErrorReport(inValue);
        }
    }
}
