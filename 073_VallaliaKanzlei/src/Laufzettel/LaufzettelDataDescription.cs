/*
 * Describes what a slip cell holds: its function, data type and whether it is mandatory, each with
 * a fresh id. The function controls the other two settings. Functions that map to a type force
 * that type, and other types are rejected while such a function is set. The three output functions
 * are read-only and can never be mandatory.
 */
using System;

namespace Vallalia.Kanzlei.Laufzettel
{
    [Serializable]
    public class LaufzettelDataDescription : LaufzettelDataDesc
    {
        public LaufzettelDataDescription()
        {
            DescId = Guid.NewGuid();
            // Changed is reset after DescId is assigned, so a new description starts as
            // unmodified.
            Changed = false;
        }

        public override LaufzettelFunction Funktion
        {
            get => base.Funktion;
            set
            {
                if (Funktion != value)
                {
                    base.Funktion = value;
                    // The derived type passes the Datentyp check because it equals
                    // GetDataType(Funktion); a function without a type sets None.
                    Datentyp = GetDataType(value);
                    if (ReadOnly)
                    {
                        // The base setter is used because the override ignores changes once
                        // ReadOnly is true.
                        base.Pflichtfeld = false;
                    }
                }
            }
        }

        public override LaufzettelDataType Datentyp
        {
            get => base.Datentyp;
            set
            {
                if (Datentyp != value)
                {
                    var dataType = GetDataType(Funktion);
                    // A type is only accepted when the function imposes none or it matches; with
                    // AuswahlKonto the type stays Integer and a request for String is ignored.
                    if (dataType == LaufzettelDataType.None || dataType == value)
                    {
                        base.Datentyp = value;
                    }
                }
            }
        }

        public override bool Pflichtfeld
        { 
            get => base.Pflichtfeld;
            set
            {
                if(ReadOnly == false)
                {
                    base.Pflichtfeld = value;
                }
            }
        }

        public bool ReadOnly => Funktion == LaufzettelFunction.AusgabeRechnungsbetrag || Funktion == LaufzettelFunction.AusgabeRechnungDifferenz || Funktion == LaufzettelFunction.Erfassungsnummer;

        /// <summary>
        /// Account, cost centre, cost unit and Erfassungsnummer map to Integer, amounts and outputs
        /// map to Decimal, and everything else maps to None.
        /// </summary>
        private LaufzettelDataType GetDataType(LaufzettelFunction func)
        {
            switch (func)
            {
                case LaufzettelFunction.AuswahlKonto:
                case LaufzettelFunction.AuswahlKostenstelle:
                case LaufzettelFunction.Erfassungsnummer:
                case LaufzettelFunction.AuswahlKostentraeger:
                    return LaufzettelDataType.Integer;
                case LaufzettelFunction.EingabeBetragAufteilung:
                case LaufzettelFunction.AusgabeRechnungsbetrag:
                case LaufzettelFunction.AusgabeRechnungDifferenz:
                    return LaufzettelDataType.Decimal;
                default:
                    return LaufzettelDataType.None;
            }
        }
    }
}
