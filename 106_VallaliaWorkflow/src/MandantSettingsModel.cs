using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Enthält die Einstellungen im workflow pro Mandant.
    /// </summary>
    [DebuggerDisplay("{MandantId}")]
    public sealed class MandantSettingsModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Direct posting is on by default; all other flags start off.
        /// </summary>
        private bool _direktVerbuchen = true;
        private bool _hideGegenKonto;
        private bool _doTorderelExtfExport;
        /// <summary>
        /// The client ID is fixed at construction and never changes.
        /// </summary>
        private readonly long _mandantId;
        private int _torderelBeraterNummer;
        private int _torderelMandantenNummer;
        private bool isDirty;

        /// <inheritdoc/>
        [field: NonSerialized]
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Initialisiert eine neue Instanz von <see cref="MandantSettingsModel"/> mit leerem Inhalt.
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten.</param>
        public MandantSettingsModel(long mandantId)
        {
            _mandantId = mandantId;
            // FieldSettings is created once and never replaced, so IsDirty can always read it.
            FieldSettings = new BelegFeldCollection();
        }

        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="MandantSettingsModel"/> mit den 
        /// Standardattributen <paramref name="standard"/> und überschreibt die IsDirty-Information.
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten.</param>
        /// <param name="standard">Standardattribute für alle Felder.</param>
        public static MandantSettingsModel CreateDefault(long mandantId, BelegFeldCollection? standard = null)
        {
            var model = new MandantSettingsModel(mandantId);
            standard?.CopyTo(model.FieldSettings);
            // Cleared after copying so a new default model does not report unsaved changes. The
            // IsDirty setter resets this model's flag and FieldSettings.IsDirty together.
            model.IsDirty = false;
            return model;
        }

        /// <summary>
        /// Liefert die ID des Mandanten.
        /// </summary>
        public long MandantId => _mandantId;

        /// <summary>
        /// Liefert oder setzt, ob der EXTF-Export von Torderel bei der Buchung vor der Verbuchung 
        /// durchgeführt werden soll.
        /// </summary>
        [DefaultValue(false)]
        public bool DoTorderelExtfExport
        {
            get => _doTorderelExtfExport;
            set
            {
                // Assigning the current value returns early: no dirty flag and no PropertyChanged.
                // Reloading identical values therefore does not mark the model as changed.
                if (Equals(value, _doTorderelExtfExport))
                    return;

                _doTorderelExtfExport = value;
                // The flag is set before the event is raised, so handlers already see IsDirty as
                // true.
                IsDirty = true;
                OnPropertyChanged(nameof(DoTorderelExtfExport));
            }
        }

        /// <summary>
        /// Liefert oder setzt die Torderel-BeraterNummer.
        /// </summary>
        [DefaultValue(0)]
        public int TorderelBeraterNummer
        {
            get => _torderelBeraterNummer;
            set
            {
                if (Equals(value, _torderelBeraterNummer))
                    return;

                _torderelBeraterNummer = value;
                IsDirty = true;
                OnPropertyChanged(nameof(TorderelBeraterNummer));
            }
        }

        /// <summary>
        /// Liefert oder setzt die Mandantennummer im Torderel.
        /// </summary>
        [DefaultValue(0)]
        public int TorderelMandantenNummer
        {
            get => _torderelMandantenNummer;
            set
            {
                if (Equals(value, _torderelMandantenNummer))
                    return;

                _torderelMandantenNummer = value;
                IsDirty = true;
                OnPropertyChanged(nameof(TorderelMandantenNummer));
            }
        }

        /// <summary>
        /// Liefert oder setzt die Einstellung, ob das Gegenkonto auf der Buchungsseite ausgeblendet werden soll.
        /// </summary>
        public bool HideGegenKonto
        {
            get => _hideGegenKonto;
            set
            {
                if (Equals(value, _hideGegenKonto))
                    return;

                _hideGegenKonto = value;
                IsDirty = true;
                OnPropertyChanged(nameof(HideGegenKonto));
            }
        }

        /// <summary>
        /// Liefert oder setzt die Einstellung, die steuert, ob nach Rückfrage automatisch 
        /// verbucht werden soll.
        /// </summary>
        public bool DirektVerbuchen
        {
            get => _direktVerbuchen;
            set
            {
                if (Equals(value, _direktVerbuchen))
                    return;

                _direktVerbuchen = value;
                IsDirty = true;
                OnPropertyChanged(nameof(DirektVerbuchen));
            }
        }

        /// <summary>
        /// Liefert den Attributsatz für jedes Feld.
        /// </summary>
        [JsonIgnore]
        public BelegFeldCollection FieldSettings { get; }

        /// <summary>
        /// Liefert oder setzt, ob die Daten geändert sind und gespeichert werden müssen.
        /// </summary>
        [JsonIgnore]
        public bool IsDirty { get => isDirty || FieldSettings.IsDirty; set => FieldSettings.IsDirty = isDirty = value; }

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            // The event is read once; with no subscribers nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
