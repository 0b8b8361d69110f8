namespace EthercatTool.EtherCAT.ESI {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class DeviceTypeEeprom: EepromType {
        
        private bool assignToPdiField;
        
        private bool assignToPdiFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool AssignToPdi {
            get {
                return this.assignToPdiField;
            }
            set {
                this.assignToPdiField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AssignToPdiSpecified {
            get {
                return this.assignToPdiFieldSpecified;
            }
            set {
                this.assignToPdiFieldSpecified = value;
            }
        }
    }
}
