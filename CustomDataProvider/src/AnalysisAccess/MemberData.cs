namespace CustomDataProvider.AnalysisAccess {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MemberData", Namespace="http://schemas.datacontract.org/2004/07/AnalysisAccess")]
    public partial class MemberData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string CaptionField;
        
        private int ChildCountField;
        
        private bool DrilledDownField;
        
        private int LevelDepthField;
        
        private string LevelNameField;
        
        private string NameField;
        
        private bool ParentSameAsPreviousField;
        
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
        public int ChildCount {
            get {
                return this.ChildCountField;
            }
            set {
                if ((this.ChildCountField.Equals(value) != true)) {
                    this.ChildCountField = value;
                    this.RaisePropertyChanged("ChildCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DrilledDown {
            get {
                return this.DrilledDownField;
            }
            set {
                if ((this.DrilledDownField.Equals(value) != true)) {
                    this.DrilledDownField = value;
                    this.RaisePropertyChanged("DrilledDown");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LevelDepth {
            get {
                return this.LevelDepthField;
            }
            set {
                if ((this.LevelDepthField.Equals(value) != true)) {
                    this.LevelDepthField = value;
                    this.RaisePropertyChanged("LevelDepth");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LevelName {
            get {
                return this.LevelNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LevelNameField, value) != true)) {
                    this.LevelNameField = value;
                    this.RaisePropertyChanged("LevelName");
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
        public bool ParentSameAsPrevious {
            get {
                return this.ParentSameAsPreviousField;
            }
            set {
                if ((this.ParentSameAsPreviousField.Equals(value) != true)) {
                    this.ParentSameAsPreviousField = value;
                    this.RaisePropertyChanged("ParentSameAsPrevious");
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
