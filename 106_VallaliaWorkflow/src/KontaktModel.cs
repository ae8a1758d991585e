using Vallalia.Common.OsTools.Text;
using Vallalia.Common.Ui.Interfaces;
using DrariRia;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Display row for one contact entry: icon glyph, type text and a link built from the number.
    /// </summary>
    internal sealed class KontaktModel : IKontakt
    {
        public KontaktModel(Kontakt kommunikationseintrag)
        {
            Info = StringExtensions.GetEnumDescription(kommunikationseintrag.Art);
            Line = kommunikationseintrag.Nummer;

            switch (kommunikationseintrag.Art)
            {
                case Kontaktarten.Telefon:
                    Icon = "\uF095";
                    // Separators are removed so the link holds only the digits and any other
                    // characters.
                    Url = "tel://" + kommunikationseintrag.Nummer.Replace(" ", "").Replace("\\", "").Replace("/", "").Replace(".", "").Replace("-", "");
                    break;

                case Kontaktarten.Mobil:
                    Icon = "\uF10B";
                    Url = "tel://" + kommunikationseintrag.Nummer.Replace(" ", "").Replace("\\", "").Replace("/", "").Replace(".", "").Replace("-", "");
                    break;

                case Kontaktarten.Fax:
                    Icon = "\uF1AC";
                    Url = "fax://" + kommunikationseintrag.Nummer.Replace(" ", "").Replace("\\", "").Replace("/", "").Replace(".", "").Replace("-", "");
                    break;

                case Kontaktarten.EMail:
                    Icon = "\uF003";
                    // The address is used unchanged. Unknown entries get no Url, so it stays null.
                    Url = "mailto:" + kommunikationseintrag.Nummer;
                    break;

                case Kontaktarten.HomePage:
                    Icon = "\uF0AC";
                    Url = "http://" + kommunikationseintrag.Nummer;
                    break;

                case Kontaktarten.Undefiniert:
                    Icon = "\uF0A1";
                    break;
            }

            Name = kommunikationseintrag.Bemerkung;
        }

        public string Icon { get; }
        public string Info { get; }
        public string Line { get; }
        public string Url { get; }
        public string Name { get; }
    }
}
