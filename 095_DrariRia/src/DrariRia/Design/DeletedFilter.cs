using Vallalia;

namespace DrariRia.Design
{
    /// <summary>
    /// Der Filter der gelöschten Objekte für Listen beliebiger Objekte.
    /// </summary>
    internal class DeletedFilter : DeletedFilter<BaseObject>
    {
    }
}
