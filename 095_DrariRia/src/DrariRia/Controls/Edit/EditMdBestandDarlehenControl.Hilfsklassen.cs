/*
 * Nested helpers for the loan edit control: a menu item that keeps a MdBestandArtSicherheit next
 * to its text, image and click handler and exposes it through ArtSicherheit, and a wrapper that
 * pairs each MdBestandDarlehenart value with the text from a DescriptiveEnumConverter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using C1.Win.C1FlexGrid;
using System.Drawing;

namespace DrariRia.Controls.Edit
{
    public partial class EditMdBestandDarlehenControl : UserControl
    {
        /// <summary>
        /// The explicit values 0 and 1 let the members be cast to and from int.
        /// </summary>
        private enum Kontoblatt {
            Konto = 0,
            Zins = 1
        }

        internal class SicherheitToolStripMenuItem : ToolStripMenuItem
        {
            private readonly MdBestandArtSicherheit art;

            /// <summary>
            /// The text, image and click handler go to the base item, and art is set once here and
            /// never changed.
            /// </summary>
            public SicherheitToolStripMenuItem(string text, MdBestandArtSicherheit art, Image image,EventHandler onClick) : base(text, image, onClick)
            {
                this.art = art;
            }

            public MdBestandArtSicherheit ArtSicherheit
            {
                get { return art; }
            }
        }

        #region [Neue Payback Funktionen seit 2013] 
        
        #region [Payback Annuität Darlehen]
        //Darlehen Annuität bzw. Fälligkeitsdarlehen unterscheiden
        internal sealed class EnumDisplay
        {
            private readonly Enum enumValue;
            private readonly String enumText;

            /// <summary>
            /// The constructor is private, so instances come only from the static factory below.
            /// </summary>
            private EnumDisplay(Enum enumValue, String enumText)
            {
                this.enumValue = enumValue;
                this.enumText = enumText;
            }

            public Enum EnumValue
            {
                get { return enumValue; }
            }

            public String EnumText
            {
                get { return enumText; }
            }
            /// <summary>
            /// Für Darhlehensart Annuität
            /// </summary>
            internal static List<EnumDisplay> GetAnnuitaet()
            {
                var enumConverter = new DescriptiveEnumConverter(typeof(MdBestandDarlehenart));
                var items = new List<EnumDisplay>();
                // Enum.GetValues yields every declared value in ascending numeric order, so the
                // list gets one entry per value in that order, with none filtered out.
                foreach (MdBestandDarlehenart darlehensart in Enum.GetValues(typeof(MdBestandDarlehenart)))
                {
                    var enumDisplay = new EnumDisplay(darlehensart, enumConverter.ConvertToString(darlehensart));
                    items.Add(enumDisplay);
                }
                return items;
            }
        }
        #endregion

        #endregion
    }
}
