namespace vallalia.workflow3.ui.Services
{
    using System;
    using System.ServiceModel;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat", ConfigurationName = "Services.checkVatPortType")]
    internal interface checkVatPortType
    {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "", ReplyAction = "*")]
        checkVatResponse checkVat(checkVatRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action = "", ReplyAction = "*")]
        checkVatApproxResponse checkVatApprox(checkVatApproxRequest request);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "matchCode", Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types")]
    internal enum matchCode
    {
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute(Value = "1")]
        _1,

        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute(Value = "2")]
        _2,

        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute(Value = "3")]
        _3,
    }
}
