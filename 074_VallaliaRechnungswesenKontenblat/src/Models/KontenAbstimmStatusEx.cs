using System.ComponentModel;
using Vallalia.Core.Wpf.Converters;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The reconciliation status of an account in one fiscal year as the sheet shows it: a view on the stored
    /// <see cref="KontenAbstimmStatus"/> (Other), which is what the data model saves and deletes.
    /// </summary>
    internal sealed class KontenAbstimmStatusEx : INotifyPropertyChanged
    {
        public KontenAbstimmStatusEx() : this(new KontenAbstimmStatus())
        {
        }

        public KontenAbstimmStatusEx(KontenAbstimmStatus other)
        {
            Other = other;
            // Changes of the stored object are told as changes of this one.
            Other.PropertyChanged += (s, e) => PropertyChanged?.Invoke(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public KontenAbstimmStatus Other { get; }

        public long Id => Other.Id;

        public bool Changed
        {
            get => Other.Changed;
            set => Other.Changed = value;
        }

        public long WirtschaftsjahrId
        {
            get => Other.WirtschaftsjahrId;
            set => Other.WirtschaftsjahrId = value;
        }

        public long KontoId
        {
            get => Other.KontoId;
            set => Other.KontoId = value;
        }

        public AbstimmStatus Status
        {
            get => Other.Status;
            set => Other.Status = value;
        }

        public Buchungsquellen Quelle
        {
            get => Other.Quelle;
            set => Other.Quelle = value;
        }

        /// <summary>The status as the print shows it (its description).</summary>
        public string StatusPrint => EnumDescriptionConverter.Convert(Status);
    }
}
