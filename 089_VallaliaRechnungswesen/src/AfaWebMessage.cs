/*
 * Holds a message text with its severity as a serializable immutable pair; Hinweis, Warnung and
 * Fehler are numbered 1 to 3. The text is stored unchecked.
 */
using Vallalia;
using System;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class AfaWebMessage
  {
    public enum AfaWebMessageTyp
    {
      Hinweis = 1,
      Warnung = 2,
      Fehler = 3,
    }

    private AfaWebMessageTyp messageTyp;
    private string text;

    public AfaWebMessage(string text, AfaWebMessageTyp typ)
    {
      this.messageTyp = typ;
      this.text = text;
    }

    public string Text
    {
      get { return text; }
    }

    public AfaWebMessageTyp MessageTyp
    {
      get { return messageTyp; }
    }
  }
}
