namespace CustomDataProvider.AnalysisAccess {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdomdMeasure", Namespace="http://schemas.datacontract.org/2004/07/AnalysisAccess")]
    public partial class AdomdMeasure : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string AggregatorField;
        
        private string CaptionField;
        
        private string DefaultFormatStringField;
        
        private string DescriptionField;
        
        private string MeasureGroupNameField;
        
        private string NameField;
        
        private string UniqueNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Aggregator {
            get {
                return this.AggregatorField;
            }
            set {
                if ((object.ReferenceEquals(this.AggregatorField, value) != true)) {
                    this.AggregatorField = value;
                    this.RaisePropertyChanged("Aggregator");
                }
            }
        }
        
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
        public string DefaultFormatString {
            get {
                return this.DefaultFormatStringField;
            }
            set {
                if ((object.ReferenceEquals(this.DefaultFormatStringField, value) != true)) {
                    this.DefaultFormatStringField = value;
                    this.RaisePropertyChanged("DefaultFormatString");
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
        public string MeasureGroupName {
            get {
                return this.MeasureGroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MeasureGroupNameField, value) != true)) {
                    this.MeasureGroupNameField = value;
                    this.RaisePropertyChanged("MeasureGroupName");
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
