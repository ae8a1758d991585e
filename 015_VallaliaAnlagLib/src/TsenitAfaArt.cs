/*
 * Holds one depreciation type from Tsenit together with the Vallalia AfaArt it is linked to;
 * assigning VallaliaAfaArt also sets VallaliaGuid, and TsenitAfa and VallaliaAfa give display
 * texts for both sides.
 */
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using System;
using System.Diagnostics;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Shows id, number and description in the debugger instead of the type name.
    /// </summary>
    [DebuggerDisplay("Afa_id: {Afa_id} Afa_nr: {Afa_nr} Afa_bezeichnung: {Afa_bezeichnung}")]
    public class TsenitAfaArt
    {
        private long afa_nr;
        /// <summary>
        /// AfaNr aus Tsenit
        /// </summary>
        public long Afa_nr
        {
            get { return afa_nr; }
            set { afa_nr = value; }
        }

        private long afa_id;
        /// <summary>
        /// AfaId aus Tsenit
        /// </summary>
        public long Afa_id
        {
            get { return afa_id; }
            set { afa_id = value; }
        }

        private string afa_bezeichnung;
        /// <summary>
        /// AfaBezeichnung aus Tsenit
        /// </summary>
        public string Afa_bezeichnung
        {
            get { return afa_bezeichnung; }
            set { afa_bezeichnung = value; }
        }

        private string afa_paragraph;
        /// <summary>
        /// AfaParagraph aus Tsenit
        /// </summary>
        public string Afa_paragraph
        {
            get { return afa_paragraph; }
            set { afa_paragraph = value; }
        }

        private decimal afa_maxprozent;
        /// <summary>
        /// Prozentsatz aus Tsenit
        /// </summary>
        public decimal Afa_maxprozent
        {
            get { return afa_maxprozent; }
            set { afa_maxprozent = value; }
        }

        /// <summary>
        /// TsenitAfaArt
        /// </summary>
        public string TsenitAfa
        {
            get
            {
                // Number, dash, description, space and paragraph: number 3, description "Linear"
                // and paragraph "§7" give "3-Linear §7"; a null description or paragraph
                // concatenates as an empty string.
                return afa_nr + "-" + afa_bezeichnung + " " + afa_paragraph;
            }
        }

        /// <summary>
        /// VallaliaAfaArt
        /// </summary>
        public string VallaliaAfa
        {
            get
            {
                // Without a linked Vallalia type an empty string is returned instead of throwing.
                if (vallaliaAfaArt == null)
                    return string.Empty;
                return vallaliaAfaArt.Bezeichnung;
            }
        }

        /// <summary>
        /// Read-only from outside; it changes only through the VallaliaAfaArt setter.
        /// </summary>
        private Guid vallaliaGuid;
        /// <summary>
        /// VallaliaGuid
        /// </summary>
        public Guid VallaliaGuid
        {
            get { return vallaliaGuid; }
        }

        /// <summary>
        /// The linked Vallalia type, from which both the VallaliaAfa text and the Guid are derived.
        /// </summary>
        private Rechnungswesen.AfaArt vallaliaAfaArt;
        /// <summary>
        /// VallaliaAfaArt
        /// </summary>
        public Rechnungswesen.AfaArt VallaliaAfaArt
        {
            get { return vallaliaAfaArt; }
            set
            {
                vallaliaAfaArt = value;
                // Keeps VallaliaGuid in step with the object; null gives Guid.Empty.
                vallaliaGuid = value != null ? value.AfaArtGuid : Guid.Empty;
            }
        }
    }
}
