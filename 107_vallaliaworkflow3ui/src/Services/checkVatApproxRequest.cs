namespace vallalia.workflow3.ui.Services
{
    /// <summary>
    /// The request message of the VIES checkVatApprox operation (a VAT number checked with the trader's data).
    /// Its body members are not written: nothing in the tree calls the service (see checkVatPortType).
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    internal sealed class checkVatApproxRequest
    {
    }
}
