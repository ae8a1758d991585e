namespace vallalia.workflow3.ui.Services
{
    /// <summary>
    /// The reply message of the VIES checkVatApprox operation.
    /// Its body members are not written: nothing in the tree calls the service (see checkVatPortType).
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(IsWrapped = false)]
    internal sealed class checkVatApproxResponse
    {
    }
}
