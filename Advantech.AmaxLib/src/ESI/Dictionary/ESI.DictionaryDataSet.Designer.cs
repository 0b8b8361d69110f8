namespace ESI.Dictionary {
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
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum AccessTypeWriteRestrictions {
        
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
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ObjectTypeFlagsCategory {
        
        /// <remarks/>
        m,
        
        /// <remarks/>
        o,
        
        /// <remarks/>
        c,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ObjectTypeFlagsPdoMapping {
        
        /// <remarks/>
        T,
        
        /// <remarks/>
        R,
        
        /// <remarks/>
        TR,
        
        /// <remarks/>
        RT,
        
        /// <remarks/>
        t,
        
        /// <remarks/>
        r,
        
        /// <remarks/>
        tr,
        
        /// <remarks/>
        rt,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ObjectTypeFlagsSafetyMapping {
        
        /// <remarks/>
        si,
        
        /// <remarks/>
        SI,
        
        /// <remarks/>
        so,
        
        /// <remarks/>
        SO,
        
        /// <remarks/>
        sio,
        
        /// <remarks/>
        SIO,
        
        /// <remarks/>
        sp,
        
        /// <remarks/>
        SP,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ObjectTypeFlagsSdoAccess {
        
        /// <remarks/>
        CompleteAccess,
        
        /// <remarks/>
        SubIndexAccess,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ObjectTypeFlagsTransition {
        
        /// <remarks/>
        IP,
        
        /// <remarks/>
        PS,
        
        /// <remarks/>
        SO,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SubItemTypeFlagsCategory {
        
        /// <remarks/>
        m,
        
        /// <remarks/>
        o,
        
        /// <remarks/>
        c,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SubItemTypeFlagsPdoMapping {
        
        /// <remarks/>
        T,
        
        /// <remarks/>
        R,
        
        /// <remarks/>
        TR,
        
        /// <remarks/>
        RT,
        
        /// <remarks/>
        t,
        
        /// <remarks/>
        r,
        
        /// <remarks/>
        tr,
        
        /// <remarks/>
        rt,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum SubItemTypeFlagsSafetyMapping {
        
        /// <remarks/>
        si,
        
        /// <remarks/>
        SI,
        
        /// <remarks/>
        so,
        
        /// <remarks/>
        SO,
        
        /// <remarks/>
        sio,
        
        /// <remarks/>
        SIO,
        
        /// <remarks/>
        sp,
        
        /// <remarks/>
        SP,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemsChoiceType {
        
        /// <remarks/>
        DefaultData,
        
        /// <remarks/>
        DefaultString,
        
        /// <remarks/>
        DefaultValue,
        
        /// <remarks/>
        MaxValue,
        
        /// <remarks/>
        MinValue,
    }
    
    [global::System.SerializableAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemsChoiceType1 {
        
        /// <remarks/>
        DefaultData,
        
        /// <remarks/>
        DefaultString,
        
        /// <remarks/>
        DefaultValue,
        
        /// <remarks/>
        MaxData,
        
        /// <remarks/>
        MaxValue,
        
        /// <remarks/>
        MinData,
        
        /// <remarks/>
        MinValue,
        
        /// <remarks/>
        SubItem,
    }
}
