namespace CustomDataProvider.AnalysisAccess {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="", ConfigurationName="AnalysisAccess.AdomdConnector")]
    public interface AdomdConnector {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadSchema", ReplyAction="urn:AdomdConnector/LoadSchemaResponse")]
        System.IAsyncResult BeginLoadSchema(string connectionString, System.AsyncCallback callback, object asyncState);
        
        string EndLoadSchema(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadCubes", ReplyAction="urn:AdomdConnector/LoadCubesResponse")]
        System.IAsyncResult BeginLoadCubes(string connectionString, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdCube> EndLoadCubes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadDimensions", ReplyAction="urn:AdomdConnector/LoadDimensionsResponse")]
        System.IAsyncResult BeginLoadDimensions(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdDimension> EndLoadDimensions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadMeasures", ReplyAction="urn:AdomdConnector/LoadMeasuresResponse")]
        System.IAsyncResult BeginLoadMeasures(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdMeasure> EndLoadMeasures(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadMeasureGroups", ReplyAction="urn:AdomdConnector/LoadMeasureGroupsResponse")]
        System.IAsyncResult BeginLoadMeasureGroups(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<string> EndLoadMeasureGroups(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadMeasureGroupDimensions", ReplyAction="urn:AdomdConnector/LoadMeasureGroupDimensionsResponse")]
        System.IAsyncResult BeginLoadMeasureGroupDimensions(string connectionString, string cubeName, string catalogName, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<string>> EndLoadMeasureGroupDimensions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadLevelMembers", ReplyAction="urn:AdomdConnector/LoadLevelMembersResponse")]
        System.IAsyncResult BeginLoadLevelMembers(string connectionString, string cubeName, string levelUniqueName, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdMember> EndLoadLevelMembers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/LoadFilterMemberMembers", ReplyAction="urn:AdomdConnector/LoadFilterMemberMembersResponse")]
        System.IAsyncResult BeginLoadFilterMemberMembers(string connectionString, string cubeName, string parentMemberUniqueName, int levelNumber, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdMember> EndLoadFilterMemberMembers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:AdomdConnector/ExecuteCommand", ReplyAction="urn:AdomdConnector/ExecuteCommandResponse")]
        System.IAsyncResult BeginExecuteCommand(string connectionString, string query, System.AsyncCallback callback, object asyncState);
        
        CustomDataProvider.AnalysisAccess.GridData EndExecuteCommand(System.IAsyncResult result);
    }
}
