namespace CalUI.CalBugs
{
    [System.ServiceModel.ServiceContract(Namespace = "http://remote.calvendor.example/WebServices", ConfigurationName = "CalBugs.ErrorReportingSoap")]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface ErrorReportingSoap
    {
        [System.ServiceModel.OperationContract(Action = "http://remote.calvendor.example/WebServices/TakeErrorReport", ReplyAction = "*")]
        TakeErrorReportResponse TakeErrorReport(TakeErrorReportRequest request);
    }
}
