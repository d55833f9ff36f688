namespace CustomDataProvider.AnalysisAccess {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdomdCube", Namespace="http://schemas.datacontract.org/2004/07/AnalysisAccess")]
    public partial class AdomdCube : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string CaptionField;
        
        private string CatalogNameField;
        
        private string CubeNameField;
        
        private string CubeTypeField;
        
        private string DescriptionField;
        
        private System.DateTime LastDataUpdateField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Caption {
            get {
                return this.CaptionField;
            }
            set {
                if ((object.ReferenceEquals(this.CaptionField, value) != true)) {
                    this.CaptionField = value;
                    this.RaisePropertyChanged("Caption");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CatalogName {
            get {
                return this.CatalogNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CatalogNameField, value) != true)) {
                    this.CatalogNameField = value;
                    this.RaisePropertyChanged("CatalogName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CubeName {
            get {
                return this.CubeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CubeNameField, value) != true)) {
                    this.CubeNameField = value;
                    this.RaisePropertyChanged("CubeName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CubeType {
            get {
                return this.CubeTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.CubeTypeField, value) != true)) {
                    this.CubeTypeField = value;
                    this.RaisePropertyChanged("CubeType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastDataUpdate {
            get {
                return this.LastDataUpdateField;
            }
            set {
                if ((this.LastDataUpdateField.Equals(value) != true)) {
                    this.LastDataUpdateField = value;
                    this.RaisePropertyChanged("LastDataUpdate");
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
}
