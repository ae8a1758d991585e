/*
 * Wraps a UStVA13BSachverhalt for display, passing its paragraph, text, their shortened forms and
 * NummerPg through as read-only properties that read the wrapped instance on each access.
 */
using System;

namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
    internal sealed class UStVASecond_Container13bItemModel
    {
        readonly UStVA13BSachverhalt _sachverhalt;

        internal UStVASecond_Container13bItemModel(UStVA13BSachverhalt sachverhalt)
        {
            _sachverhalt = sachverhalt ?? throw new ArgumentNullException("sachverhalt");
        }

        public string ShortedParagraph => _sachverhalt.ShortedParagraph;

        public string Paragraph => _sachverhalt.Paragraph;

        public string ShortedText => _sachverhalt.ShortedText;

        public string Text => _sachverhalt.Text;

        public short NummerPg => _sachverhalt.NummerPg;
    }
}
