namespace ESI.Module {
    using System;
    
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum AccessTypeReadRestrictions {
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlEnumAttribute("PreOp")]
        PreOp,
        
        /// <remarks/>
        PreOP,
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlEnumAttribute("PreOP+SafeOP")]
        PreOP_SafeOP,
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlEnumAttribute("PreOP+OP")]
        PreOP_OP,
        
        /// <remarks/>
        SafeOP,
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlEnumAttribute("SafeOP+OP")]
        SafeOP_OP,
        
        /// <remarks/>
        OP,
    }
}
