/*
 * Kinds of address an edit can target; Unknown is zero, the value of an uninitialized field.
 */
namespace DrariRia.UI.Models
{
    public enum AnschriftEditType
    {
        Unknown = 0,
        
        Wohnanschrift = 1,
        Unternehmensanschrift = 2,
        
        Rechnungsanschrift = 3,
        Lieferanschrift = 4,
        
        Abholanschrift = 5,
        Zustellanschrift = 6,
        
        Urlaubsanschrift = 7,
        Postfachanschrift = 8,
    }    
}
