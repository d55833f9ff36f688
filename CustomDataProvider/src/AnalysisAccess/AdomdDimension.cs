namespace CustomDataProvider.AnalysisAccess {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdomdDimension", Namespace="http://schemas.datacontract.org/2004/07/AnalysisAccess")]
    public partial class AdomdDimension : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string CaptionField;
        
        private string DescriptionField;
        
        private string DimensionTypeField;
        
        private System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdHierarchy> HierarchiesField;
        
        private string NameField;
        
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
        public string DimensionType {
            get {
                return this.DimensionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.DimensionTypeField, value) != true)) {
                    this.DimensionTypeField = value;
                    this.RaisePropertyChanged("DimensionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<CustomDataProvider.AnalysisAccess.AdomdHierarchy> Hierarchies {
            get {
                return this.HierarchiesField;
            }
            set {
                if ((object.ReferenceEquals(this.HierarchiesField, value) != true)) {
                    this.HierarchiesField = value;
                    this.RaisePropertyChanged("Hierarchies");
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
