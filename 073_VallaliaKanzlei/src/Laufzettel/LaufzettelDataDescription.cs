using System;

namespace Vallalia.Kanzlei.Laufzettel
{
    [Serializable]
    public class LaufzettelDataDescription : LaufzettelDataDesc
    {
        /// <summary>
        /// Each new description gets its own id and starts unchanged.
        /// </summary>
        public LaufzettelDataDescription()
        {
            DescId = Guid.NewGuid();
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
                    // Changing the function forces its fixed data type, for example Integer for
                    // account numbers.
                    Datentyp = GetDataType(value);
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
                    // A data type can be set freely only when the function has no fixed type;
                    // otherwise other values are ignored.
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
                // Read-only descriptions can never be required fields.
                if(ReadOnly == false)
                {
                    base.Pflichtfeld = value;
                }
            }
        }

        /// <summary>
        /// These three are computed when read, so they are never stored or edited.
        /// </summary>
        public bool ReadOnly => Funktion == LaufzettelFunction.RechnungNettoBetrag || Funktion == LaufzettelFunction.AccountingVerbleibtbetrag || Funktion == LaufzettelFunction.AccountingErfNr;

        private LaufzettelDataType GetDataType(LaufzettelFunction func)
        {
            switch (func)
            {
                case LaufzettelFunction.AccountingKonto:
                case LaufzettelFunction.AccountingKostenstelle:
                case LaufzettelFunction.AccountingErfNr:
                case LaufzettelFunction.AccountingKostentraeger:
                    return LaufzettelDataType.Integer;
                case LaufzettelFunction.AccountingBetrag:
                case LaufzettelFunction.RechnungNettoBetrag:
                case LaufzettelFunction.AccountingVerbleibtbetrag:
                    return LaufzettelDataType.Decimal;
                default:
                    return LaufzettelDataType.None;
            }
        }
    }
}
