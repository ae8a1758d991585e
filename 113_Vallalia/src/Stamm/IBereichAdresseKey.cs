/*
 * A read-only key made of an area number and an address code.
 */
namespace Vallalia.Stamm
{
    public interface IBereichAdresseKey 
    {
        int BereichNr {get;}
        string Adresscode {get;}
    }   
}
