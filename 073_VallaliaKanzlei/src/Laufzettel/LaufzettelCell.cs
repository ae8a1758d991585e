/*
 * Table cell that shows either a fixed text or a data description for input or output, and wires
 * its settings to the cell and to the owning table's slip. Setting a non-empty text clears the
 * description, and setting a description empties the text, so only one of them stays active. An
 * editable description marks its row as Statuszeile. The wiring keeps the settings' Changed flag
 * as it was, so attaching a cell to a table or replacing its settings does not count as a user
 * change.
 */
using System;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Kanzlei.Laufzettel
{
    [Serializable]
    public class LaufzettelCell : TableCell
    {
        private LaufzettelCellSettings settings;

        public LaufzettelCell()
        {
            Settings = new LaufzettelCellSettings();
        }

        public override string Displaytext
        { 
            get => base.Displaytext;
            set
            {
                if(Displaytext != value)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The field is written directly, bypassing the DataDesc setter and its row
                        // marking.
                        settings.DataDesc = null;
                    }
                    base.Displaytext = value;
                }
            }
        }

        [DisplayName("Wertebeschreibung")]
        public LaufzettelDataDescription DataDesc
        {
            get => (LaufzettelDataDescription)Settings.DataDesc;
            set
            {
                if(!ReferenceEquals(Settings.DataDesc, value))
                {
                    if (value != null)
                    {
                        // Clearing the text here does not clear the description again, because the
                        // Displaytext setter only acts on non-empty text.
                        Displaytext = string.Empty;
                        if (value.ReadOnly == false)
                        {
                            ((LaufzettelRow)Zeile).Statuszeile = true;
                        }
                    }
                    Settings.DataDesc = value;
                }
            }
        }

        public LaufzettelCellSettings Settings
        {
            get => settings;
            internal set
            {
                settings = value;
                // Changed is saved before Zelle and Laufzettel are assigned and restored
                // afterwards.
                var change = settings.Changed;
                settings.Zelle = this;
                // Right after construction no table is set yet, so the slip is wired later by the
                // Tabelle setter.
                if(Tabelle != null)
                {
                    settings.Laufzettel = ((LaufzettelTable)Tabelle).Laufzettel;
                }
                settings.Changed = change;
            }
        }

        public override TableBase Tabelle
        {
            get => base.Tabelle;
            set
            {
                base.Tabelle = value;
                var change = settings.Changed;
                // The new table must be a LaufzettelTable for this cast to succeed.
                settings.Laufzettel = ((LaufzettelTable)Tabelle).Laufzettel;
                settings.Changed = change;
            }
        }

        public override void Assign(TableCell cell)
        {
            base.Assign(cell);
            // The description is set after the base copy, so a non-null description empties the
            // display text again and can mark this cell's row as Statuszeile.
            DataDesc = ((LaufzettelCell)cell).DataDesc;
        }
    }
}
