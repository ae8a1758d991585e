/*
 * Extends AbteilungBase with column validation, an optional company link and a combined label.
 * GetColumnError rejects a Nummer below 1 or a blank Bezeichnung, and otherwise defers to the base
 * checks. The company is held either as a loaded Firma or only as its Id. OnlyForFirma writes
 * both, and the Id getter and FirmaName prefer the loaded object. Setting Nummer or Bezeichnung
 * also raises a change for NummerBezeichnung.
 */
using System;
using System.Diagnostics;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Business object: Abteilung.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Id: {Id} Firma: {FirmaName} Nummer: {Nummer} Bezeichnung: {Bezeichnung} Changed: {Changed}")]
    public class Abteilung : AbteilungBase
    {
        /// <summary>
        /// Set only through OnlyForFirma; while it is null, the Id stored in the base class is
        /// used.
        /// </summary>
        private Firma erstelltVonFirma;

        /// <summary>
        /// Implements the IDataErrorInfo.this indexer.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        protected override string GetColumnError(string columnName)
        {
            switch (columnName)
            {
                case "Nummer":
                    {
                        // Only the number's value is checked here: 0 and negative numbers fail.
                        if (Nummer < 1)
                            return "Die Abteilung muss eine eindeutige Nummer haben.";
                        break;
                    }
                case "Bezeichnung":
                    {
                        if (string.IsNullOrWhiteSpace(Bezeichnung))
                            return "Die Abteilung muss eine eindeutige Bezeichnung haben.";
                        break;
                    }
            }

            // Valid values, and every other column, still go through the base check.
            return base.GetColumnError(columnName);
        }

        /// <summary>
        /// The Id of the ErstelltVonFirma.
        /// </summary>
        override public long ErstelltVonFirmaId
        {
            get
            {
                if (erstelltVonFirma != null)
                    return erstelltVonFirma.Id;

                return base.ErstelltVonFirmaId;
            }
            set
            {
                // The comparison is against the stored base Id, not the getter, so a loaded Firma
                // whose Id already equals the new value doesn't stop the stored Id from being
                // updated.
                if (value != base.ErstelltVonFirmaId)
                {
                    base.ErstelltVonFirmaId = value;
                    // During initialization the Id is stored without marking the object Changed.
                    if (!Initializing)
                        Changed = true;
                }
            }
        }

        public Firma OnlyForFirma
        {
            get
            {
                return erstelltVonFirma;
            }
            set
            {
                // Null stores Id 0, which FirmaName then shows as 'alle'; a Firma stores its own
                // Id, and that marks Changed unless the object is initializing.
                if (value == null)
                    ErstelltVonFirmaId = 0;
                else
                    ErstelltVonFirmaId = value.Id;
                erstelltVonFirma = value;
            }
        }


        public string FirmaName
        {
            get
            {
                if (erstelltVonFirma != null)
                    return erstelltVonFirma.Bezeichnung;

                // Example: with no loaded Firma, Id 12 gives 'Firma Id 12', and an Id of 0 or
                // below gives 'alle'.
                if (ErstelltVonFirmaId > 0)
                    return "Firma Id " + ErstelltVonFirmaId.ToString();

                return "alle";
            }
        }

        public override int Nummer
        {
            get
            {
                return base.Nummer;
            }
            set
            {
                if (value != base.Nummer)
                {
                    base.Nummer = value;
                    // Raised after the base setter, so a listener that reads NummerBezeichnung,
                    // e.g. '3 - Einkauf', already sees the new value.
                    OnPropertyChanged("NummerBezeichnung");
                }
            }
        }

        public override string Bezeichnung
        {
            get
            {
                return base.Bezeichnung;
            }
            set
            {
                if (base.Bezeichnung != value)
                {
                    base.Bezeichnung = value;
                    OnPropertyChanged("NummerBezeichnung");
                }
            }
        }

        public string NummerBezeichnung
        {
            get
            {
                return $"{Nummer} - {Bezeichnung}";
            }
        }


        /// <summary>
        /// Ctor
        /// </summary>
        public Abteilung()
        {
        }
    }
}
