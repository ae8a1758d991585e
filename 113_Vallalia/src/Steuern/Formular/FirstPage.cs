namespace Vallalia.Steuern.Formular
{
    public enum FirstPage
    {
        Euer,
        EuerGesellschafter,
        // Read by Formulare.GetFirstFormular (the chain starts at the first-year form); guess: number not known.
        Erstes_Jahr
    }
}
