namespace Vallalia.Interop.VCF150
{
    /// <summary>
    /// Object interface of the Formula One control's type library (VCF150) that IF1Book and its
    /// events pass; written from the members its callers use. There is no COM server here.
    /// </summary>
    public interface F1ODBCQuery
    {
    }
}
