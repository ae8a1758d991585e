namespace Vallalia.Steuern.Formular
{
    public enum FirstPage
    {
        Euer,
        EuerGesellschafter
    }
}
