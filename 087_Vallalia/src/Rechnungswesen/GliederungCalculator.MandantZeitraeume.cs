/*
 * Builds the evaluation periods for the current Mandant and turns them into Gliederungswerte.
 * Mandant, Wirtschaftsjahre, Kontenpläne and Sachkonten are loaded on demand and cached in fields
 * shared across the partial class (mandantPg, mandantenPg, sachkontenKanzlei), and each loader
 * checks CancellationToken before it works. GetMandantenZeitraeume finds the Wirtschaftsjahr that
 * contains the Stichtag and walks back through the years before it, emitting one CalcZeitraum per
 * KontenwertArt, optionally split into months. GetZeitraeume and GetZeitraeumeStichtag copy each
 * of those periods once for every extra Mandant. The list overload of GetPositionswerte loads
 * every period, collects AfA positions, then adds values from OnTop Verbund Gliederungen, the own
 * Gliederung and the remaining Verbund Gliederungen, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Vallalia.Anlag.Lib;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	public partial class GliederungCalculator : IDisposable
	{
		/// <summary>
		/// Returns the Kreditor Personenkonten of one Mandant as of the Stichtag, without caching.
		/// The result records when it was built and the Stichtag it belongs to, so later code can
		/// tell which point in time the accounts reflect.
		/// </summary>
		protected virtual PersonenkontoSimpleList LoadMandantKreditoren(ManagerPool managerPool, long mandantId, DateTime stichtag)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			CancellationToken.ThrowIfCancellationRequested();
			// The initializer assigns into the existing KontenDate indexer rather than replacing
			// it; Angelegt gets the current clock time and StichtagZeitraumsdaten the passed date.
			return new PersonenkontoSimpleList(managerPool.GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(mandantId, KontenTypen.Kreditor, stichtag, CancellationToken).Values)
			{
				KontenDate = 
				{
					[KontenDatesTypes.Angelegt] = DateTime.Now,
					[KontenDatesTypes.StichtagZeitraumsdaten] = stichtag
				}
			};
		}

		/// <summary>
		/// Returns the Mandant from the cache, or loads and caches it, then makes sure its
		/// Wirtschaftsjahre and Rechtsform are present. A null result from LoadMandant is cached
		/// too, so an unknown id is not queried again; in that case the follow-up loading is
		/// skipped and null is returned.
		/// </summary>
		public Mandant CheckLoadMandant(ManagerPool managerPool, long mandantId)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			Mandant value;
			// The own Mandant is held in mandantPg as well, and GetMandantenZeitraeume and
			// GetPositionswerte read it from that field. It is also put into mandantenPg so that
			// lookups by id find the same instance.
			if (mandantId == mandantPgId)
			{
				if (mandantPg == null)
				{
					mandantPg = LoadMandant(managerPool, mandantId);
				}
				value = mandantPg;
				if (!mandantenPg.ContainsKey(mandantId))
				{
					mandantenPg.Add(mandantId, value);
				}
			}
			else if (!mandantenPg.TryGetValue(mandantId, out value))
			{
				value = LoadMandant(managerPool, mandantId);
				mandantenPg.Add(mandantId, value);
			}
			if (value != null)
			{
				CancellationToken.ThrowIfCancellationRequested();
				// The Loaded flags make these calls run only once per Mandant. The Kontenpläne
				// call below has no such guard and runs on every call while Wirtschaftsjahre
				// exist.
				if (!value.WirtschaftsjahreLoaded)
				{
					managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(value, CancellationToken);
				}
				if (!value.MandantRechtsformLoaded)
				{
					managerPool.GetManager<MandantManager>().LoadRechtsform(value);
				}
				if (value.Wirtschaftsjahre.Count > 0)
				{
					managerPool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(value.Wirtschaftsjahre, false);
				}
			}
			return value;
		}

		/// <summary>
		/// Loads a single Mandant through the bulk dictionary loader and returns null when the id
		/// is not in the result.
		/// </summary>
		protected virtual Mandant LoadMandant(ManagerPool managerPool, long mandantId)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			CancellationToken.ThrowIfCancellationRequested();
			if (!managerPool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[1] { mandantId }).TryGetValue(mandantId, out var value))
			{
				value = null;
			}
			return value;
		}

		/// <summary>
		/// Lazily loads the Kanzlei Sachkonten archive once and keeps it in sachkontenKanzlei.
		/// Kontenzuordnungen are added only when a caller first asks for them.
		/// </summary>
		private void CheckLoadSachkontenKanzlei(ManagerPool managerPool, bool withKontenzuordnung)
		{
			CancellationToken.ThrowIfCancellationRequested();
			if (sachkontenKanzlei == null)
			{
				SachkontenManager manager = managerPool.GetManager<SachkontenManager>();
				sachkontenKanzlei = manager.LoadSachkontenArchiv(ArchivKennzeichnen.Kanzlei, CancellationToken);
			}
			// The flag is set even for an empty archive, so an empty result is not queried again.
			if (!sachkontenKanzleiKontenzuordnungLoaded & withKontenzuordnung)
			{
				if (sachkontenKanzlei.Count > 0)
				{
					managerPool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkontenKanzlei, false);
				}
				sachkontenKanzleiKontenzuordnungLoaded = true;
			}
		}

		/// <summary>
		/// Uses Kontenwert.None and whole-year periods; see the full overload.
		/// </summary>
		public Gliederungswerte GetPositionswerte(ManagerPool managerPool, DateTime stichtag, IEnumerable<KontenwertArt> wertArten, int anzahlVorjahre, GliederungswerteListenTypen listenTyp)
		{
			return GetPositionswerte(managerPool, stichtag, wertArten, anzahlVorjahre, listenTyp, Kontenwert.None);
		}

		public Gliederungswerte GetPositionswerte(ManagerPool managerPool, DateTime stichtag, IEnumerable<KontenwertArt> wertArten, int anzahlVorjahre, GliederungswerteListenTypen listenTyp, Kontenwert kontenwert)
		{
			return GetPositionswerte(managerPool, stichtag, wertArten, anzahlVorjahre, monate: false, listenTyp, kontenwert);
		}

		/// <summary>
		/// Builds whole-Wirtschaftsjahr periods for the current and up to anzahlVorjahre earlier
		/// years, optionally split into months, and evaluates them. The Stichtag is cut to its date
		/// part first, so the time of day does not affect which Wirtschaftsjahr is chosen.
		/// </summary>
		public Gliederungswerte GetPositionswerte(ManagerPool managerPool, DateTime stichtag, IEnumerable<KontenwertArt> wertArten, int anzahlVorjahre, bool monate, GliederungswerteListenTypen listenTyp, Kontenwert kontenwert)
		{
			if (wertArten == null)
			{
				throw new ArgumentNullException("wertArten");
			}
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			stichtag = stichtag.Date;
			long KnPlan;
			// KnPlan receives the Kontenplan number of the Stichtag's Wirtschaftsjahr, or 0 when
			// no year or Kontenplan was found.
			List<CalcZeitraum> mandantenZeitraeume = GetMandantenZeitraeume(managerPool, stichtag, bisStichtag: false, anzahlVorjahre, bisStichtagVorjahre: false, monate, wertArten, kontenwert, out KnPlan);
			return GetPositionswerte(managerPool, stichtag, mandantenZeitraeume, KnPlan, listenTyp);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private List<CalcZeitraum> GetMandantenZeitraeume(ManagerPool managerPool, DateTime stichtag, bool bisStichtag, int anzahlVorjahre, bool bisStichtagVorjahre, bool monate, IEnumerable<KontenwertArt> wertArten, Kontenwert kontenwert, out long kontenplan)
		{
			List<CalcZeitraum> list = new List<CalcZeitraum>();
			CheckLoadMandant(managerPool, mandantPgId);
			kontenplan = 0L;
			// Picks the first non-deleted Wirtschaftsjahr whose range contains the Stichtag. If
			// there is none, the method returns an empty list and kontenplan stays 0.
			Wirtschaftsjahr Wj = mandantPg.Wirtschaftsjahre.Find((Wirtschaftsjahr item) => !item.Geloescht && item.Beginndatum <= stichtag && item.Endedatum >= stichtag);
			if (Wj != null)
			{
				if (!Wj.KontenplanLoaded && Wj.KontenplanId > 0)
				{
					managerPool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(Wj, false);
				}
				if (Wj.Kontenplan != null)
				{
					kontenplan = Wj.Kontenplan.Nummer;
				}
				// The periods are grouped per KontenwertArt: the current year first, then its
				// earlier years, and then the next KontenwertArt repeats the walk from Wj.
				foreach (KontenwertArt wertArt in wertArten)
				{
					if (monate)
					{
						list.AddRange(GetMonate(Wj.Beginndatum, bisStichtag ? stichtag : Wj.Endedatum, wertArt, kontenwert));
					}
					else
					{
						list.Add(new CalcZeitraum(Wj.Beginndatum, bisStichtag ? stichtag : Wj.Endedatum, wertArt, kontenwert));
					}
					Wirtschaftsjahr Vj = Wj;
					for (int i = 1; i <= anzahlVorjahre; i++)
					{
						// The earlier year is the one that contains the day before the current
						// year's Beginndatum. A gap or a deleted year ends the walk early, so
						// fewer than anzahlVorjahre years may be returned.
						DateTime dtEndeVj = Vj.Beginndatum.AddDays(-1.0).Date;
						Vj = mandantPg.Wirtschaftsjahre.Find((Wirtschaftsjahr item) => !item.Geloescht && item.Beginndatum <= dtEndeVj && item.Endedatum >= dtEndeVj);
						if (Vj == null)
						{
							break;
						}
						DateTime dateTime;
						// Steps back from the year's end month by month until it reaches the
						// Stichtag's month or the year's start. AddMonths clamps the day: from
						// 2022-12-31 the steps run 11-30, 10-30 and so on to 03-30 for a March
						// Stichtag.
						for (dateTime = Vj.Endedatum; dateTime.Month != stichtag.Month && dateTime > Vj.Beginndatum; dateTime = dateTime.AddMonths(-1))
						{
						}
						DateTime dtEnde = dateTime;
						// With bisStichtagVorjahre, a year that does not contain the Stichtag's
						// month stops the walk, so no later year is emitted either.
						if (bisStichtagVorjahre && dtEnde.Month != stichtag.Month)
						{
							break;
						}
						// Sets the day. Both month-ends: Stichtag 2023-03-31 turns the clamped
						// 2022-03-30 into 2022-03-31. Otherwise the Stichtag's day is used where
						// the month is long enough and the year still covers it: Stichtag
						// 2023-03-15 gives 2022-03-15.
						if (stichtag.Day == DateTime.DaysInMonth(stichtag.Year, stichtag.Month) && Vj.Endedatum.Day == DateTime.DaysInMonth(Vj.Endedatum.Year, Vj.Endedatum.Month))
						{
							dtEnde = new DateTime(dtEnde.Year, dtEnde.Month, DateTime.DaysInMonth(dtEnde.Year, dtEnde.Month));
						}
						else if (DateTime.DaysInMonth(dtEnde.Year, dtEnde.Month) > stichtag.Day && Vj.Endedatum >= new DateTime(dtEnde.Year, dtEnde.Month, stichtag.Day))
						{
							dtEnde = new DateTime(dtEnde.Year, dtEnde.Month, stichtag.Day);
						}
						// dtEnde only limits the period when bisStichtagVorjahre is set; otherwise
						// the whole earlier year is used.
						if (monate)
						{
							list.AddRange(GetMonate(Vj.Beginndatum, bisStichtagVorjahre ? dtEnde : Vj.Endedatum, wertArt, kontenwert));
						}
						else
						{
							list.Add(new CalcZeitraum(Vj.Beginndatum, bisStichtagVorjahre ? dtEnde : Vj.Endedatum, wertArt, kontenwert));
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Splits beginn..ende into calendar-month slices. For 2023-01-15..2023-03-10 it yields
		/// 01-15..01-31, 02-01..02-28 and 03-01..03-10. A range inside one month yields the single
		/// slice beginn..ende.
		/// </summary>
		private static IEnumerable<CalcZeitraum> GetMonate(DateTime beginn, DateTime ende, KontenwertArt wertArt, Kontenwert kontenwert)
		{
			DateTime current = beginn;
			// The loop stops as soon as a month-end is not before ende. When ende is itself a
			// month-end, that month is left to the final yield, so no empty slice appears.
			for (DateTime endeDatum = new DateTime(current.Year, current.Month, DateTime.DaysInMonth(current.Year, current.Month)); endeDatum < ende; endeDatum = new DateTime(current.Year, current.Month, DateTime.DaysInMonth(current.Year, current.Month)))
			{
				yield return new CalcZeitraum(current, endeDatum, wertArt, kontenwert);
				current = endeDatum.AddDays(1.0);
			}
			yield return new CalcZeitraum(current, ende, wertArt, kontenwert);
		}

		/// <summary>
		/// Like GetZeitraeume, but the current year runs only up to the Stichtag, and earlier years
		/// can be cut at the matching day and can be split into months.
		/// </summary>
		public List<CalcZeitraum> GetZeitraeumeStichtag(ManagerPool managerPool, IEnumerable<Mandant> mandanten, DateTime stichtag, int anzahlVorjahre, bool bisStichtagVorjahre, bool monate, IEnumerable<KontenwertArt> wertArten, Kontenwert kontenwert, bool konsoOrgValues, out long kontenplan)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			List<CalcZeitraum> mandantenZeitraeume = GetMandantenZeitraeume(managerPool, stichtag, bisStichtag: true, anzahlVorjahre, bisStichtagVorjahre, monate, wertArten, kontenwert, out kontenplan);
			MandantManager manager = managerPool.GetManager<MandantManager>();
			// Maps each extra Mandant id to the result of FindVbMandant. A Mandant listed twice
			// makes Dictionary.Add throw.
			Dictionary<long, int> dictionary = new Dictionary<long, int>();
			if (mandanten != null)
			{
				foreach (Mandant mandant in mandanten)
				{
					dictionary.Add(mandant.Id, manager.FindVbMandant(mandant.Id));
				}
			}
			// Each base period is followed by one copy per extra Mandant that carries its id, the
			// FindVbMandant value and konsoOrgValues.
			List<CalcZeitraum> list = new List<CalcZeitraum>();
			foreach (CalcZeitraum item in mandantenZeitraeume)
			{
				list.Add(item);
				foreach (long key in dictionary.Keys)
				{
					list.Add(new CalcZeitraum(item.Beginn, item.Ende, item.WertArt, key, dictionary[key], kontenwert, konsoOrgValues));
				}
			}
			return list;
		}

		/// <summary>
		/// Whole-year periods without a month split, copied per extra Mandant in the same way as in
		/// GetZeitraeumeStichtag; the Kontenplan number found is discarded.
		/// </summary>
		public List<CalcZeitraum> GetZeitraeume(ManagerPool managerPool, IEnumerable<Mandant> mandanten, DateTime stichtag, IEnumerable<KontenwertArt> wertArten, int anzahlVorjahre, Kontenwert kontenwert, bool konsoOrgValues)
		{
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			List<CalcZeitraum> mandantenZeitraeume = GetMandantenZeitraeume(managerPool, stichtag, bisStichtag: false, anzahlVorjahre, bisStichtagVorjahre: false, monate: false, wertArten, kontenwert, out var KnPlan);
			MandantManager manager = managerPool.GetManager<MandantManager>();
			Dictionary<long, int> dictionary = new Dictionary<long, int>();
			if (mandanten != null)
			{
				foreach (Mandant mandant in mandanten)
				{
					dictionary.Add(mandant.Id, manager.FindVbMandant(mandant.Id));
				}
			}
			List<CalcZeitraum> list = new List<CalcZeitraum>();
			foreach (CalcZeitraum item in mandantenZeitraeume)
			{
				list.Add(item);
				foreach (long key in dictionary.Keys)
				{
					list.Add(new CalcZeitraum(item.Beginn, item.Ende, item.WertArt, key, dictionary[key], kontenwert, konsoOrgValues));
				}
			}
			return list;
		}

		/// <summary>
		/// Evaluates the Gliederung over the given periods and returns the filled Gliederungswerte.
		/// The own Mandant must already be in mandantPg, for example through the Zeitraeume
		/// methods, because its fields are read without a null check.
		/// </summary>
		public Gliederungswerte GetPositionswerte(ManagerPool managerPool, DateTime stichtag, List<CalcZeitraum> zeitraeume, long kontenplan, GliederungswerteListenTypen listenTyp)
		{
			if (zeitraeume == null)
			{
				throw new ArgumentNullException("zeitraeume");
			}
			if (managerPool == null)
			{
				throw new ArgumentNullException("managerPool");
			}
			// Loads the data of every period not yet loaded before any values are added.
			for (int i = 0; i < zeitraeume.Count; i++)
			{
				CalcZeitraum calcZeitraum = zeitraeume[i];
				if (!IsLoaded(calcZeitraum))
				{
					Load(calcZeitraum, managerPool, stichtag);
				}
			}
			List<long> list = null;
			// In consolidation mode a Hauptbetrieb passes the ids of its consolidated Mandanten,
			// without its own id, to Gliederungswerte.
			if (AfaLoadingState == AfaLoadingStates.Konsolidierung && mandantPg.IsHauptbetrieb)
			{
				list = managerPool.GetManager<MandantManager>().LoadKonsolidierungsMandantenIds(mandantPg.Id).Where(delegate(long x)
				{
					long id = mandantPg.Id;
					return x != id;
				})
					.ToList();
			}
			Gliederungswerte gliederungswerte = new Gliederungswerte(false, mandantPg, CheckLoadSachkontenMandant(managerPool, mandantPg.Id, stichtag), kontenplan, gliederung, zeitraeume, stichtag, listenTyp, AfaLoadingState, list);
			Dictionary<long, AfaWgPositionCollection> afaPositionen = new Dictionary<long, AfaWgPositionCollection>();
			// AfA positions are gathered per Mandant id and shared by every AddPositionswerte call
			// below. Kostenstellen and Kostenträger Gliederungen and the Disable state skip them.
			if (AfaLoadingState != AfaLoadingStates.Disable && gliederung.Typ != Gliederungstyp.Kostenstellen && gliederung.Typ != Gliederungstyp.Kostenträger)
			{
				afaPositionen.Add(mandantPgId, LoadMandantAfA(managerPool, mandantPgId, konsolidiert: false, stichtag));
				if (AfaLoadingState == AfaLoadingStates.Konsolidierung)
				{
					// Each consolidated Mandant also gets its Sachkonten cached first. The
					// ContainsKey check keeps duplicate ids and the own id from being loaded
					// twice.
					foreach (long item in gliederungswerte.AfaLoadingKonsoMandantIds)
					{
						if (!afaPositionen.ContainsKey(item))
						{
							CheckLoadSachkontenMandant(managerPool, item, stichtag);
							afaPositionen.Add(item, LoadMandantAfA(managerPool, item, konsolidiert: true, stichtag));
						}
					}
				}
			}
			// Linked Gliederungen marked OnTop are added before the own Gliederung; the loop after
			// it adds the rest.
			foreach (GliederungVerbund item2 in gliederung.Verbund)
			{
				if (!item2.OnTop || !item2.IsValidVerbund)
				{
					continue;
				}
				Gliederung verbundGliederung = item2.LinkedGliederung as Gliederung;
				if (verbundGliederung == null)
				{
					Sachkonten sachkonten = ((item2.LinkedGliederung != null && item2.LinkedGliederung.MandantId > 0) ? CheckLoadSachkontenMandant(managerPool, item2.LinkedGliederung.MandantId, stichtag) : null);
					// Setting LinkedGliederung can alter the Changed flags, so both are saved and
					// restored. Loading the link then does not mark the Gliederung as edited.
					bool changedVerbund = gliederung.ChangedVerbund;
					bool changed = item2.Changed;
					verbundGliederung = managerPool.GetManager<GliederungManager>().LoadGliederung(item2.LinkedGliederungId, sachkonten, GliederungManager.GliederungLoaderFlags.None);
					item2.LinkedGliederung = verbundGliederung;
					item2.Changed = changed;
					gliederung.ChangedVerbund = changedVerbund;
				}
				// The linked Gliederung is evaluated for the same Auswertungsdatum as the main
				// one.
				verbundGliederung.Auswertungsdatum = gliederung.Auswertungsdatum;
				AddPositionswerte(managerPool, gliederungswerte, verbundGliederung, kontenplan, fromVerbund: true, afaPositionen);
			}
			AddPositionswerte(managerPool, gliederungswerte, gliederung, kontenplan, fromVerbund: false, afaPositionen);
			// Same loading pattern as the OnTop loop, but for the remaining valid links. Their
			// Sachkonten use the Stichtag held by gliederungswerte.
			foreach (GliederungVerbund item3 in gliederung.Verbund)
			{
				if (item3.OnTop || !item3.IsValidVerbund)
				{
					continue;
				}
				Gliederung verbundGliederung2 = item3.LinkedGliederung as Gliederung;
				if (verbundGliederung2 == null)
				{
					Sachkonten sachkonten2 = ((item3.LinkedGliederung != null && item3.LinkedGliederung.MandantId > 0) ? CheckLoadSachkontenMandant(managerPool, item3.LinkedGliederung.MandantId, gliederungswerte.Stichtag) : null);
					bool changedVerbund2 = gliederung.ChangedVerbund;
					bool changed2 = item3.Changed;
					verbundGliederung2 = managerPool.GetManager<GliederungManager>().LoadGliederung(item3.LinkedGliederungId, sachkonten2, GliederungManager.GliederungLoaderFlags.None);
					item3.LinkedGliederung = verbundGliederung2;
					item3.Changed = changed2;
					gliederung.ChangedVerbund = changedVerbund2;
				}
				verbundGliederung2.Auswertungsdatum = gliederung.Auswertungsdatum;
				AddPositionswerte(managerPool, gliederungswerte, verbundGliederung2, kontenplan, fromVerbund: true, afaPositionen);
			}
			return gliederungswerte;
		}
	}
}
