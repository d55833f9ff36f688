namespace CustomDataProvider.AnalysisAccess {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AdomdConnectorClient : System.ServiceModel.ClientBase<AdomdConnector>, AdomdConnector {
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadSchemaDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadSchemaDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSchemaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadCubesDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadCubesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadCubesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadDimensionsDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadDimensionsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDimensionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadMeasuresDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadMeasuresDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMeasuresCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadMeasureGroupsDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadMeasureGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMeasureGroupsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadMeasureGroupDimensionsDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadMeasureGroupDimensionsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMeasureGroupDimensionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadLevelMembersDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadLevelMembersDelegate;
        
        private System.Threading.SendOrPostCallback onLoadLevelMembersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginLoadFilterMemberMembersDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndLoadFilterMemberMembersDelegate;
        
        private System.Threading.SendOrPostCallback onLoadFilterMemberMembersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginExecuteCommandDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndExecuteCommandDelegate;
        
        private System.Threading.SendOrPostCallback onExecuteCommandCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public AdomdConnectorClient() {
        }
        
        public AdomdConnectorClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AdomdConnectorClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdomdConnectorClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AdomdConnectorClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCo" +
                            "okieContainerBindingElement.");
                }
            }
        }

        public event System.EventHandler<LoadSchemaCompletedEventArgs> LoadSchemaCompleted;

        public event System.EventHandler<LoadCubesCompletedEventArgs> LoadCubesCompleted;

        public event System.EventHandler<LoadDimensionsCompletedEventArgs> LoadDimensionsCompleted;

        public event System.EventHandler<LoadMeasuresCompletedEventArgs> LoadMeasuresCompleted;

        public event System.EventHandler<LoadMeasureGroupsCompletedEventArgs> LoadMeasureGroupsCompleted;

        public event System.EventHandler<LoadMeasureGroupDimensionsCompletedEventArgs> LoadMeasureGroupDimensionsCompleted;

        public event System.EventHandler<LoadLevelMembersCompletedEventArgs> LoadLevelMembersCompleted;

        public event System.EventHandler<LoadFilterMemberMembersCompletedEventArgs> LoadFilterMemberMembersCompleted;

        public event System.EventHandler<ExecuteCommandCompletedEventArgs> ExecuteCommandCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadSchema(string connectionString, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSchema(connectionString, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string AdomdConnector.EndLoadSchema(System.IAsyncResult result) {
            return base.Channel.EndLoadSchema(result);
        }
        
        private System.IAsyncResult OnBeginLoadSchema(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            return ((AdomdConnector)(this)).BeginLoadSchema(connectionString, callback, asyncState);
        }
        
        private object[] OnEndLoadSchema(System.IAsyncResult result) {
            string retVal = ((AdomdConnector)(this)).EndLoadSchema(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadSchemaCompleted(object state) {
            if ((this.LoadSchemaCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSchemaCompleted(this, new LoadSchemaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadSchemaAsync(string connectionString) {
            this.LoadSchemaAsync(connectionString, null);
        }
        
        public void LoadSchemaAsync(string connectionString, object userState) {
            if ((this.onBeginLoadSchemaDelegate == null)) {
                this.onBeginLoadSchemaDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadSchema);
            }
            if ((this.onEndLoadSchemaDelegate == null)) {
                this.onEndLoadSchemaDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadSchema);
            }
            if ((this.onLoadSchemaCompletedDelegate == null)) {
                this.onLoadSchemaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSchemaCompleted);
            }
            base.InvokeAsync(this.onBeginLoadSchemaDelegate, new object[] {
                        connectionString}, this.onEndLoadSchemaDelegate, this.onLoadSchemaCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadCubes(string connectionString, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadCubes(connectionString, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AdomdCube> AdomdConnector.EndLoadCubes(System.IAsyncResult result) {
            return base.Channel.EndLoadCubes(result);
        }
        
        private System.IAsyncResult OnBeginLoadCubes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            return ((AdomdConnector)(this)).BeginLoadCubes(connectionString, callback, asyncState);
        }
        
        private object[] OnEndLoadCubes(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AdomdCube> retVal = ((AdomdConnector)(this)).EndLoadCubes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadCubesCompleted(object state) {
            if ((this.LoadCubesCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadCubesCompleted(this, new LoadCubesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadCubesAsync(string connectionString) {
            this.LoadCubesAsync(connectionString, null);
        }
        
        public void LoadCubesAsync(string connectionString, object userState) {
            if ((this.onBeginLoadCubesDelegate == null)) {
                this.onBeginLoadCubesDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadCubes);
            }
            if ((this.onEndLoadCubesDelegate == null)) {
                this.onEndLoadCubesDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadCubes);
            }
            if ((this.onLoadCubesCompletedDelegate == null)) {
                this.onLoadCubesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCubesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadCubesDelegate, new object[] {
                        connectionString}, this.onEndLoadCubesDelegate, this.onLoadCubesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadDimensions(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDimensions(connectionString, cubeName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AdomdDimension> AdomdConnector.EndLoadDimensions(System.IAsyncResult result) {
            return base.Channel.EndLoadDimensions(result);
        }
        
        private System.IAsyncResult OnBeginLoadDimensions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string cubeName = ((string)(inValues[1]));
            return ((AdomdConnector)(this)).BeginLoadDimensions(connectionString, cubeName, callback, asyncState);
        }
        
        private object[] OnEndLoadDimensions(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AdomdDimension> retVal = ((AdomdConnector)(this)).EndLoadDimensions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDimensionsCompleted(object state) {
            if ((this.LoadDimensionsCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDimensionsCompleted(this, new LoadDimensionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadDimensionsAsync(string connectionString, string cubeName) {
            this.LoadDimensionsAsync(connectionString, cubeName, null);
        }
        
        public void LoadDimensionsAsync(string connectionString, string cubeName, object userState) {
            if ((this.onBeginLoadDimensionsDelegate == null)) {
                this.onBeginLoadDimensionsDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadDimensions);
            }
            if ((this.onEndLoadDimensionsDelegate == null)) {
                this.onEndLoadDimensionsDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadDimensions);
            }
            if ((this.onLoadDimensionsCompletedDelegate == null)) {
                this.onLoadDimensionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDimensionsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDimensionsDelegate, new object[] {
                        connectionString,
                        cubeName}, this.onEndLoadDimensionsDelegate, this.onLoadDimensionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadMeasures(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMeasures(connectionString, cubeName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AdomdMeasure> AdomdConnector.EndLoadMeasures(System.IAsyncResult result) {
            return base.Channel.EndLoadMeasures(result);
        }
        
        private System.IAsyncResult OnBeginLoadMeasures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string cubeName = ((string)(inValues[1]));
            return ((AdomdConnector)(this)).BeginLoadMeasures(connectionString, cubeName, callback, asyncState);
        }
        
        private object[] OnEndLoadMeasures(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AdomdMeasure> retVal = ((AdomdConnector)(this)).EndLoadMeasures(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadMeasuresCompleted(object state) {
            if ((this.LoadMeasuresCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMeasuresCompleted(this, new LoadMeasuresCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadMeasuresAsync(string connectionString, string cubeName) {
            this.LoadMeasuresAsync(connectionString, cubeName, null);
        }
        
        public void LoadMeasuresAsync(string connectionString, string cubeName, object userState) {
            if ((this.onBeginLoadMeasuresDelegate == null)) {
                this.onBeginLoadMeasuresDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadMeasures);
            }
            if ((this.onEndLoadMeasuresDelegate == null)) {
                this.onEndLoadMeasuresDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadMeasures);
            }
            if ((this.onLoadMeasuresCompletedDelegate == null)) {
                this.onLoadMeasuresCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMeasuresCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMeasuresDelegate, new object[] {
                        connectionString,
                        cubeName}, this.onEndLoadMeasuresDelegate, this.onLoadMeasuresCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadMeasureGroups(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMeasureGroups(connectionString, cubeName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<string> AdomdConnector.EndLoadMeasureGroups(System.IAsyncResult result) {
            return base.Channel.EndLoadMeasureGroups(result);
        }
        
        private System.IAsyncResult OnBeginLoadMeasureGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string cubeName = ((string)(inValues[1]));
            return ((AdomdConnector)(this)).BeginLoadMeasureGroups(connectionString, cubeName, callback, asyncState);
        }
        
        private object[] OnEndLoadMeasureGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<string> retVal = ((AdomdConnector)(this)).EndLoadMeasureGroups(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadMeasureGroupsCompleted(object state) {
            if ((this.LoadMeasureGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMeasureGroupsCompleted(this, new LoadMeasureGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadMeasureGroupsAsync(string connectionString, string cubeName) {
            this.LoadMeasureGroupsAsync(connectionString, cubeName, null);
        }
        
        public void LoadMeasureGroupsAsync(string connectionString, string cubeName, object userState) {
            if ((this.onBeginLoadMeasureGroupsDelegate == null)) {
                this.onBeginLoadMeasureGroupsDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadMeasureGroups);
            }
            if ((this.onEndLoadMeasureGroupsDelegate == null)) {
                this.onEndLoadMeasureGroupsDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadMeasureGroups);
            }
            if ((this.onLoadMeasureGroupsCompletedDelegate == null)) {
                this.onLoadMeasureGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMeasureGroupsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMeasureGroupsDelegate, new object[] {
                        connectionString,
                        cubeName}, this.onEndLoadMeasureGroupsDelegate, this.onLoadMeasureGroupsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadMeasureGroupDimensions(string connectionString, string cubeName, string catalogName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMeasureGroupDimensions(connectionString, cubeName, catalogName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<string>> AdomdConnector.EndLoadMeasureGroupDimensions(System.IAsyncResult result) {
            return base.Channel.EndLoadMeasureGroupDimensions(result);
        }
        
        private System.IAsyncResult OnBeginLoadMeasureGroupDimensions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string cubeName = ((string)(inValues[1]));
            string catalogName = ((string)(inValues[2]));
            return ((AdomdConnector)(this)).BeginLoadMeasureGroupDimensions(connectionString, cubeName, catalogName, callback, asyncState);
        }
        
        private object[] OnEndLoadMeasureGroupDimensions(System.IAsyncResult result) {
            System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<string>> retVal = ((AdomdConnector)(this)).EndLoadMeasureGroupDimensions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadMeasureGroupDimensionsCompleted(object state) {
            if ((this.LoadMeasureGroupDimensionsCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMeasureGroupDimensionsCompleted(this, new LoadMeasureGroupDimensionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadMeasureGroupDimensionsAsync(string connectionString, string cubeName, string catalogName) {
            this.LoadMeasureGroupDimensionsAsync(connectionString, cubeName, catalogName, null);
        }
        
        public void LoadMeasureGroupDimensionsAsync(string connectionString, string cubeName, string catalogName, object userState) {
            if ((this.onBeginLoadMeasureGroupDimensionsDelegate == null)) {
                this.onBeginLoadMeasureGroupDimensionsDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadMeasureGroupDimensions);
            }
            if ((this.onEndLoadMeasureGroupDimensionsDelegate == null)) {
                this.onEndLoadMeasureGroupDimensionsDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadMeasureGroupDimensions);
            }
            if ((this.onLoadMeasureGroupDimensionsCompletedDelegate == null)) {
                this.onLoadMeasureGroupDimensionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMeasureGroupDimensionsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMeasureGroupDimensionsDelegate, new object[] {
                        connectionString,
                        cubeName,
                        catalogName}, this.onEndLoadMeasureGroupDimensionsDelegate, this.onLoadMeasureGroupDimensionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadLevelMembers(string connectionString, string cubeName, string levelUniqueName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadLevelMembers(connectionString, cubeName, levelUniqueName, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AdomdMember> AdomdConnector.EndLoadLevelMembers(System.IAsyncResult result) {
            return base.Channel.EndLoadLevelMembers(result);
        }
        
        private System.IAsyncResult OnBeginLoadLevelMembers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string cubeName = ((string)(inValues[1]));
            string levelUniqueName = ((string)(inValues[2]));
            return ((AdomdConnector)(this)).BeginLoadLevelMembers(connectionString, cubeName, levelUniqueName, callback, asyncState);
        }
        
        private object[] OnEndLoadLevelMembers(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AdomdMember> retVal = ((AdomdConnector)(this)).EndLoadLevelMembers(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadLevelMembersCompleted(object state) {
            if ((this.LoadLevelMembersCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadLevelMembersCompleted(this, new LoadLevelMembersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadLevelMembersAsync(string connectionString, string cubeName, string levelUniqueName) {
            this.LoadLevelMembersAsync(connectionString, cubeName, levelUniqueName, null);
        }
        
        public void LoadLevelMembersAsync(string connectionString, string cubeName, string levelUniqueName, object userState) {
            if ((this.onBeginLoadLevelMembersDelegate == null)) {
                this.onBeginLoadLevelMembersDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadLevelMembers);
            }
            if ((this.onEndLoadLevelMembersDelegate == null)) {
                this.onEndLoadLevelMembersDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadLevelMembers);
            }
            if ((this.onLoadLevelMembersCompletedDelegate == null)) {
                this.onLoadLevelMembersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadLevelMembersCompleted);
            }
            base.InvokeAsync(this.onBeginLoadLevelMembersDelegate, new object[] {
                        connectionString,
                        cubeName,
                        levelUniqueName}, this.onEndLoadLevelMembersDelegate, this.onLoadLevelMembersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginLoadFilterMemberMembers(string connectionString, string cubeName, string parentMemberUniqueName, int levelNumber, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadFilterMemberMembers(connectionString, cubeName, parentMemberUniqueName, levelNumber, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AdomdMember> AdomdConnector.EndLoadFilterMemberMembers(System.IAsyncResult result) {
            return base.Channel.EndLoadFilterMemberMembers(result);
        }
        
        private System.IAsyncResult OnBeginLoadFilterMemberMembers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string cubeName = ((string)(inValues[1]));
            string parentMemberUniqueName = ((string)(inValues[2]));
            int levelNumber = ((int)(inValues[3]));
            return ((AdomdConnector)(this)).BeginLoadFilterMemberMembers(connectionString, cubeName, parentMemberUniqueName, levelNumber, callback, asyncState);
        }
        
        private object[] OnEndLoadFilterMemberMembers(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AdomdMember> retVal = ((AdomdConnector)(this)).EndLoadFilterMemberMembers(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadFilterMemberMembersCompleted(object state) {
            if ((this.LoadFilterMemberMembersCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadFilterMemberMembersCompleted(this, new LoadFilterMemberMembersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadFilterMemberMembersAsync(string connectionString, string cubeName, string parentMemberUniqueName, int levelNumber) {
            this.LoadFilterMemberMembersAsync(connectionString, cubeName, parentMemberUniqueName, levelNumber, null);
        }
        
        public void LoadFilterMemberMembersAsync(string connectionString, string cubeName, string parentMemberUniqueName, int levelNumber, object userState) {
            if ((this.onBeginLoadFilterMemberMembersDelegate == null)) {
                this.onBeginLoadFilterMemberMembersDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginLoadFilterMemberMembers);
            }
            if ((this.onEndLoadFilterMemberMembersDelegate == null)) {
                this.onEndLoadFilterMemberMembersDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndLoadFilterMemberMembers);
            }
            if ((this.onLoadFilterMemberMembersCompletedDelegate == null)) {
                this.onLoadFilterMemberMembersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadFilterMemberMembersCompleted);
            }
            base.InvokeAsync(this.onBeginLoadFilterMemberMembersDelegate, new object[] {
                        connectionString,
                        cubeName,
                        parentMemberUniqueName,
                        levelNumber}, this.onEndLoadFilterMemberMembersDelegate, this.onLoadFilterMemberMembersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AdomdConnector.BeginExecuteCommand(string connectionString, string query, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExecuteCommand(connectionString, query, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GridData AdomdConnector.EndExecuteCommand(System.IAsyncResult result) {
            return base.Channel.EndExecuteCommand(result);
        }
        
        private System.IAsyncResult OnBeginExecuteCommand(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string connectionString = ((string)(inValues[0]));
            string query = ((string)(inValues[1]));
            return ((AdomdConnector)(this)).BeginExecuteCommand(connectionString, query, callback, asyncState);
        }
        
        private object[] OnEndExecuteCommand(System.IAsyncResult result) {
            GridData retVal = ((AdomdConnector)(this)).EndExecuteCommand(result);
            return new object[] {
                    retVal};
        }
        
        private void OnExecuteCommandCompleted(object state) {
            if ((this.ExecuteCommandCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteCommandCompleted(this, new ExecuteCommandCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExecuteCommandAsync(string connectionString, string query) {
            this.ExecuteCommandAsync(connectionString, query, null);
        }
        
        public void ExecuteCommandAsync(string connectionString, string query, object userState) {
            if ((this.onBeginExecuteCommandDelegate == null)) {
                this.onBeginExecuteCommandDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginExecuteCommand);
            }
            if ((this.onEndExecuteCommandDelegate == null)) {
                this.onEndExecuteCommandDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndExecuteCommand);
            }
            if ((this.onExecuteCommandCompletedDelegate == null)) {
                this.onExecuteCommandCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteCommandCompleted);
            }
            base.InvokeAsync(this.onBeginExecuteCommandDelegate, new object[] {
                        connectionString,
                        query}, this.onEndExecuteCommandDelegate, this.onExecuteCommandCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdomdConnector>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<AdomdConnector>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override AdomdConnector CreateChannel() {
            return new AdomdConnectorClientChannel(this);
        }
        
        private class AdomdConnectorClientChannel : System.ServiceModel.ClientBase<AdomdConnector>.ChannelBase<AdomdConnector>, AdomdConnector {
            
            public AdomdConnectorClientChannel(System.ServiceModel.ClientBase<AdomdConnector> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginLoadSchema(string connectionString, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = connectionString;
                System.IAsyncResult _result = base.BeginInvoke("LoadSchema", _args, callback, asyncState);
                return _result;
            }
            
            public string EndLoadSchema(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("LoadSchema", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadCubes(string connectionString, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = connectionString;
                System.IAsyncResult _result = base.BeginInvoke("LoadCubes", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<AdomdCube> EndLoadCubes(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<AdomdCube> _result = ((System.Collections.ObjectModel.ObservableCollection<AdomdCube>)(base.EndInvoke("LoadCubes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadDimensions(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = connectionString;
                _args[1] = cubeName;
                System.IAsyncResult _result = base.BeginInvoke("LoadDimensions", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<AdomdDimension> EndLoadDimensions(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<AdomdDimension> _result = ((System.Collections.ObjectModel.ObservableCollection<AdomdDimension>)(base.EndInvoke("LoadDimensions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadMeasures(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = connectionString;
                _args[1] = cubeName;
                System.IAsyncResult _result = base.BeginInvoke("LoadMeasures", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<AdomdMeasure> EndLoadMeasures(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<AdomdMeasure> _result = ((System.Collections.ObjectModel.ObservableCollection<AdomdMeasure>)(base.EndInvoke("LoadMeasures", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadMeasureGroups(string connectionString, string cubeName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = connectionString;
                _args[1] = cubeName;
                System.IAsyncResult _result = base.BeginInvoke("LoadMeasureGroups", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<string> EndLoadMeasureGroups(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<string> _result = ((System.Collections.ObjectModel.ObservableCollection<string>)(base.EndInvoke("LoadMeasureGroups", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadMeasureGroupDimensions(string connectionString, string cubeName, string catalogName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = connectionString;
                _args[1] = cubeName;
                _args[2] = catalogName;
                System.IAsyncResult _result = base.BeginInvoke("LoadMeasureGroupDimensions", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<string>> EndLoadMeasureGroupDimensions(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<string>> _result = ((System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<string>>)(base.EndInvoke("LoadMeasureGroupDimensions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadLevelMembers(string connectionString, string cubeName, string levelUniqueName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = connectionString;
                _args[1] = cubeName;
                _args[2] = levelUniqueName;
                System.IAsyncResult _result = base.BeginInvoke("LoadLevelMembers", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<AdomdMember> EndLoadLevelMembers(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<AdomdMember> _result = ((System.Collections.ObjectModel.ObservableCollection<AdomdMember>)(base.EndInvoke("LoadLevelMembers", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadFilterMemberMembers(string connectionString, string cubeName, string parentMemberUniqueName, int levelNumber, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = connectionString;
                _args[1] = cubeName;
                _args[2] = parentMemberUniqueName;
                _args[3] = levelNumber;
                System.IAsyncResult _result = base.BeginInvoke("LoadFilterMemberMembers", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<AdomdMember> EndLoadFilterMemberMembers(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<AdomdMember> _result = ((System.Collections.ObjectModel.ObservableCollection<AdomdMember>)(base.EndInvoke("LoadFilterMemberMembers", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginExecuteCommand(string connectionString, string query, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = connectionString;
                _args[1] = query;
                System.IAsyncResult _result = base.BeginInvoke("ExecuteCommand", _args, callback, asyncState);
                return _result;
            }
            
            public GridData EndExecuteCommand(System.IAsyncResult result) {
                object[] _args = new object[0];
                GridData _result = ((GridData)(base.EndInvoke("ExecuteCommand", _args, result)));
                return _result;
            }
        }
    }
}
