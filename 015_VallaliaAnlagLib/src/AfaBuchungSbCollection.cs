/*
 * Keeps the EStG depreciation bookings of one asset in a lazily created list and answers the
 * queries that depreciation runs, reports and reorganisation need. Add and AddRange skip a booking
 * whose positive Id is already present and mark the list unsorted. Enumerating the collection and
 * the index-walking FindLetzte… searches sort it first, with a comparer that uses GetSortIndex,
 * the Mandant's periods and the owning asset. Most other queries scan the stored list in its
 * current order and filter by booking type, origin and date. GetVerdichteteBuchung folds one
 * period into a report booking, and GeteListToReorga collects into listReorga the bookings that
 * must be recomputed after a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Gruppierung der steuerlichen Buchungen
    /// </summary>
    [Serializable()]
    public class AfaBuchungSbCollection : IEnumerable<AfaBuchungEStG>, ISupportInitialize {
		/// <summary>
		/// Backing store, null until Add, AddRange, AddRangeNoCheck or the obsolete lookup creates
		/// it. Count and Clear, and many queries, return zero, null or false while it is null.
		/// </summary>
		private List<AfaBuchungEStG> list;
        /// <summary>
        /// Result of the last CheckSetReorganisation run. Each run clears it rather than replacing
        /// it, so a list handed out by GeteListToReorga changes on the next call. It stays null
        /// until AddItemToUpdate first adds to it.
        /// </summary>
        private List<AfaBuchungEStG> listReorga;
        /// <summary>
        /// Set by Sort and cleared when Add or AddRange appends something. GetEnumerator and the
        /// searches that walk the list by position sort only while it is false;
        /// CheckSetReorganisation sorts regardless.
        /// </summary>
        private bool isSorted;
        /// <summary>
        /// Supplies ZeitraumCollection, TempZeitraumCollection and IsEStModus to the comparer in
        /// Sort. With null, the comparer falls back to ZeitraumEst and calendar years.
        /// </summary>
        private AfaMandant afaMandant;
        /// <summary>
        /// Owning asset. Sort reads its AfaArtKurzHb to decide whether negative
        /// MinderungAHKUmbuchungAfa bookings are ordered by date. It is null for collections built
        /// with the internal or the single-argument constructor.
        /// </summary>
        private AfaWirtschaftsgut ownerWirtschaftsgut;
        /// <summary>
        /// Only stored and exposed through AfaKumManualChanged; nothing in this class reads it.
        /// </summary>
        private bool afaKumManualChanged;

        /// <summary>
        /// Leaves the Mandant and the owner null. GetAllBuchungen uses this constructor and sets
        /// AfaMandant afterwards.
        /// </summary>
        internal AfaBuchungSbCollection() {
            // nop
        }
#pragma warning disable CS1591 // Fehlende XML-Kommentare für fÃ¶ffentlich sichtbaren Typ oder Element
        public AfaBuchungSbCollection(AfaMandant mandant) {
			this.afaMandant = mandant;
        }

        /// <summary>
        /// The owner is consulted only by the comparer in Sort.
        /// </summary>
        public AfaBuchungSbCollection(AfaMandant mandant, AfaWirtschaftsgut ownerWirtschaftsgut)
            : this(mandant) {
            this.ownerWirtschaftsgut = ownerWirtschaftsgut;
        }

		public AfaMandant AfaMandant {
			get {
				return this.afaMandant;
			}
			set {
				this.afaMandant = value;
			}
		}

        public bool AfaKumManualChanged {
            get {
                return this.afaKumManualChanged;
            }
            set {
                this.afaKumManualChanged = value;
            }
        }

        /// <summary>
        /// Returns the internal list itself, which is null before the first add. Items added
        /// through it bypass the Id check of Add and do not clear isSorted.
        /// </summary>
        public List<AfaBuchungEStG> List {
            get {
                return list;
            }
        }

		/// <summary>
		/// A booking with a positive Id is ignored when any stored booking has the same Id, even if
		/// it is a different instance. Bookings with Id zero or below are always appended, so the
		/// same unsaved instance can be added twice.
		/// </summary>
		public void Add(AfaBuchungEStG item) {
			if (item == null) {
				throw new ArgumentNullException("item");
			}

            if (this.list == null) {
                this.list = new List<AfaBuchungEStG>();
            }

            if (item.Id > 0) {
                if (!this.Exist(item)) {
                    this.list.Add(item);
                    this.isSorted = false;
                }
            } else {
                this.list.Add(item);
                this.isSorted = false;
            }
		}
#pragma warning restore CS1591 // Fehlende XML-Kommentare für fÃ¶ffentlich sichtbaren Typ oder Element
		/// <summary>
		/// Applies the Id rule of Add to each element. With includeDeleted false, bookings flagged
		/// Geloescht are skipped entirely; with true they are taken as well.
		/// </summary>
		public void AddRange(IEnumerable<AfaBuchungEStG> buchungen, bool includeDeleted) {
			if (buchungen == null) {
				throw new ArgumentNullException("buchungen");
			}

            if (this.list == null) {
                this.list = new List<AfaBuchungEStG>();
            }

            foreach (var d in buchungen) {
				if (includeDeleted) {
					if (d.Id > 0) {
						if (!this.Exist(d)) {
							this.list.Add(d);
                            this.isSorted = false;
                        }
					}
					else {
						this.list.Add(d);
                        this.isSorted = false;
                    }
				}
				else if (!d.Geloescht) {
					if (d.Id > 0) {
						if (!this.Exist(d)) {
							this.list.Add(d);
                            this.isSorted = false;
                        }
					}
					else {
						this.list.Add(d);
                        this.isSorted = false;
                    }
				}
			}
		}

		/// <summary>
		/// This default overload drops deleted bookings.
		/// </summary>
		public void AddRange(IEnumerable<AfaBuchungEStG> buchungen) {
			AddRange(buchungen, false);
		}

		/// <summary>
		/// Appends every element without the Id check or the Geloescht filter, so duplicates are
		/// kept.
		/// </summary>
		internal void AddRangeNoCheck(IEnumerable<AfaBuchungEStG> buchungen) {
			if (buchungen == null) {
				throw new ArgumentNullException("buchungen");
			}

            if (this.list == null) {
                this.list = new List<AfaBuchungEStG>();
            }

            foreach (var d in buchungen) {
                this.list.Add(d);
			}

		}

        /// <summary>
        /// Entfernt die Buchungen der excludingBuchungen Liste aus der Liste
        /// </summary>
        internal void RemoveBuchungen(List<AfaBuchungEStG> excludingBuchungen) {
            // A null argument does nothing. List.Remove matches by the element type's Equals and
            // removes only the first occurrence of each entry.
            if (excludingBuchungen == null) {
                return;
            }

            foreach (var d in excludingBuchungen) {
                this.list.Remove(d);
            }
        }

        /// <summary>
        /// Keeps the list instance, so a reference taken from List sees the emptied list.
        /// </summary>
        public void Clear() {
            if (this.list != null) {
                this.list.Clear();
            }
        }

        /// <summary>
        /// Matches by Id alone, not by reference. With a null or empty list it returns false
        /// without reading the argument.
        /// </summary>
        public bool Exist(AfaBuchungEStG buchung) {
            if (this.list == null || this.list.Count == 0) {
                return false;
            }

            return this.list.Exists(f => f.Id == buchung.Id);
		}

        /// <summary>
        /// Walks the sorted collection, so reading this property may reorder the stored list.
        /// Deleted bookings count as well.
        /// </summary>
        public bool ExistsAbschreibung {
            get {
                foreach (var d in this) {
                    if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                        d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung) {
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Buchungsdatum keeps its time part, while start and ende are cut to midnight, so a
        /// booking on ende later than 00:00 falls outside. Deleted bookings count.
        /// </summary>
        public bool ExistAbschreibung(DateTime start, DateTime ende) {
            foreach (var d in this) {
                if (d.Buchungsdatum >= start.Date && d.Buchungsdatum <= ende.Date) {
                    if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                        d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung) {
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Like ExistAbschreibung, but only bookings whose Changed flag is set count.
        /// </summary>
        public bool ExistsAbsschreibungBuchungenChanged(DateTime start, DateTime ende) {
            foreach (var d in this) {
                if (d.Buchungsdatum >= start.Date && d.Buchungsdatum <= ende.Date && d.Changed) {
                    if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                        d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung) {
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first booking in stored order that matches either rule. The first rule is a
        /// depreciation booking dated exactly at the period end. The second is any Abgang or
        /// AbgangVollNachBIMOG within the period, so the result may be a disposal rather than a
        /// depreciation.
        /// </summary>
        public AfaBuchungEStG FindJahresAbschreibung(AfaZeitraum fibuZr) {
            if (fibuZr == null) {
                throw new ArgumentNullException("fibuZr");
            }
            if (this.list == null) {
                return null;
            }

            // For an assessment-year period the depreciation must also belong to that year by
            // ZeitraumEst. For other periods its date must lie in the period.
            if (fibuZr.IsVeranlagungsjahr) {
                return this.list.Find(delegate(AfaBuchungEStG item) {
                    if ((item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                            item.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                            item.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung)
                            && (item.ZeitraumEst == fibuZr.Veranlagungsjahr && item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))) {
                        return true;
                    } else if (item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG) {
                        return item.Buchungsdatum.Date >= fibuZr.Beginn.Date &&
                                item.Buchungsdatum.Date <= fibuZr.Ende.Date;
                    }
                    return false;
                });
            } else {
                return this.list.Find(delegate(AfaBuchungEStG item) {
                    if ((item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        item.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                        item.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung)
                        && (AfaZeitraum.IsDatuminZeitraum(fibuZr, item.Buchungsdatum) && item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))) {
                        return true;
                    } else if (item.AfaBuchungsart == AfaWgBuchungsart.Abgang || item.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG) {
                        return item.Buchungsdatum.Date >= fibuZr.Beginn.Date &&
                                item.Buchungsdatum.Date <= fibuZr.Ende.Date;
                    }
                    return false;
                });
            }
        }
        /// <summary>
        /// Gibt den Abschreibungsbetrag für einen bestimmten und innerhalb des angegebenen Geschäftsjahres durchgeführten Zeitraum zurück.
        /// </summary>
        public decimal GetJahresAbschreibungBetrag(DateTime von, DateTime bis) {
            // Sums AfaLaufend, not AfaGebucht. Both bounds are inclusive and are compared with
            // their time part. Example: von the 1st of January, bis the 31st of December, an
            // Abschreibung of 500 on the 31st and a deleted one of 200 give 500.
            decimal result = 0;

            if (this.list == null) {
                return 0;
            }

            foreach (var d in this.list) {
                if (!d.Geloescht) {
                    if (von <= d.Buchungsdatum && bis >= d.Buchungsdatum) {
                        // && binds tighter than ||, so the month check and MonateRestnutzung > 0
                        // apply only to Teilabgang. The other listed types always count when not
                        // deleted and in range.
                        if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                            d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                            d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung ||
                            d.AfaBuchungsart == AfaWgBuchungsart.FiktiveAbschreibung ||
                            d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang &&
                                CheckHasAbschreibungImTeilabgangMonat(d.Buchungsdatum) != true &&
                                d.MonateRestnutzung > 0) {
                            result += d.AfaLaufend;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Prüft, ob im Monat der Teilabgangsbuchung eine Abschreibung vorliegt
        /// </summary>
        internal bool CheckHasAbschreibungImTeilabgangMonat(DateTime buchungsdatum) {
            // Bounds of the calendar month of buchungsdatum. For example, the 15th of a leap-year
            // February gives the 1st to the 29th.
            var startTeilabgang = new DateTime(buchungsdatum.Year, buchungsdatum.Month, 1);
            var endeTeilabgang = new DateTime(buchungsdatum.Year, buchungsdatum.Month, DateTime.DaysInMonth(
                            buchungsdatum.Year, buchungsdatum.Month));
            // The checks run in order. With no Abschreibung in the month, a kalkulatorische one
            // alone decides. With one, the month counts as depreciated unless a SonderAbsetzung is
            // also there; then only an Abschreibung from Anlagenverwaltung counts. FindBuchung
            // takes the first match in stored order.
            var abschrBalanceB = this.FindBuchung(startTeilabgang, endeTeilabgang, AfaWgBuchungsart.Abschreibung);
            if (abschrBalanceB == null) {
                // auch eine kalkulatorische Abschreibung prüfen
                abschrBalanceB = this.FindBuchung(startTeilabgang, endeTeilabgang, AfaWgBuchungsart.AbschreibungKalk);
                return abschrBalanceB != null;
            } else {
                if (this.FindBuchung(startTeilabgang, endeTeilabgang, AfaWgBuchungsart.SonderAbsetzung) == null) {
                    return true;
                }

                return abschrBalanceB.Buchungsherkunft == Buchungsarten.Anlagenverwaltung;
            }
        }

        /// <summary>
        /// Counterpart to the Teilabgang rule in GetJahresAbschreibungBetrag. Sums AfaLaufend of
        /// Teilabgang bookings dated in the range, by whole days, with MonateRestnutzung zero or
        /// below; deleted ones are included.
        /// </summary>
        public decimal GetAbschreibungsbetragAusTeilabangOhneRestnutzungsdauer(DateTime von, DateTime bis) {
            decimal result = 0;

            var teilabgangsBuchungen = this.FindBuchungen(von, bis, AfaWgBuchungsart.Teilabgang);
            foreach (var buchung in teilabgangsBuchungen) {
                if (buchung.MonateRestnutzung <= 0) {
                    result += buchung.AfaLaufend;
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the AfaZeitraum overload, this matches neither AbschreibungKalk nor disposals and
        /// does not check the origin. It returns the first match in stored order.
        /// </summary>
        public AfaBuchungEStG FindJahresAbschreibung(DateTime endZeitraum) {
            if (this.list == null) {
                return null;
            }
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    item.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung) {
                    return item.Buchungsdatum.Date.Equals(endZeitraum.Date);
                }
                return false;
            });
        }

        /// <summary>
        /// Marked obsolete as an error, so any call fails to compile;
        /// FindJahresAbschreibungsbuchung applies the same filter. Unlike the other lookups, it
        /// creates the list when it is null.
        /// </summary>
        [Obsolete("Funktion doppelt vorhanden. FindJahresAbschreibungsbuchung verwenden", true)]
        public AfaBuchungEStG FindJahresAbschreibung(DateTime endZeitraum, Buchungsarten herkunft) {
            if (this.list == null) {
                this.list = new List<AfaBuchungEStG>();
            }

            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    item.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                    item.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung) {

                    if (item.Buchungsdatum.Date.Equals(endZeitraum.Date)) {
                        return (item.Buchungsherkunft == herkunft);
                    }
                }
                return false;
            });
        }
        /// <summary>
        /// sucht eine Jahresabschreibungsbuchung entsprechend der angegebenen Attribute.
        /// </summary>
        public AfaBuchungEStG FindJahresAbschreibungsbuchung(DateTime endZeitraum, Buchungsarten herkunft) {
            // Returns the first match in stored order, deleted bookings included.
            if (this.list == null) {
                return null;
            }
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    item.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                    item.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung) {

                    if (item.Buchungsdatum.Date == endZeitraum.Date) {
                        return (item.Buchungsherkunft == herkunft);
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Takes the last non-deleted, non-Aktivierung booking on or before endZeitraum. It keeps
        /// that booking only when it is a depreciation booking from Anlagenverwaltung dated within
        /// the range. wg must not be null, because its Erinnerungswert is read.
        /// </summary>
        public AfaBuchungEStG FindUnterJaehrigeJahresAbschreibungsbuchung(DateTime beginnZeitraum, DateTime endZeitraum, Buchungsarten herkunft, AfaWirtschaftsgut wg) {
            if (this.list == null) {
                return null;
            }
            AfaBuchungEStG result = this.FindLetzeBuchung(endZeitraum);
            // Expected closing book value: 1 for man1Eur, the asset's ManuellerRestbuchwertSB for
            // Eigene_Erinnerung, and 0 otherwise.
            decimal restwert = 0;
            if (wg.Erinnerungswert == AfaErinnerungswert.man1Eur) {
                restwert = 1;
            }
            if (wg.Erinnerungswert == AfaErinnerungswert.Eigene_Erinnerung) {
                restwert = wg.ManuellerRestbuchwertSB;
            }
            if (result != null) {
                if (result.Buchungsdatum <= endZeitraum && result.Buchungsdatum >= beginnZeitraum && result.Buchungsherkunft == Buchungsarten.Anlagenverwaltung &&
                    (result.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                    result.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                    result.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung)) {
                    // A kept booking is either not AfA_ohne_DIP and has MonateRestnutzung zero, or
                    // already stands at restwert. Example: with man1Eur, BuchwertAktuell 1 and
                    // MonateRestnutzung 3 keep it; BuchwertAktuell 40 with MonateRestnutzung 3
                    // drops it.
                    if ((result.Abschreibungsart == ArtenAfa.AfA_ohne_DIP || result.MonateRestnutzung != 0) && result.BuchwertAktuell != restwert) {
                        result = null;
                    }
                } else {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches only AbschreibungKalk at the exact day and origin, returning the first match in
        /// stored order.
        /// </summary>
        public AfaBuchungEStG FindKalkJahresAbschreibung(DateTime endZeitraum, Buchungsarten herkunft) {
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk) {
                    if (item.Buchungsdatum.Date.Equals(endZeitraum.Date)) {
                        return (item.Buchungsherkunft == herkunft);
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Matches an Abschreibung at the day whose origin is Undefiniert and whose
        /// Erfassungsnummer is 0.
        /// </summary>
        public AfaBuchungEStG FindDummyJahresAbschreibungsbuchung(DateTime endZeitraum) {
            if (this.list == null) {
                return null;
            }
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung) {
                    if (item.Buchungsdatum.Date == endZeitraum.Date && item.Buchungsherkunft == Buchungsarten.Undefiniert) {
                        return (item.Erfassungsnummer == 0);
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Same as the public overload, except that the caller gives the origin.
        /// </summary>
        internal AfaBuchungEStG FindDummyJahresAbschreibungsbuchung(DateTime endZeitraum, Buchungsarten herkunft) {
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung) {
                    if (item.Buchungsdatum.Date == endZeitraum.Date && item.Buchungsherkunft == herkunft) {
                        return (item.Erfassungsnummer == 0);
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Matches a SonderAbsetzung whose ZeitraumNummer equals the period's Nummer and whose date
        /// equals the period end; the first match in stored order wins.
        /// </summary>
        public AfaBuchungEStG FindSonderAbschreibung(AfaZeitraum fibuZr) {
            if (fibuZr == null) {
                throw new ArgumentNullException("fibuZr");
            }
            if (this.list == null) {
                return null;
            }
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.SonderAbsetzung) {
                    if (item.ZeitraumNummer == fibuZr.Nummer && item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date)) {
                        return (true);
                    }
                }
                return false;
            });
        }

        public AfaBuchungEStG FindSonderAbschreibung(DateTime zeitpunkt) {
            // DateTime.MinValue is treated as a missing argument and rejected.
            if (zeitpunkt == DateTime.MinValue) {
                throw new ArgumentNullException("zeitpunkt");
            }
            if (this.list == null) {
                return null;
            }
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.SonderAbsetzung) {
                    return item.Buchungsdatum.Date.Equals(zeitpunkt.Date);
                }
                return false;
            });
        }

        /// <summary>
        /// Returns the first MinderungAHK booking at the day of zeitpunkt, deleted ones included.
        /// </summary>
        public AfaBuchungEStG FindAhkMinderung(DateTime zeitpunkt) {
            if (zeitpunkt == DateTime.MinValue) {
                throw new ArgumentNullException("zeitpunkt");
            }
            return this.list.Find(delegate(AfaBuchungEStG item) {
                if (item.AfaBuchungsart == AfaWgBuchungsart.MinderungAHK) {
                    return item.Buchungsdatum.Date.Equals(zeitpunkt.Date) ;
                }
                return false;
            });
        }

        /// <summary>
        /// Picks the last booking in sorted order dated on or before the day, skipping Aktivierung
        /// and deleted bookings. The order is not purely by date, so the result is the last by
        /// position, not necessarily the one with the latest date.
        /// </summary>
        public AfaBuchungEStG FindLetzeBuchung(DateTime datum) {
            if (this.list == null) {
                return null;
            }
            AfaBuchungEStG found = null;
            var indexBuchung = 0;
            if (!this.isSorted) {
                this.Sort();
            }

            foreach (var d in list) {
                if (d.AfaBuchungsart != AfaWgBuchungsart.Aktivierung) {
                    // Because the list is walked forward, IndexOf is not below the previous hit
                    // for distinct instances, so each later match replaces the earlier one.
                    if (d.Buchungsdatum <= datum.Date && list.IndexOf(d) >= indexBuchung && !d.Geloescht) {
                        found = d;
                        indexBuchung = list.IndexOf(d);
                    }
                }
            }
            return found;
        }

        public AfaBuchungEStG FindLetzeBuchung() {
            // Does not sort. It keeps the booking with the greatest date; on equal dates the later
            // one in stored order wins because of >=. Deleted bookings are included.
            var lastdatumFound = DateTime.MinValue;
            AfaBuchungEStG found = null;
            if (this.list == null) {
                return null;
            }
            foreach (var d in list) {
                if (d.Buchungsdatum >= lastdatumFound.Date) {
                    lastdatumFound = d.Buchungsdatum;
                    found = d;
                }
            }
            return found;
        }
        /// <summary>
        /// Returns the last non-deleted match in stored order. An Erfassungsnummer of 0 returns
        /// null without searching.
        /// </summary>
        public AfaBuchungEStG FindAfaBuchung(int erfassungsNummer, Buchungsarten buchungsart) {
            AfaBuchungEStG result = null;
            if (erfassungsNummer == 0) {
                return null;
            }
            if (this.list == null) {
                return null;
            }
            foreach (var d in list) {
                if (!d.Geloescht) {
                    if (d.Erfassungsnummer == erfassungsNummer && d.Buchungsherkunft == buchungsart) {
                        result = d;
                    }
                }
            }
            return result;
        }

        public AfaBuchungEStG FindAfaBuchung(int erfassungsNummer, DateTime von, DateTime bis, Buchungsarten buchungsart) {
            AfaBuchungEStG result = null;
            // Erfassungsnummer 0 is accepted only for Abschreibungssimulation bookings, which are
            // then matched with Erfassungsnummer 0 and the date range.
            if (erfassungsNummer == 0 && buchungsart != Buchungsarten.Abschreibungssimulation) {
                return null;
            }
            if (this.list == null) {
                return null;
            }
            foreach (var d in list) {
                if (!d.Geloescht) {
                    if (d.Erfassungsnummer == erfassungsNummer && d.Buchungsherkunft == buchungsart) {
                        if (von.Date <= d.Buchungsdatum.Date && d.Buchungsdatum.Date <= bis.Date) {
                            result = d;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the last non-deleted booking in stored order whose BilanzBuchungId equals the
        /// argument; 0 returns null.
        /// </summary>
        public AfaBuchungEStG FindAfaBuchung(long bilanzBuchungId) {
            AfaBuchungEStG result = null;
            if (bilanzBuchungId == 0) {
                return null;
            }
            if (this.list == null) {
                return null;
            }
            foreach (var d in list) {
                if (!d.Geloescht) {
                    if (d.BilanzBuchungId == bilanzBuchungId) {
                        result = d;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Both bounds are inclusive on the day, deleted bookings are included, and the result
        /// keeps stored order. An empty list comes back when nothing is stored.
        /// </summary>
        public List<AfaBuchungEStG> GetBuchungen(AfaWgBuchungsart buchart, Buchungsarten herkunft, DateTime von, DateTime bis) {
            var result = new List<AfaBuchungEStG>();
            if (this.list == null) {
                return result;
            }
            foreach (var d in this.list) {
                if (d.AfaBuchungsart == buchart && d.Buchungsherkunft == herkunft) {
                    if (d.Buchungsdatum.Date >= von.Date) {
                        if (d.Buchungsdatum.Date <= bis.Date) {
                            result.Add(d);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same filter as GetBuchungen, stopping at the first hit.
        /// </summary>
        public bool ExistsBuchungsartBetween(AfaWgBuchungsart buchart, Buchungsarten herkunft, DateTime von, DateTime bis) {
            if (this.list == null) {
                return false;
            }
            foreach (var d in this.list) {
                if (d.AfaBuchungsart == buchart && d.Buchungsherkunft == herkunft) {
                    if (d.Buchungsdatum.Date >= von.Date) {
                        if (d.Buchungsdatum.Date <= bis.Date) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// returns all Buchungen between a given range.
        /// </summary>
        public List<AfaBuchungEStG> GetZeitraumsBuchungen(DateTime von, DateTime bis) {
            // The local list shadows the field. Iterating this sorts first, so the result is in
            // sorted order. The bounds compare full date and time, and deleted bookings are
            // included.
            List<AfaBuchungEStG> list = new List<AfaBuchungEStG>();
            foreach (var buchung in this) {
                if (von <= buchung.Buchungsdatum && buchung.Buchungsdatum <= bis) {
                    list.Add(buchung);
                }
            }
            return list;
        }

        public List<AfaBuchungEStG> GetBuchungenMitWgChangesId(long id) {
            // Compares WirtschaftsgutChangeId; the result is a new list holding the same
            // instances.
            return this.list.FindAll(f => f.WirtschaftsgutChangeId == id);
        }

        /// <summary>
        /// The result shares the booking instances, not copies. It holds only bookings of the
        /// given source.
        /// </summary>
        public AfaBuchungSbCollection GetAllBuchungen(Buchungsarten herkunft) {
            // Built without an owner asset, so the negative-MinderungAHKUmbuchungAfa rule in Sort
            // never applies to the result. Add drops any later booking whose positive Id repeats.
            var result = new AfaBuchungSbCollection();
            result.AfaMandant = this.afaMandant;
            foreach (var d in this) {
                if (d.Buchungsherkunft == herkunft) {
                    result.Add(d);
                }
            }
            return result;
        }
        /// <summary>
        /// Zero while the list is null.
        /// </summary>
        public int Count {
            get {
                if (this.list == null) {
                    return 0;
                }
                return this.list.Count;
            }
        }

        /// <summary>
        /// Forwards only when the list object itself implements ISupportInitialize; a null list
        /// does nothing.
        /// </summary>
        public void BeginInit() {
            var init = this.list as ISupportInitialize;
            if (init != null) {
                init.BeginInit();
            }
        }

        public void EndInit() {
            var init = this.list as ISupportInitialize;
            if (init != null) {
                init.EndInit();
            }
        }

		/// <summary>
		/// The sort runs at the first MoveNext, not at the call, and reorders the stored list in
		/// place. Afterwards GetBuchungAtIndex and the other position-based reads see sorted order.
		/// Adding to the list during enumeration makes List throw.
		/// </summary>
		public IEnumerator<AfaBuchungEStG> GetEnumerator() {
            if (this.list == null) {
                yield break;
            }

            if (!this.isSorted) {
                Sort();
            }

            foreach (var d in this.list) {
                yield return d;
            }
		}
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

        /// <summary>
        /// Reruns the reorganisation check and hands out the shared listReorga field. That field is
        /// null if no run has ever queued a booking.
        /// </summary>
        public List<AfaBuchungEStG> GeteListToReorga(AfaZeitraum fibuZr, AfaBuchungEStG addedBuchung, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibubuchung) {
            CheckSetReorganisation(fibuZr, addedBuchung, wg, fibubuchung);
            return this.listReorga;
        }
		/// <summary>
		/// True when no booking is dated later than b, so a tie also counts as last. Deleted
		/// bookings count, and b need not be in the list.
		/// </summary>
		public bool IsLetzteBuchung(AfaBuchungEStG b) {
			foreach (var d in list) {
				if (d.Buchungsdatum > b.Buchungsdatum) {
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Sums AfaGebucht of the listed types dated exactly at zeitpunkt, plus Abgang and
        /// AbgangVollNachBIMOG from the first of the month up to zeitpunkt. Example: for zeitpunkt
        /// on the 31st of March, an Abgang of 300 on the 10th and an Abschreibung of 100 on the
        /// 31st give 400.
        /// </summary>
        public decimal GetAbschreibungBetrag(DateTime zeitpunkt) {
            decimal result = 0;
            if (this.list == null) {
                return 0;
            }
            var von = new DateTime(zeitpunkt.Year, zeitpunkt.Month, 1);

            foreach (var d in list) {
                if (d.Buchungsdatum.Date == zeitpunkt.Date) {
                    if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || 
                        d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang ||
                        d.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                        d.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG
                        ) {
                            result += d.AfaGebucht;
                            // Skips the month check, so a disposal dated exactly at zeitpunkt is
                            // counted once, not twice.
                            continue;
                    }
                }

                if (d.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                    d.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG) {
                    if (d.Buchungsdatum.Date >= von && d.Buchungsdatum.Date <= zeitpunkt.Date) {
                        result += d.AfaGebucht;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Indexes the stored order, which is sorted only after a sort has run. An out-of-range
        /// index or a null list gives null.
        /// </summary>
        public AfaBuchungEStG GetBuchungAtIndex(int index) {

            if (this.list == null || index < 0 || this.list.Count <= index) {
                return null;
            }

            return this.list[index];
        }

        public AfaBuchungEStG GetBuchungAtVorigemIndex(AfaBuchungEStG aktuelleBuchung) {

            // IndexOf gives -1 for a booking that is not in the list and 0 for the first one; both
            // yield null.
            int index = this.list.IndexOf(aktuelleBuchung);

            if (index < 1 || this.list.Count <= (index - 1)) {
                return null;
            }

            return this.list[index - 1];
        }

		/// <summary>
		/// Gibt an, ob die BilanzBuchungId bereits in die Collection eingebunden wurde.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool ExistsBuchungBilanz(long id) {
			// Scans the sorted collection and includes deleted bookings.
			foreach (var d in this) {
				if (d.BilanzBuchungId == id) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the last booking in sorted order within the range whose type is Zugang,
		/// ZugangSonderabschreibung, MinderungAHK, IAB_Minderung or Uebertragung. Deleted bookings
		/// count.
		/// </summary>
		internal AfaBuchungEStG FindLetztenZugangMinderungAHKMitIABMinderung(DateTime von, DateTime bis) {
			if (this.list == null) {
				return null;
			}
			AfaBuchungEStG found = null;
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
				if (d.AfaBuchungsart == AfaWgBuchungsart.Zugang || d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung ||
					d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHK || d.AfaBuchungsart == AfaWgBuchungsart.IAB_Minderung ||
                    d.AfaBuchungsart == AfaWgBuchungsart.Uebertragung) {
					// Buchungsdatum keeps its time part against the midnight bounds, so a booking
					// on bis after 00:00 is excluded.
					if (d.Buchungsdatum <= bis.Date && d.Buchungsdatum >= von.Date && list.IndexOf(d) >= indexBuchung) {
						found = d;
						indexBuchung = list.IndexOf(d);
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Same search as FindLetztenZugangMinderungAHKMitIABMinderung, but with
		/// AhkMinderungDurchSonderAbschreibung in place of MinderungAHK and Uebertragung.
		/// </summary>
		internal AfaBuchungEStG FindLetztenZugangMinderungAHK(DateTime von, DateTime bis) {
			if (this.list == null) {
				return null;
			}
			AfaBuchungEStG found = null;
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
                if (d.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                    d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung ||
                    d.AfaBuchungsart == AfaWgBuchungsart.IAB_Minderung ||
                    d.AfaBuchungsart == AfaWgBuchungsart.AhkMinderungDurchSonderAbschreibung) {
					if (d.Buchungsdatum <= bis.Date && d.Buchungsdatum >= von.Date && list.IndexOf(d) >= indexBuchung) {
						found = d;
						indexBuchung = list.IndexOf(d);
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Searches the types of FindLetztenZugangMinderungAHK plus MinderungAHKUmbuchungAfa.
		/// </summary>
		internal AfaBuchungEStG FindLetztenZugangMinderungAHKUmbuchung(DateTime von, DateTime bis) {
			if (this.list == null) {
				return null;
			}
			AfaBuchungEStG found = null;
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
				if (d.AfaBuchungsart == AfaWgBuchungsart.Zugang || d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung ||
                    d.AfaBuchungsart == AfaWgBuchungsart.AhkMinderungDurchSonderAbschreibung ||
                    d.AfaBuchungsart == AfaWgBuchungsart.IAB_Minderung || d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa) {
					if (d.Buchungsdatum <= bis.Date && d.Buchungsdatum >= von.Date && list.IndexOf(d) >= indexBuchung) {
						found = d;
						indexBuchung = list.IndexOf(d);
					}
				}
			}

			return found;
		}

        /// <summary>
        /// Returns the last MinderungAHKUmbuchungAfa in sorted order within the range.
        /// </summary>
        internal AfaBuchungEStG FindLetzteUmbuchung(DateTime von, DateTime bis) {
            if (this.list == null) {
                return null;
            }
            AfaBuchungEStG found = null;
            var indexBuchung = 0;
            if (!this.isSorted) {
                this.Sort();
            }
            foreach (var d in list) {
                if (d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa) {
                    if (d.Buchungsdatum <= bis.Date && d.Buchungsdatum >= von.Date && list.IndexOf(d) >= indexBuchung) {
                        found = d;
                        indexBuchung = list.IndexOf(d);
                    }
                }
            }

            return found;
        }

		/// <summary>
		/// Sums AfaGebucht of AbschreibungKalk bookings on the day of zeitpunkt, deleted ones
		/// included.
		/// </summary>
		internal decimal GetKalkAbschreibungBetrag(DateTime zeitpunkt) {
			decimal result = 0;
			if (this.list == null) {
				return 0;
			}
			foreach (var d in this.list) {
				if (d.Buchungsdatum.Date == zeitpunkt.Date) {
					if (d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk) {
						result += d.AfaGebucht;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds up the fractional parts of AfaLaufend. The cast truncates toward zero, so 123.45
		/// contributes 0.45 and -2.30 contributes -0.30. A value beyond the int range makes the
		/// cast throw OverflowException.
		/// </summary>
		internal decimal GetGlaettungsbetrag(DateTime von, DateTime bis) {
			decimal result = 0;
			foreach (var d in this) {
				if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk || d.AfaBuchungsart == AfaWgBuchungsart.Abgang || d.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG) {
					if (d.Buchungsdatum.Date >= von.Date) {
						if (d.Buchungsdatum.Date <= bis.Date) {
							result += (d.AfaLaufend - (int)d.AfaLaufend);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first booking with the Id in stored order, whether deleted or not.
		/// </summary>
		internal AfaBuchungEStG GetAfaBuchung(long id) {
			foreach (var buchung in this.list) {
				if (buchung.Id == id) {
					return buchung;
				}
			}
			return null;
		}

        /// <summary>
        /// Unlike GetJahresAbschreibungBetrag, this sums AfaGebucht and counts only bookings from
        /// Anlagenverwaltung. It also takes every Teilabgang without the month and remaining-life
        /// test.
        /// </summary>
        internal decimal GetJahresAbschreibungBetragGebucht(DateTime von, DateTime bis) {
            decimal result = 0;

            if (this.list == null) {
                return 0;
            }
            foreach (var d in this.list) {
                if (!d.Geloescht && von <= d.Buchungsdatum && bis >= d.Buchungsdatum && d.Buchungsherkunft == Buchungsarten.Anlagenverwaltung) {
                    if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang || d.AfaBuchungsart == AfaWgBuchungsart.FiktiveAbschreibung) {
                        result += d.AfaGebucht;
                    }
                }
            }
            return result;
        }

		/// <summary>
		/// The given type is excluded. The result is the last booking in sorted order on or before
		/// the day whose type differs from it, deleted bookings included.
		/// </summary>
		internal AfaBuchungEStG FindLetzeBuchungOneBa(DateTime datum, AfaWgBuchungsart afaWgBuchungsart) {
		AfaBuchungEStG found = null;
		if (this.list == null) {
			return null;
		}
		var indexBuchung = 0;
		if (!this.isSorted) {
			this.Sort();
		}
		foreach (var d in list) {
			if (d.Buchungsdatum <= datum.Date && list.IndexOf(d) >= indexBuchung && d.AfaBuchungsart != afaWgBuchungsart) {
				found = d;
				indexBuchung = list.IndexOf(d);
			}
		}
		return found;
	}

		/// <summary>
		/// Requires an AbschreibungselementeDIP annual booking at datum and returns null without
		/// one. Otherwise it returns the last booking in sorted order on or before the day, other
		/// than that annual booking.
		/// </summary>
		internal AfaBuchungEStG FindLetzeBuchungOhneJahresAfA(DateTime datum) {
			AfaBuchungEStG found = null;
			if (this.list == null) {
				return null;
			}
			var jabuchung = this.FindJahresAbschreibungsbuchung(datum, Buchungsarten.AbschreibungselementeDIP);
			if (jabuchung == null) {
				return null;
			}
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
				if (d.Buchungsdatum <= datum.Date && list.IndexOf(d) >= indexBuchung && d.Id != jabuchung.Id) {
					found = d;
					indexBuchung = list.IndexOf(d);
				}
			}
			return found;
		}

		/// <summary>
		/// Works like FindLetzeBuchungOneBa with a set: any booking whose type is in
		/// afaWgBuchungsarten is skipped. The set is enumerated once per candidate, so a lazy
		/// sequence is run again each time.
		/// </summary>
		internal AfaBuchungEStG FindLetzeBuchungOneBas(DateTime datum, IEnumerable<AfaWgBuchungsart> afaWgBuchungsarten) {
			AfaBuchungEStG found = null;
			if (this.list == null) {
				return null;
			}
			var computable = true;
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
				if (d.Buchungsdatum <= datum.Date && list.IndexOf(d) >= indexBuchung) {
					computable = true;
					foreach (var ba in afaWgBuchungsarten) {
						if (d.AfaBuchungsart == ba) {
							computable = false;
						}
					}
					if (computable) {
						found = d;
						indexBuchung = list.IndexOf(d);
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Returns the last non-deleted booking of exactly this type within the range, by sorted
		/// position.
		/// </summary>
		internal AfaBuchungEStG FindLetzeBuchung(DateTime beginn, DateTime ende, AfaWgBuchungsart buchungsart) {
			AfaBuchungEStG found = null;
			if (this.list == null) {
				return null;
			}
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
				if (!d.Geloescht && d.AfaBuchungsart == buchungsart) {
					if (d.Buchungsdatum >= beginn.Date && d.Buchungsdatum <= ende.Date && list.IndexOf(d) >= indexBuchung) {
						found = d;
						indexBuchung = list.IndexOf(d);
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Returns null rather than an empty list when nothing is stored. It does not sort,
		/// compares full date and time, and drops bookings whose type is in the given set.
		/// </summary>
		public List<AfaBuchungEStG> FindBuchungenOneBas(DateTime start, DateTime ende, IEnumerable<AfaWgBuchungsart> afaWgBuchungsarten) {
			if (this.list == null) {
				return null;
			}
			var isbuchung = true;
			List<AfaBuchungEStG> result = new List<AfaBuchungEStG>();
			foreach (var d in list) {
				if (d.Buchungsdatum >= start && d.Buchungsdatum <= ende) {
					isbuchung = true;
					foreach (var ba in afaWgBuchungsarten) {
						if (d.AfaBuchungsart == ba) {
							isbuchung = false;
						}
					}
					if (isbuchung) {
						result.Add(d);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the last Uebertragung in sorted order within the range; deleted bookings count.
		/// </summary>
		internal AfaBuchungEStG FindLetztenUebertragWg(DateTime dtBeginn, DateTime dtEnde) {
			AfaBuchungEStG found = null;
			var indexBuchung = 0;
			if (!this.isSorted) {
				this.Sort();
			}
			foreach (var d in list) {
				if (d.AfaBuchungsart == AfaWgBuchungsart.Uebertragung && d.Buchungsdatum <= dtEnde.Date && d.Buchungsdatum >= dtBeginn.Date && list.IndexOf(d) >= indexBuchung) {
					found = d;
					indexBuchung = list.IndexOf(d);
				}
			}
			return found;
		}

		/// <summary>
		/// Returns the first match in stored order, comparing whole days, with deleted bookings
		/// included. CheckHasAbschreibungImTeilabgangMonat relies on it.
		/// </summary>
		internal AfaBuchungEStG FindBuchung(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart) {
			if (this.list == null) {
				return null;
			}
			foreach (var d in list) {
				if (d.Buchungsdatum.Date >= dtBeginn.Date) {
					if (d.Buchungsdatum.Date <= dtEnde.Date) {
						if (d.AfaBuchungsart == afaWgBuchungsart) {
							return d;
						}
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Lazy: the filter runs over the stored order while the caller iterates. Changing the list
        /// during that time makes List throw.
        /// </summary>
        internal IEnumerable<AfaBuchungEStG> FindBuchungen(DateTime dtBeginn, DateTime dtEnde, AfaWgBuchungsart afaWgBuchungsart) {
            if (this.list == null) {
                yield break;
            }
            foreach (var d in list) {
                if (d.Buchungsdatum.Date >= dtBeginn.Date) {
                    if (d.Buchungsdatum.Date <= dtEnde.Date) {
                        if (d.AfaBuchungsart == afaWgBuchungsart) {
                            yield return d;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Starts from the last booking on or before ende, which sorts the list first if needed,
		/// and uses it as the base of the report booking. With no such booking the result is null.
		/// </summary>
		internal AfaBerichtsBuchung GetVerdichteteBuchung(DateTime start, DateTime ende, AfaWirtschaftsgut basisWirtschaftsgut) {
			var baEndeZeitraum = this.FindLetzeBuchung(ende);
			if (baEndeZeitraum == null) {
				return null;
			}

            // bei Vollabgang vor Beginn des Zeitraums unberücksichtigt lassen
            if ((baEndeZeitraum.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                    baEndeZeitraum.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG) &&
                    baEndeZeitraum.Buchungsdatum < start) {
					return null;
			}
			// The base booking is excluded by Id from the sums below.
			var buchung = new AfaBerichtsBuchung(null, baEndeZeitraum);

			// This loop does not test Geloescht, and the first two blocks look at bookings of any
			// date.
			foreach (var d in list) {
				// For each Teilabgang or Abgang, whatever its date, AfaAbgaengeWj is recomputed to
				// the same range total and the suffix is overwritten. The last such booking in
				// stored order therefore decides between (T) and (V).
				if (d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang || d.AfaBuchungsart == AfaWgBuchungsart.Abgang) {
					buchung.AfaAbgaengeWj = this.GetAfaAbgaenge(start, ende);
					if (d.Buchungsdatum.Date >= start && d.Buchungsdatum <= ende) {
						buchung.DtErloesErtrag = d.Buchungsdatum;
					}
					buchung.TeilVollabgangKuerzel = (d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang ? "(T)" : "(V)");
				}
                if ((d.AfaBuchungsart == AfaWgBuchungsart.IndividuelleBeginn && !basisWirtschaftsgut.IsUnterjaehrigerAltbestandSb) ||
                        d.AfaBuchungsart == AfaWgBuchungsart.ZugangAltbestand) {
                    // Only when this booking carries no RestbuchwertBeginnWj of its own is its
                    // BuchwertAktuell taken as the opening value.
                    if (d.RestbuchwertBeginnWj == 0 && d.Buchungsdatum >= start && d.Buchungsdatum <= ende) {
                        buchung.RestbuchwertBeginnWj = d.BuchwertAktuell;
                    }
                }
				if (d.Buchungsdatum.Date >= start && d.Buchungsdatum <= ende && d.Id != baEndeZeitraum.Id) {
					buchung.AbgangRestbuchwert += d.AbgangRestbuchwert;

					// Negative deductions are left out, and Zuschuss deductions are also summed
					// separately.
					if (d.AHKAbzugsbetrag >= 0) {
						buchung.AHKAbzugsbetrag += d.AHKAbzugsbetrag;
                        if (d.GrundAhkAbzug == AfaGrundAhkAbzug.Zuschuss) {
                            buchung.AHKAbzugsbetragZuschuss += d.AHKAbzugsbetrag;
                        }
					}
                    if (d.KorrekturBilMoG != 0) {
                        buchung.KorrekturBilMoG += d.KorrekturBilMoG;
                    }
					if (d.AfaBuchungsart == AfaWgBuchungsart.AlterVSystemFuerUmstellung || d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa) {
						buchung.Umbuchung += d.Umbuchung;
						buchung.AfaKumUmbuchung += d.AfaKumUmbuchung;
                    } 
					buchung.SAfaLfd += d.SAfaLfd;
                    // A Teilabgang adds AfaLaufend here only when it has remaining months and no
                    // Abschreibung in its month. One with MonateRestnutzung zero is added further
                    // down. One with negative months, or with such an Abschreibung, adds nothing.
                    if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.JahresAbSchreibung ||
                        d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                        (d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang && d.MonateRestnutzung > 0 && this.CheckHasAbschreibungImTeilabgangMonat(d.Buchungsdatum) != true)) {
						buchung.AfaLaufend += d.AfaLaufend;
					}
                    // Zugang is summed for every type except Abschreibung, AbschreibungKalk and
                    // SonderAbsetzung.
                    if (d.AfaBuchungsart != AfaWgBuchungsart.Abschreibung &&
                        d.AfaBuchungsart != AfaWgBuchungsart.AbschreibungKalk &&
                        d.AfaBuchungsart != AfaWgBuchungsart.SonderAbsetzung) {
						buchung.Zugang += d.Zugang;
					}
					buchung.ZuschreibungenWj += d.ZuschreibungenWj;
					buchung.Abgang += d.Abgang;
					if (d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
                        if (d.MonateRestnutzung == 0) {
                            buchung.AfaLaufend += d.AfaLaufend;
                        }
						buchung.AufwandErloes += d.AufwandErtrag;
						buchung.AhkHistAbgang += d.Abgang;
					}
					// A full Abgang overwrites AhkHistAbgang with the original cost instead of
					// adding to it, and its date replaces DtErloesErtrag.
					if (d.AfaBuchungsart == AfaWgBuchungsart.Abgang) {
						buchung.AhkHistAbgang = d.AHKUrspruenglich;
						buchung.AufwandErloes += d.AufwandErtrag;
						buchung.DtErloesErtrag = d.Buchungsdatum;
					}
				}
			}

			return buchung;
		}

		/// <summary>
		/// Totals AfaAbgaengeWj over Abgang and Teilabgang in the range, with inclusive bounds and
		/// time part, walking sorted order.
		/// </summary>
		private decimal GetAfaAbgaenge(DateTime start, DateTime ende) {
			decimal result = 0;
			foreach (var d in this) {
				if (start <= d.Buchungsdatum && d.Buchungsdatum <= ende) {
					if (d.AfaBuchungsart == AfaWgBuchungsart.Abgang || d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
						result += d.AfaAbgaengeWj;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Sorts in place with one of three orderings chosen for each pair, then sets isSorted.
		/// List.Sort is not stable, so pairs that compare equal may swap.
		/// </summary>
		private void Sort() {
            if (this.list == null) {
                return;
            }

            this.list.Sort(delegate (AfaBuchungEStG x, AfaBuchungEStG y) {
                // Null entries sort first.
                if (x == null && y != null) {
                    return -1;
                } else if (x != null && y == null) {
                    return 1;
                } else if (x == null && y == null) {
                    return 0;
                } else {
                    int result;

                    // These five types have sort index 0. They therefore precede any type with a
                    // positive index regardless of date, and they tie with other index-0 types.
                    if (x.AfaBuchungsart == AfaWgBuchungsart.Registrierung ||
                            y.AfaBuchungsart == AfaWgBuchungsart.Registrierung ||
                            x.AfaBuchungsart == AfaWgBuchungsart.ZugangAltbestand ||
                            y.AfaBuchungsart == AfaWgBuchungsart.ZugangAltbestand ||
                            x.AfaBuchungsart == AfaWgBuchungsart.IndividuelleBeginn ||
                            y.AfaBuchungsart == AfaWgBuchungsart.IndividuelleBeginn ||
                            x.AfaBuchungsart == AfaWgBuchungsart.AlterVSystemFuerUmstellung||
                            y.AfaBuchungsart == AfaWgBuchungsart.AlterVSystemFuerUmstellung || 
                            x.AfaBuchungsart == AfaWgBuchungsart.ZugangFolgebilanz ||
                            y.AfaBuchungsart == AfaWgBuchungsart.ZugangFolgebilanz) {
                        result = GetSortIndex(x.AfaBuchungsart).CompareTo(GetSortIndex(y.AfaBuchungsart));
                    } else if (x.AfaBuchungsart != AfaWgBuchungsart.Zugang &&
                               y.AfaBuchungsart != AfaWgBuchungsart.Zugang &&
                               x.AfaBuchungsart != AfaWgBuchungsart.ZugangSonderabschreibung &&
                               y.AfaBuchungsart != AfaWgBuchungsart.ZugangSonderabschreibung &&
                               x.AfaBuchungsart != AfaWgBuchungsart.MinderungAHKUmbuchungAfa &&
                               y.AfaBuchungsart != AfaWgBuchungsart.MinderungAHKUmbuchungAfa &&
                               x.AfaBuchungsart != AfaWgBuchungsart.IAB_Minderung &&
                               y.AfaBuchungsart != AfaWgBuchungsart.IAB_Minderung) {

                        result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                        if (result == 0) {
                            result = GetSortIndex(x.AfaBuchungsart).CompareTo(GetSortIndex(y.AfaBuchungsart));
                            if (result == 0) {
                                result = x.Id.CompareTo(y.Id);
                            }
                        }

                    } else {
                        // This applies only with an owner asset whose AfaArtKurzHb is not
                        // SonderAfa_ohne_DIP. A negative MinderungAHKUmbuchungAfa on either side
                        // then falls back to date, sort index and Id.
                        if (this.ownerWirtschaftsgut != null && this.ownerWirtschaftsgut.AfaArtKurzHb != ArtenAfa.SonderAfa_ohne_DIP) {
                            // Wenn eine Sonderabsetzung zu einer Anschaffungskostenminderung-Umbuchung AfA (SAfa zu AK) führt und alle 3 Buchungen
                            // am 1.1.2019 datiert sind, dann soll bei einer zweiten Generierung oder der Änderung des Buchdatum weder die Minderung
                            // noch die AfA Umbuchung ans Ende sortiert werden.
                            if ((x.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa && x.Umbuchung < 0) ||
                                    (y.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa && y.Umbuchung < 0)) {
                                result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                                if (result == 0) {
                                    result = GetSortIndex(x.AfaBuchungsart).CompareTo(GetSortIndex(y.AfaBuchungsart));
                                    if (result == 0) {
                                        result = x.Id.CompareTo(y.Id);
                                    }

                                }
                                return result;
                            }
                        }
                        // Period step. Equal ZeitraumEst gives 0, and so does an x without
                        // ZeitraumEst that lies in the same Mandant period as y; without a Mandant
                        // it is also 0. An x without ZeitraumEst in a different period gives -1 at
                        // this step, and y.ZeitraumEst is not read.
                        if (x.ZeitraumEst == 0) {
							if (this.afaMandant == null) {
								result = 0;
							} else {
								result = (AfaZeitraum.IsSameZeitraum(this.afaMandant.ZeitraumCollection, x.Buchungsdatum, y.Buchungsdatum) == true ? 0 : -1 );
							}
                        } else {
                            result = x.ZeitraumEst.CompareTo(y.ZeitraumEst);
                        }
                        if (result != 0) {
                            // Outside EStG mode, the fiscal periods decide the order by their
                            // start date, with the temporary periods as fallback. If either date
                            // has no period, the assessment years or else the booking dates decide.
                            if (this.afaMandant != null && this.afaMandant.IsEStModus == false && this.afaMandant.ZeitraumCollection != null) {
                                var xZeitraum = this.afaMandant.ZeitraumCollection.GetZeitraumByDate(x.Buchungsdatum);
                                if (xZeitraum == null) { xZeitraum = this.afaMandant.TempZeitraumCollection.GetZeitraumByDate(x.Buchungsdatum); }
                                var yZeitraum = this.afaMandant.ZeitraumCollection.GetZeitraumByDate(y.Buchungsdatum);
                                if (yZeitraum == null) { yZeitraum = this.afaMandant.TempZeitraumCollection.GetZeitraumByDate(y.Buchungsdatum); }
                                if (xZeitraum != null && yZeitraum != null) {
                                    result = xZeitraum.Beginn.CompareTo(yZeitraum.Beginn);
                                } else if (x.ZeitraumEst == 0) {
                                    result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                                }
                            } else {
                                // In EStG mode, or without a Mandant or periods, calendar years
                                // decide. Equal years fall through to the sort index below.
                                result = x.Buchungsdatum.Year.CompareTo(y.Buchungsdatum.Year);
                            }
                        }

                        // Within one period the sort index is compared before the date. Example: a
                        // Zugang (4) on the 1st of November sorts before a Teilabgang (7) on the
                        // 1st of May with the same ZeitraumEst.
                        if (result == 0) {
                            result = GetSortIndex(x.AfaBuchungsart).CompareTo(GetSortIndex(y.AfaBuchungsart));
                            if (result == 0) {
                                result = x.Buchungsdatum.CompareTo(y.Buchungsdatum);
                                if (result == 0) {
                                    // When either side has Id 0 the Id comparison is reversed. For example,
                                    // x.Id 5 against y.Id 0 gives -1, so x comes first.
                                    if (y.Id == 0 || x.Id == 0) {
                                        result = y.Id.CompareTo(x.Id);
                                    } else {
                                        result = x.Id.CompareTo(y.Id);
                                    }
                                }
                            }
                        }
                    }
                    return result;
                }
            });

			this.isSorted = true;
		}

		/// <summary>
		/// Rebuilds listReorga after an unconditional sort. Each non-deleted booking is checked
		/// twice. The first check applies rules keyed on the type of fibubuchung when
		/// InFibuGeloescht is set; the second applies rules keyed on the type of addedBuchung.
		/// AddItemToUpdate keeps each Id only once.
		/// </summary>
		private void CheckSetReorganisation(AfaZeitraum fibzZr, AfaBuchungEStG addedBuchung, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibubuchung) {
			if (this.listReorga != null) {
				this.listReorga.Clear();
			}
			// The IndexOf comparisons below depend on sorted positions.
			this.Sort();

			foreach (var d in list) {
				if (!d.Geloescht) {
					if (fibubuchung.InFibuGeloescht) {
						if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.SonderAbsetzung) {
							// For a SonderAbsetzung, this queues depreciation and
							// EinheitGliederung bookings from its date to the period end.
							if ((d.Buchungsdatum >= fibubuchung.Datum && d.Buchungsdatum <= fibzZr.Ende) &&
                                    (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk || d.AfaBuchungsart == AfaWgBuchungsart.EinheitGliederung)) {
								this.AddItemToUpdate(d);
							}
						} else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.AhkMinderungDurchSonderAbschreibung) {
							// For AhkMinderungDurchSonderAbschreibung, this queues every booking
							// on or after its day.
							if (d.Buchungsdatum.Date >= fibubuchung.Datum.Date) {
								this.AddItemToUpdate(d);
							}
						} else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang ||
													fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG) {
							// For a disposal, this queues Abschreibung, AbschreibungKalk and
							// Teilabgang bookings within its calendar month.
							if (d.Buchungsdatum >= new DateTime(fibubuchung.Datum.Year, fibubuchung.Datum.Month, 1) &&
													d.Buchungsdatum <= new DateTime(fibubuchung.Datum.Year, fibubuchung.Datum.Month, DateTime.DaysInMonth(fibubuchung.Datum.Year, fibubuchung.Datum.Month))) {
									if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                            d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                                        d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
									this.AddItemToUpdate(d);
								}
							}
						} else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa && d.Buchungsdatum >= fibzZr.Beginn && d.Buchungsdatum <= fibzZr.Ende && d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung) {
							// For MinderungAHKUmbuchungAfa, this queues Abschreibung bookings in
							// the period, but only when wg's collection holds an
							// AbschreibungselementeDIP annual booking at the period end.
							if (wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(fibzZr.Ende, Buchungsarten.AbschreibungselementeDIP) != null) {
								this.AddItemToUpdate(d);
							}
						} else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abschreibung || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.AbschreibungKalk) {
                            // For a depreciation, this queues disposals, MinderungAHKUmbuchungAfa
                            // and Teilabgang bookings from its day on, plus Abschreibung bookings
                            // that carry a BilanzBuchungId.
                            if (d.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                                    d.AfaBuchungsart == AfaWgBuchungsart.AbgangVollNachBIMOG ||
                                    d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa ||
                                    d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
								if (d.Buchungsdatum.Date >= fibubuchung.Datum.Date) {
									this.AddItemToUpdate(d);
								}
							} else if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && d.BilanzBuchungId > 0) {
								if (d.Buchungsdatum.Date >= fibubuchung.Datum.Date) {
									this.AddItemToUpdate(d);
								}
							}
						} else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang || fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung) {
							// For a Zugang, this queues the period's depreciation and Teilabgang
							// bookings, and the added booking itself when it is a Zugang.
							if (d.Buchungsdatum >= fibzZr.Beginn && d.Buchungsdatum <= fibzZr.Ende) {
                                if (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                        d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                                        d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) {
									this.AddItemToUpdate(d);
								} else if (d.Id == addedBuchung.Id &&
                                        (d.AfaBuchungsart == AfaWgBuchungsart.Zugang || d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung)) {
									this.AddItemToUpdate(d);
								}
							}
						} else if (fibubuchung.AfaWgBuchungsart == AfaWgBuchungsart.Uebertragung) {
							// For an Uebertragung, this queues the period's Zugang and
							// Uebertragung bookings.
							if (d.Buchungsdatum >= fibzZr.Beginn && d.Buchungsdatum <= fibzZr.Ende) {
                                if (d.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                                        d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung ||
                                        d.AfaBuchungsart == AfaWgBuchungsart.Uebertragung) {
									this.AddItemToUpdate(d);
								}
							}
						}
					}
                    // Second rule set, for added bookings of any type except the five listed. A
                    // booking is queued when it sorts after addedBuchung and is not dated before
                    // it, or when addedBuchung is a Registrierung and wg.UseBeginnAbschreibungSb
                    // is set. If addedBuchung is not in the list, IndexOf gives -1 and the
                    // position test passes for every booking.
                    if (addedBuchung.AfaBuchungsart != AfaWgBuchungsart.Zugang && addedBuchung.AfaBuchungsart != AfaWgBuchungsart.ZugangSonderabschreibung &&
                            addedBuchung.AfaBuchungsart != AfaWgBuchungsart.Uebertragung && addedBuchung.AfaBuchungsart != AfaWgBuchungsart.IAB_Minderung &&
                            addedBuchung.AfaBuchungsart != AfaWgBuchungsart.MinderungAHKUmbuchungAfa) {
						if (d.Buchungsdatum >= addedBuchung.Buchungsdatum || (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Registrierung && wg.UseBeginnAbschreibungSb)) {
							if (this.list.IndexOf(d) > this.list.IndexOf(addedBuchung)) {
                                if (d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk) {
                                    // An AbschreibungKalk at the period end is not queued when the
                                    // added booking is an Abschreibung at the same period end. The
                                    // continue also skips the MinderungAHK rule below.
                                    if (d.Buchungsdatum.Date == fibzZr.Ende.Date && addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung) {
                                        if (addedBuchung.Buchungsdatum.Date == fibzZr.Ende.Date) {
                                            continue;
                                        }
                                    }
                                }
								this.AddItemToUpdate(d);
								continue;
							}
						}
						// A MinderungAHK dated after the acquisition period queues every booking
						// that reaches this line.
						if (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.MinderungAHK && addedBuchung.Buchungsdatum > wg.Anschaffungszeitraum.Ende) {
							this.AddItemToUpdate(d);
						}
					} else {
                        // && binds tighter than ||, so the condition has two groups. The first is:
                        // not an assessment year, with d in both the period and the acquisition
                        // period. The second is: an assessment year, with d.ZeitraumEst equal to
                        // it and to that of the acquisition booking.
                        if (!fibzZr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(fibzZr, d.Buchungsdatum) && wg.Anschaffungszeitraum != null && AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, d.Buchungsdatum) || fibzZr.IsVeranlagungsjahr && d.ZeitraumEst == fibzZr.Veranlagungsjahr && d.ZeitraumEst == wg.AnschaffungsbuchungSb.ZeitraumEst) {
                            // Inside that window, Registrierung, AlterVSystemFuerUmstellung,
                            // ZugangFolgebilanz and the added booking itself are skipped. A
                            // booking must be dated from the acquisition date on and sort after
                            // addedBuchung. It must also be dated no earlier than addedBuchung, be
                            // an earlier-dated booking of the listed depreciation types, or form
                            // one of the listed type pairs with addedBuchung.
                            if (d.AfaBuchungsart != AfaWgBuchungsart.Registrierung && d.AfaBuchungsart != AfaWgBuchungsart.AlterVSystemFuerUmstellung && d.AfaBuchungsart != AfaWgBuchungsart.ZugangFolgebilanz && d.Id != addedBuchung.Id
									&& d.Buchungsdatum >= wg.Anschaffungsdatum && this.list.IndexOf(d) > this.list.IndexOf(addedBuchung) && (addedBuchung.Buchungsdatum <= d.Buchungsdatum ||
                                                        (addedBuchung.Buchungsdatum >= d.Buchungsdatum &&
                                                        (d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                                        d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
                                                        d.AfaBuchungsart == AfaWgBuchungsart.EinheitGliederung ||
                                                        d.AfaBuchungsart == AfaWgBuchungsart.Arbeitsspeicher ||
                                                        d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa)) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung && d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebertragung && d.AfaBuchungsart == AfaWgBuchungsart.Zugang) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebertragung && d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung))) {
									this.AddItemToUpdate(d);
								}
							} else if (d.Id != addedBuchung.Id && d.Buchungsdatum >= fibzZr.Beginn &&
                                    d.Geloescht == false &&
                                    d.Id > 0 && d.Id != addedBuchung.Id &&
							d.Buchungsdatum >= wg.Anschaffungsdatum && this.list.IndexOf(d) > this.list.IndexOf(addedBuchung) &&
							(addedBuchung.Buchungsdatum <= d.Buchungsdatum ||
							(addedBuchung.Buchungsdatum >= d.Buchungsdatum &&
							(d.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
							d.AfaBuchungsart == AfaWgBuchungsart.AbschreibungKalk ||
							d.AfaBuchungsart == AfaWgBuchungsart.EinheitGliederung ||
							d.AfaBuchungsart == AfaWgBuchungsart.Arbeitsspeicher ||
                            d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHK ||
                            d.AfaBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchungAfa ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang && d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung && d.AfaBuchungsart == AfaWgBuchungsart.Teilabgang) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebertragung && d.AfaBuchungsart == AfaWgBuchungsart.Zugang) ||
                                                        (addedBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebertragung && d.AfaBuchungsart == AfaWgBuchungsart.ZugangSonderabschreibung)
                                                        )))) {
								this.AddItemToUpdate(d);
							}
						}
				}
			}
		}

		/// <summary>
		/// Deduplicates by Id, so of several unsaved bookings with Id 0 only the first is queued.
		/// </summary>
		private void AddItemToUpdate(AfaBuchungEStG item) {
			if (this.listReorga == null) {
				this.listReorga = new List<AfaBuchungEStG>();
			}
			if (!this.listReorga.Exists(f => f.Id == item.Id)) {
				this.listReorga.Add(item);
			}
			return;
		}

		/// <summary>
		/// Tie-break rank used by Sort. Aktivierung and any type not in the switch rank 0 like
		/// Registrierung, and EinheitGliederung and Arbeitsspeicher rank last.
		/// </summary>
		public int GetSortIndex(AfaWgBuchungsart buchart) {
			var result = 0;
			switch (buchart) {
                case AfaWgBuchungsart.Registrierung:
                case AfaWgBuchungsart.Aktivierung:
                case AfaWgBuchungsart.ZugangAltbestand:
                case AfaWgBuchungsart.IndividuelleBeginn:
                case AfaWgBuchungsart.AlterVSystemFuerUmstellung:
                case AfaWgBuchungsart.ZugangFolgebilanz:
					result = 0;
					break;
				case AfaWgBuchungsart.AhkMinderungDurchSonderAbschreibung:
					result = 1;
					break;
				case AfaWgBuchungsart.IAB_Minderung:
					result = 2;
					break;
				case AfaWgBuchungsart.Uebertragung:
					result = 3;
					break;
				case AfaWgBuchungsart.Zugang:
				case AfaWgBuchungsart.ZugangSonderabschreibung:
					result = 4;
					break;
				case AfaWgBuchungsart.MinderungAHKUmbuchungAfa:
					result = 5;
					break;
				case AfaWgBuchungsart.MinderungAHK:
					result = 6;
					break;
				case AfaWgBuchungsart.Teilabgang:
					result = 7;
					break;
				case AfaWgBuchungsart.Abgang:
				case AfaWgBuchungsart.AbgangVollNachBIMOG:
					result = 8;
					break;
				case AfaWgBuchungsart.SonderAbsetzung:
					result = 9;
					break;
				case AfaWgBuchungsart.Abschreibung:
				case AfaWgBuchungsart.JahresAbSchreibung:
				case AfaWgBuchungsart.AbschreibungKalk:
					result = 10;
					break;
				case AfaWgBuchungsart.FiktiveAbschreibung:
					result = 11;
					break;
				case AfaWgBuchungsart.EinheitGliederung:
					result = 98;
					break;
				case AfaWgBuchungsart.Arbeitsspeicher:
					result = 99;
					break;
			}
			return result;
		}

	}
}
