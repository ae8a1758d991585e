/*
 * Adds a column whose content is a fixed text, which its Description says is repeated. TextWerte
 * is routed through that text, so generic column code can read and write it without knowing the
 * column kind.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Tabellarisch
{
    [Serializable()]
    public class SpaltenDefinitionText : SpaltenDefinition, INotifyPropertyChanged
    {
        #region Fields

        private string text;

        #endregion Fields

        #region Constructors

        public SpaltenDefinitionText(TabellenDefinition tabelle, TabellenSpaltenTypen typ)
            : base(tabelle, typ)
        {
        }

        #endregion Constructors

        #region Properties

        [Category("Einstellungen")]
        [Description("Anzuzeigender zu wiederholender Text")]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (this.text != value)
                {
                    // Checks each forbidden character in NotAllowedChar order, and the first hit
                    // throws, leaving the old text in place and raising no event. For example,
                    // "a=#" reports '#' because '#' is checked before '='.
                    foreach (char c in SpaltenDefinition.NotAllowedChar())
                    {
                        if (value.Contains(c.ToString()))
                        {
                            throw new ArgumentException(string.Format("{0} ist ein nicht zulässiges Zeichen.{1}Nicht erlaubte Zeichen: {2}",
                                c, Environment.NewLine, new string(SpaltenDefinition.NotAllowedChar())));
                        }
                    }
                    this.text = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        public override string TextWerte
        {
            get { return this.Text; }
            // Goes through Text, so values set via TextWerte get the same character check and
            // change notification.
            set { this.Text = value; }
        }

        #endregion Properties
    }
}
