namespace CustomDataProvider.AnalysisAccess {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdomdMember", Namespace="http://schemas.datacontract.org/2004/07/AnalysisAccess")]
    public partial class AdomdMember : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string CaptionField;
        
        private int ChildrenCardinalityField;
        
        private int LevelNumberField;
        
        private string LevelUniqueNameField;
        
        private string NameField;
        
        private string ParentUniqueNameField;
        
        private string UniqueNameField;
        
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
        public int ChildrenCardinality {
            get {
                return this.ChildrenCardinalityField;
            }
            set {
                if ((this.ChildrenCardinalityField.Equals(value) != true)) {
                    this.ChildrenCardinalityField = value;
                    this.RaisePropertyChanged("ChildrenCardinality");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LevelNumber {
            get {
                return this.LevelNumberField;
            }
            set {
                if ((this.LevelNumberField.Equals(value) != true)) {
                    this.LevelNumberField = value;
                    this.RaisePropertyChanged("LevelNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LevelUniqueName {
            get {
                return this.LevelUniqueNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LevelUniqueNameField, value) != true)) {
                    this.LevelUniqueNameField = value;
                    this.RaisePropertyChanged("LevelUniqueName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentUniqueName {
            get {
                return this.ParentUniqueNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentUniqueNameField, value) != true)) {
                    this.ParentUniqueNameField = value;
                    this.RaisePropertyChanged("ParentUniqueName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UniqueName {
            get {
                return this.UniqueNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UniqueNameField, value) != true)) {
                    this.UniqueNameField = value;
                    this.RaisePropertyChanged("UniqueName");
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
