/*
 * Keeps a list of Bereich entries, optionally filtered for one Sachbearbeiter number, that can be
 * bound to a combo list or grid. The number it was filtered for is stored in filteredFor and
 * carried into every derived list and into the BereichList that shows the selection dialog.
 * Lookups by Bereich number are linear searches over the inner List. Every member marked obsolete
 * as an error only forwards to BereichManager or to another overload.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Config;
using Vallalia.Data;
using Vallalia.Common;
using System.Collections.Generic;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// Die Liste ist die Basis für die Anzeige in einer Comboliste, Grid.
	/// </summary>
	[Serializable]
	[Obsolete("BereichList verwenden.")]
	[CLSCompliant(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Bereiche : Vallalia.Common.BindingListView<Bereich>
    {
        /// <summary>
        /// Sachbearbeiter number this list was filtered for; 0 means all and -1 skips the
        /// permission check. It stays 0 when the private constructor is used.
        /// </summary>
        private int filteredFor;

        #region Enforcement
        [Obsolete("BereichManager.GetCount verwenden.", true)]
        public static int GetCount()
        {
            // Chains GetCount() to GetCount(0) to GetCount(Winmenue.ZentralesLaufwerk, 0), so the
            // default is all Sachbearbeiter on the central drive.
            return GetCount(0);
        }

        [Obsolete("BereichManager.GetCount verwenden.", true)]
        public static int GetCount(uint onlyForSB)
        {
            // The central drive is used whenever no drive or connection is given.
            return GetCount(Winmenue.ZentralesLaufwerk, onlyForSB);
        }

        [Obsolete("BereichManager.GetCount verwenden.", true)]
        public static int GetCount(string wmDrive, uint onlyForSB)
        {
            return BereichManager.GetCount(wmDrive, onlyForSB);
        }

        [Obsolete("BereichManager.GetCount verwenden.", true)]
        public static int GetCount(VallaliaDbConnection org)
        {
            return GetCount(org, 0);
        }

        [Obsolete("BereichManager.GetCount verwenden.", true)]
        public static int GetCount(VallaliaDbConnection org, uint onlyForSB)
        {
            return BereichManager.GetCount(org, onlyForSB);
        }

        [Obsolete("Bereiche(VallaliaDbConnection) oder BereichManager verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Bereiche(DbConnection org) : this((VallaliaDbConnection)org)
        {
        }

        [Obsolete("BereichManager verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Bereiche(string wmDrive) : this(wmDrive, 0)
        {
        }

        [Obsolete("BereichManager verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Bereiche(string wmDrive, uint onlyForSB)
            : base(BereichManager.LoadBereichList((int)onlyForSB, wmDrive))
        {
            this.filteredFor = (int)onlyForSB;
        }

        [Obsolete("BereichManager verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Bereiche(VallaliaDbConnection org) : this(org, 0)
        {
        }

        [Obsolete("BereichManager verwenden.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Bereiche(VallaliaDbConnection org, uint onlyForSB)
            : base(BereichManager.LoadBereichList((int)onlyForSB, org))
        {
            this.filteredFor = (int)onlyForSB;
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Bereiche(IEnumerable<Bereich> bereiche, int filteredFor)
            : this(new List<Bereich>(bereiche), filteredFor)
        {
        }

        internal Bereiche(List<Bereich> bereiche, int filteredFor)
            : base(bereiche)
        {
            this.filteredFor = filteredFor;
        }

        private Bereiche()
        {
        }

		/// <summary>
		/// Gibt die Nummer des Sachbearbeiters zurück, für die diese Liste gefiltert wurde.
		/// </summary>
		/// <remarks>0 sind alle. Mit -1 wird die Berchtigung nicht überprüft.</remarks>
		public int FilteredFor
        {
            get
            {
                return this.filteredFor;
            }
        }

        /// <summary>
        /// Gibt die Bereiche zurück, die Verfügbar sind (KapFlg).
        /// </summary>
        public Bereiche Available
        {
            get
            {
                // Keeps only entries whose Available is true and keeps the current filter number,
                // so a list for Sachbearbeiter 5 gives an available list still reporting 5.
                return new Bereiche(
                    new List<Bereich>(List.FindAll(delegate(Bereich ber) { return ber.Available; })),
                    this.filteredFor);
            }
        }

        public Bereiche ForSbNum(int sbNum)
        {
            // Filters only the entries already in this list, so calling it on a list filtered for
            // 3 with sbNum 7 yields those of the 3-list that are visible for 7, yet FilteredFor
            // reports 7.
            return new Bereiche(
                    new List<Bereich>(List.FindAll(delegate(Bereich ber) { return ber.VisibleForSb(sbNum); })),
                    sbNum);
        }

        [Obsolete("GetBereich verwenden.", true)]
        public Bereich this[int nummer]
        {
            get
            {
                Bereich ret;

                // The index is a Bereich number, not a position; for example this[12] looks for
                // Nummer 12 and throws KeyNotFoundException when no entry has it.
                if (!TryGetBereich(nummer, out ret))
                    throw new KeyNotFoundException(String.Format("Bereich Nummer {0} nicht gefunden.", nummer));

                return ret;
            }
        }

		/// <summary>
		/// Liefert <i>true</i> wenn angegebene Bereichs-Nr. in der Liste vorhanden ist.
		/// </summary>
		public bool Contains(int bereichNr)
		{
            Bereich dummyBereich;

            // Uses the same search as TryGetBereich and discards the found entry.
            return this.TryGetBereich(bereichNr, out dummyBereich);
		}

		/// <summary>
		/// Liefert ein Bereich zurück.
		/// </summary>
		/// <remarks>null wird zurück gegeben bein der Bereich nicht gefunden wird.</remarks>
		public Bereich GetBereich(int nummer)
		{
			// Returns the first entry with a matching Nummer, so with duplicate numbers the later
			// ones are never returned.
			return List.Find(delegate(Bereich b) { return (b.Nummer == nummer); });
		}

        public bool TryGetBereich(int nummer, out Bereich bereich)
        {
            // The out value is null when nothing matches, which is also what drives the false
            // result.
            bereich = List.Find(delegate(Bereich b) { return (b.Nummer == nummer); });
            return (bereich != null);
        }

        /// <returns>True und der ausgewählte Bereich wenn in der Selection Dialog OK drückt wurde.
        /// Im anderen Fall (Abbruch) wird false zurück gegeben.</returns>
        public bool ShowAuswahl(IWin32Window owner, int preselect, bool showNone, out Bereich selectedBereich)
        {
            // A new BereichList is built over the same entries and filter; unlike the array
            // overload, exceptions from the dialog reach the caller here.
            return new BereichList(List, filteredFor).ShowAuswahl(owner, preselect, showNone, out selectedBereich);
        }

		/// <returns>Result von der Auswahlmaske die anzeigt werden konnte.</returns>
		public DialogResult ShowAuswahl(IWin32Window owner, ref Bereich[] selectedBereiche)
		{
			try
			{
                BereichList bereichList = new BereichList(List, this.FilteredFor);
                // True from the dialog maps to OK and false to Cancel; selectedBereiche is updated
                // through ref by BereichList.
                if (bereichList.ShowAuswahl(owner, ref selectedBereiche))
                    return DialogResult.OK;
                else
                    return DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				// Errors are shown to the user here and reported as Abort, so callers can tell a
				// failure apart from a cancelled dialog.
				ExceptionHandler.Show(owner, ex);
				return DialogResult.Abort;
			}
		}

		public List<T> ConvertAll<T>(Converter<Bereich, T> converter)
		{
            // Returns a new List with one converted item per entry, in list order.
            return List.ConvertAll(converter);
		}

        #region Obsolete

        [Obsolete("BereichManager verwenden.", true)]
        public static DialogResult ShowAuswahl(IWin32Window owner, string wmDrive, ref int[] selectedBereiche)
        {
            // The static ShowAuswahl overloads differ only in how selection is passed and all
            // forward to the matching BereichManager overload.
            return BereichManager.ShowAuswahl(owner, wmDrive, ref selectedBereiche);
        }

        [Obsolete("BereichManager verwenden.", true)]
        public static DialogResult ShowAuswahl(IWin32Window owner, string wmDrive, ref Bereich[] selectedBereiche)
        {
            return BereichManager.ShowAuswahl(owner, wmDrive, ref selectedBereiche);
        }

        [Obsolete("BereichManager verwenden.", true)]
        public static DialogResult ShowAuswahl(IWin32Window owner, string wmDrive, ref int selectedBereich, bool showNone)
        {
            return BereichManager.ShowAuswahl(owner, wmDrive, ref selectedBereich, showNone);
        }

        [Obsolete("BereichManager verwenden.", true)]
        public static bool ShowAuswahl(IWin32Window owner, string wmDrive, int preselect, bool showNone, out Bereich selectedBereich)
        {
            return BereichManager.ShowAuswahl(owner, wmDrive, preselect, showNone, out selectedBereich);
        }

        [Obsolete("BereichManager.LoadBereich verwenden.", true)]
        public static Bereich LoadBereich(string wmDrive, uint bereichNr)
        {
            return BereichManager.LoadBereich(wmDrive, bereichNr);
        }

        [Obsolete("BereichManager.LoadBereich verwenden.", true)]
        public static Bereich LoadBereich(DbConnection org, uint bereichNr)
        {
            // Casts the general connection to VallaliaDbConnection before loading, as the
            // DbConnection constructor also does.
            return BereichManager.LoadBereich((VallaliaDbConnection)org, bereichNr);
        }

        #endregion
    }
}
