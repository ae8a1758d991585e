/*
 * Represents one account as a leaf node under a fiscal-year node. It wraps a KontoSearchResult and
 * exposes its number, name, type and function with fallbacks when that result is null. Nullable
 * balance figures raise change notifications only when their value actually changes. Account
 * documents and posting documents are collected in dictionaries that ignore repeated keys, then
 * turned into preview entries by saving each document to a temp file through the data model
 * reached via WirtschaftsJahr.Kontoblatt.SystemModel. Double-clicks are passed to the owning
 * WirtschaftsJahr, and the reconciliation status is created on first read, with its changes
 * reported as a change of AbstimmStatus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using Vallalia.BusinessObjects.Common;
using Vallalia.BusinessObjects.Rechnungswesen.SearchResults;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Kanzlei;
using Vallalia.Kontenblatt.Model;
using Vallalia.Kontenblatt.Model.Printing;
using Kontenfunktionen = Vallalia.Kontenfunktionen;
using KontenTypen = Vallalia.KontenTypen;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The debugger shows number, name and fiscal year, so nodes of the same account in different
    /// years can be told apart.
    /// </summary>
    [DebuggerDisplay(value: "{" + nameof(Nummer) + "} {" + nameof(Name) + "} {" + nameof(WirtschaftsJahr) + "}")]
    internal sealed class KontoNode : TreeNodeBase, ISearchResult
    {
        private readonly DelegateCommand _doubleClickedCommand;
        private decimal? _saldo;
        private decimal? _ebWert;
        private decimal? _jvzHaben;
        private decimal? _jvzSoll;
        private readonly long _nummer;
        private KontenAbstimmStatusEx _abstimmStatus;

        public KontoNode(WirtschaftsJahr wirtschaftsJahr, KontoSearchResult kontoSearchResult) : base(true)
        {
            WirtschaftsJahr = wirtschaftsJahr;
            KontoSearchResult = kontoSearchResult;
            // Both dictionaries start empty here, so the Add methods and GetKontenDokumente can
            // run right after construction.
            Dokumente = new Dictionary<long, KanzleiKontoDokument>();
            BuchungsDokumente = new Dictionary<BuchungBilanzSeperated, List<Dokument>>();
            // DisplayNummer is only empty when the search result carries an empty number; a null
            // result gives "0" and parses to 0.
            if (string.IsNullOrEmpty(DisplayNummer) == false)
            {
                // The parse result is ignored: "1200" sets _nummer to 1200, but a non-numeric
                // value such as "12A0" leaves it at 0. The value is read once here and stays
                // fixed.
                long.TryParse(s: DisplayNummer, result: out _nummer);
            }

            // The command parameter goes to ClickeDieClick, which ignores it and only reports this
            // node to its fiscal year.
            _doubleClickedCommand = new DelegateCommand(o => ClickeDieClick(o));
        }

        private void ClickeDieClick(object o)
        {
            WirtschaftsJahr.KontoClicked(kontoNode: this);
        }

        /// <summary>
        /// An account node never has children, so Contains always answers false, FindNode always
        /// returns null and ChildNodes is null.
        /// </summary>
        public override bool Contains(ITreeNode node)
        {
            return false;
        }

        public override ITreeNode FindNode<T>(Func<T, bool> predicate)
        {
            return null;
        }

        public WirtschaftsJahr WirtschaftsJahr { get; }

        public KontoSearchResult KontoSearchResult { get; }

        /// <summary>
        /// Number falls back to an empty string, while DisplayNummer below falls back to "0", so
        /// the two differ when there is no search result.
        /// </summary>
        public string Number => KontoSearchResult?.Number ?? "";

        public override string Name => KontoSearchResult?.Name ?? "";

        public object Item => this;

        public override IList<ITreeNode> ChildNodes => null;

        public long Id => KontoSearchResult?.Id ?? 0;

        public string DisplayNummer => KontoSearchResult?.Number ?? "0";

        public long Nummer => _nummer;

        /// <summary>
        /// Debitor maps to Debitoren and Kreditor to Kreditoren. Every other account type becomes
        /// Sachkonten, and None is returned only when there is no search result.
        /// </summary>
        public KontoTyp KontoTyp
        {
            get
            {
                if (KontoSearchResult != null)
                {
                    switch (KontoSearchResult.Typ)
                    {
                        case KontenTypen.Debitor:
                            {
                                return KontoTyp.Debitoren;
                            }
                        case KontenTypen.Kreditor:
                            {
                                return KontoTyp.Kreditoren;
                            }
                        default:
                            {
                                return KontoTyp.Sachkonten;
                            }
                    }
                }

                return KontoTyp.None;
            }
        }

        public Kontenfunktionen Funktion => KontoSearchResult?.Funktion ?? Kontenfunktionen.Undefiniert;

        public override ICommand DoubleClickedCommand => _doubleClickedCommand;

        public decimal? Saldo
        {
            get => _saldo;

            internal set
            {
                if (_saldo == value)
                {
                    return;
                }

                // IsSaldoUneven is computed from Saldo, so it is notified too, letting bound views
                // refresh the flag as well.
                _saldo = value;
                OnPropertyChanged(propertyName: nameof(Saldo));
                OnPropertyChanged(propertyName: nameof(IsSaldoUneven));
            }
        }

        [PublicAPI]
        public decimal? EbWert
        {
            get => _ebWert;

            internal set
            {
                if (_ebWert == value)
                {
                    return;
                }

                _ebWert = value;
                OnPropertyChanged(propertyName: nameof(EbWert));
            }
        }

        [PublicAPI]
        public decimal? JvzHaben
        {
            get => _jvzHaben;

            internal set
            {
                if (_jvzHaben == value)
                {
                    return;
                }

                _jvzHaben = value;
                OnPropertyChanged(propertyName: nameof(JvzHaben));
            }
        }

        [PublicAPI]
        public decimal? JvzSoll
        {
            get => _jvzSoll;

            internal set
            {
                if (_jvzSoll == value)
                {
                    return;
                }

                _jvzSoll = value;
                OnPropertyChanged(propertyName: nameof(JvzSoll));
            }
        }

        /// <summary>
        /// A null balance and 0.00 both count as even; any other value, for example -5.00, makes
        /// this true.
        /// </summary>
        public bool IsSaldoUneven => Saldo.HasValue && Saldo.Value != 0.00m;

        public Dictionary<long, KanzleiKontoDokument> Dokumente { get; }
        public Dictionary<BuchungBilanzSeperated, List<Dokument>> BuchungsDokumente { get; }

        public void ClearBuchungsDokumente()
        {
            BuchungsDokumente.Clear();
        }

        /// <summary>
        /// Entries are keyed by KontoDokument.Id. A repeated Id keeps the first entry and skips
        /// later ones, and a Dokument value of another type is stored as a null KanzleiDokument.
        /// </summary>
        public void AddDokumenteRange(List<KontoDokument> dokumente)
        {
            foreach (KontoDokument kontoDokument in dokumente)
            {
                if (Dokumente.ContainsKey(key: kontoDokument.Id) == false)
                {
                    Dokumente.Add(key: kontoDokument.Id, new KanzleiKontoDokument()
                    {
                        KanzleiDokument = kontoDokument.Dokument as Dokument,
                        KontoDokument = kontoDokument
                    });
                }
            }
        }

        /// <summary>
        /// An existing key keeps its old list and the new list is dropped. New lists are stored as
        /// the same objects that were passed in.
        /// </summary>
        public void AddBuchungsDokumenteRange(Dictionary<BuchungBilanzSeperated, List<Dokument>> dokumente)
        {
            foreach (KeyValuePair<BuchungBilanzSeperated, List<Dokument>> keyValuePair in dokumente)
            {
                if (BuchungsDokumente.ContainsKey(key: keyValuePair.Key) == false)
                {
                    BuchungsDokumente.Add(key: keyValuePair.Key, value: keyValuePair.Value);
                }
            }
        }


        /// <summary>
        /// Account documents come first, then posting documents grouped by posting. Each call saves
        /// every document to a temp file again and looks up its icon by extension through the
        /// system dispatcher.
        /// </summary>
        public List<PreviewDoc> GetKontenDokumente()
        {
            List<PreviewDoc> dokumente = new List<PreviewDoc>();
            foreach (KeyValuePair<long, KanzleiKontoDokument> keyValuePair in Dokumente)
            {
                dokumente.Add(item: new PreviewDoc(dokument: keyValuePair.Value.KanzleiDokument,
                                                   filename: WirtschaftsJahr.Kontoblatt.SystemModel.DataModel.SaveDocumentToTemp(dokument: keyValuePair.Value.KanzleiDokument),
                                                   kontoResult: KontoSearchResult,
                                                   icon: WirtschaftsJahr.Kontoblatt.SystemModel.DataModel.WpfImageIconManager.GetIcon(dispatcher: WirtschaftsJahr.Kontoblatt.SystemModel.Dispatcher, extension: keyValuePair.Value.KanzleiDokument.Extension),
                                                   kontoDokument: keyValuePair.Value.KontoDokument));
            }

            foreach (KeyValuePair<BuchungBilanzSeperated, List<Dokument>> keyValue in BuchungsDokumente)
            {
                foreach (Dokument dokument in keyValue.Value)
                {
                    dokumente.Add(item: new PreviewDoc(dokument: dokument,
                                                       filename: WirtschaftsJahr.Kontoblatt.SystemModel.DataModel.SaveDocumentToTemp(dokument: dokument),
                                                       basBilBuchungen: keyValue.Key,
                                                       icon: WirtschaftsJahr.Kontoblatt.SystemModel.DataModel.WpfImageIconManager.GetIcon(dispatcher: WirtschaftsJahr.Kontoblatt.SystemModel.Dispatcher, extension: dokument.Extension)));
                }
            }

            return dokumente;
        }


        public string Key => DisplayNummer;

        public KontenAbstimmStatusEx AbstimmStatus
        {
            // The default goes through the setter rather than the field, so the change handler is
            // attached. It starts as NichtAbgestimmt with Changed false, for this year and
            // account.
            get => _abstimmStatus ?? (AbstimmStatus = new KontenAbstimmStatusEx()
            {
                Changed = false,
                WirtschaftsjahrId = WirtschaftsJahr.Id,
                KontoId = Id,
                Status = Vallalia.AbstimmStatus.NichtAbgestimmt
            });
            set
            {
                // Detaching from the replaced status stops its later changes from still raising
                // AbstimmStatus notifications on this node.
                if (_abstimmStatus != null)
                {
                    _abstimmStatus.PropertyChanged -= _abstimmStatus_PropertyChanged;
                }

                _abstimmStatus = value;
                if (_abstimmStatus != null)
                {
                    _abstimmStatus.PropertyChanged += _abstimmStatus_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any property change of the status object, whatever its name, is reported as a change of
        /// AbstimmStatus as a whole.
        /// </summary>
        private void _abstimmStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(propertyName: nameof(AbstimmStatus));
        }
    }
}
