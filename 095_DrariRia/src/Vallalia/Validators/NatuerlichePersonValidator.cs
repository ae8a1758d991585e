/*
 * Checks a natural person for consistent dates, spouses, children and a state on the home address,
 * and collects every finding in one list. The date checks run outside the try block. Everything
 * after them runs inside it, so a failing load ends those checks and adds the exception message as
 * an error. Spouse and marital-status checks run only when parentProperty is null, while the
 * checks on children always run. LoadEhegatten and CheckBundesland load missing related data
 * through DataService when it is present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Validators
{
	internal class NatuerlichePersonValidator : BaseObjectValidator
	{
		internal NatuerlichePersonValidator(IServiceProvider provider, DateTime stichtag)
			: base(provider, stichtag) { }

		public override IEnumerable<ValidationResult> Validate(BaseObject instance, PropertyDescriptor parentProperty)
		{
			NatuerlichePerson person = instance as NatuerlichePerson;
			if (person == null) return ValidationResult.Empty;
			
			List<ValidationResult> results = new List<ValidationResult>();
			DateTime gebDt = person.Geburtsdatum;
			DateTime todesTag = person.Todestag;
			
			// A date counts as set only when it is later than DateTime.MinValue, and the other
			// dates in this method follow the same rule.
			if (todesTag > DateTime.MinValue)
			{
				PropertyDescriptor todesTagDescriptor = GetProperty(person, "Todestag");
				if (gebDt == DateTime.MinValue)
				{
					results.Add(new ValidationResult(person, todesTagDescriptor, ValidationResult.Results.Error,
						Vallalia.Properties.Resources.DeadNoBirthday));
				}
				else if (todesTag < gebDt)
				{
					results.Add(new ValidationResult(person, todesTagDescriptor, ValidationResult.Results.Error,
						Vallalia.Properties.Resources.UnbornDead));
				}
				
				// An unset FamilienstandSeit equals MinValue, which never exceeds a real date of
				// death, so it raises no error here.
				if (person.FamilienstandSeit > todesTag)
				{
					results.Add(new ValidationResult(person, todesTagDescriptor, ValidationResult.Results.Error,
						Vallalia.Properties.Resources.MariedAfterDeath));
				}
			}
			
			DateTime famSeit = person.FamilienstandSeit;
			if (famSeit > DateTime.MinValue)
			{
				PropertyDescriptor famSeitDescriptor = GetProperty(person.Daten.Eigenschaft, "FamilienstandSeit");
				// An unset birthday is MinValue, and no date can lie before it, so this check then
				// never fires.
				if (famSeit < gebDt)
				{
					results.Add(new ValidationResult(person.Daten.Eigenschaft, famSeitDescriptor, ValidationResult.Results.Error, Vallalia.Properties.Resources.FamilienstandVorGeburt));
				}
			}
			
			
			try
			{
				DataLayerService dalc = DataService;
				// The result is added even when it is Ok, so the list can hold Ok entries.
				results.Add(CheckBundesland(dalc, person));
				
				if (parentProperty == null)
				{
					// check consistency of married couple
					List<StichtagZuordnung<NatPersDaten>> ehegatten = LoadEhegatten(person, dalc);
					// Each entry is one dated record of this person that names a distinct spouse
					// who could be obtained.
					foreach (StichtagZuordnung<NatPersDaten> zuordnung in ehegatten)
					{
						if (zuordnung.Eigenschaft.Ehegatte.Id == person.Id && zuordnung.Eigenschaft.Ehegatte.Id != 0)
						{
							results.Add(new ValidationResult(person, GetProperty(person.Daten.Eigenschaft, "Ehegatte"), ValidationResult.Results.Error, Properties.Resources.MariedHimself));
						}

						// The spouse's own records are scanned for one whose end lies within this
						// record's validity span. For example, if this record runs from year 1 to
						// year 5, a spouse record ending in year 3 fits, but one ending in year 6
						// does not.
						foreach (StichtagZuordnung<NatPersDaten> check in LoadEhegatten(zuordnung.Eigenschaft.Ehegatte, dalc))
						{
							if (zuordnung.GueltigAb <= check.GueltigBis && zuordnung.GueltigBis >= check.GueltigBis)
							{
								// A matching spouse record counts as polygamy when it names
								// someone other than this person, or when this person has no Id
								// yet and so cannot be told apart.
								if (check.Eigenschaft.Ehegatte.Id != 0 && (check.Eigenschaft.Ehegatte.Id != person.Id || person.Id == 0))
								{
									results.Add(new ValidationResult(person, GetProperty(person.Daten.Eigenschaft, "Ehegatte"), ValidationResult.Results.Error,
										String.Format(Vallalia.Properties.Resources.Polygamy, zuordnung.Eigenschaft.Ehegatte.Name1,
										              zuordnung.Eigenschaft.Ehegatte.Vorname1, zuordnung.GueltigAb, zuordnung.GueltigBis)));
								}
							}
						}

						// check bundesland
						results.Add(CheckBundesland(dalc, zuordnung.Eigenschaft.Ehegatte));
					}
					
					// check Ehegatte
					switch (person.Familienstand)
					{
						case Familienstaende.Ledig:
							if (person.Ehegatte != null)
							{
								results.Add(new ValidationResult(person, GetProperty(person, "Familienstand"), ValidationResult.Results.Error, Vallalia.Properties.Resources.LedigMitGatten));
							}
							break;
						
						case Familienstaende.Verheiratet:
						case Familienstaende.Geschieden:
						case Familienstaende.Verwitwet:
							if (person.Ehegatte == null)
							{
								// An unset Stichtag falls back to today.
								DateTime stichtag = Stichtag <= DateTime.MinValue ? DateTime.Today : Stichtag;
								// Verheiratet always warns. Geschieden warns if the status dates
								// from the Stichtag year or the year before. All three statuses
								// warn if the status dates from the Stichtag year itself. With
								// Stichtag year Y and FamilienstandSeit in Y-1, Geschieden warns
								// but Verwitwet does not.
								if (person.Familienstand == Familienstaende.Verheiratet ||
								    (person.Familienstand == Familienstaende.Geschieden &&
								     famSeit > DateTime.MinValue &&
								     famSeit.Year >= stichtag.Year - 1) ||
								    (famSeit > DateTime.MinValue && famSeit.Year >= stichtag.Year))
								{
									results.Add(new ValidationResult(person, GetProperty(person, "Familienstand"),
									                                 ValidationResult.Results.Warning,
									                                 String.Format(Vallalia.Properties.Resources.EhegatteMissing,
									                                               person.Name1, person.Vorname1,
									                                               TypeDescriptor.GetConverter(person.Familienstand).ConvertToString(person.Familienstand))));
								}
							}
							else
							{
								DateTime gebDat = person.Ehegatte.Geburtsdatum;
								
								// A marriage date before the spouse's birth is an error, and an
								// unset spouse birthday never triggers it.
								if (famSeit > DateTime.MinValue && famSeit < gebDat)
								{
									results.Add(new ValidationResult(person, GetProperty(person, "FamilienstandSeit"),
									                                 ValidationResult.Results.Error,
									                                 Vallalia.Properties.Resources.EhegatteZuJung));
								}
							}
							break;
					}
				}
				
				// check kinder
				if (!person.KinderLoaded && dalc != null) dalc.LoadPropertyValue(person, "Kinder");
				foreach (StichtagZuordnung<Kind> zuordnung in person.Kinder)
				{
					if (!zuordnung.Geloescht && !zuordnung.Eigenschaft.Geloescht)
					{
						Kind eCh = zuordnung.Eigenschaft;
						// The list is created per child, so each spouse Id is compared against
						// this child only once.
						List<Int64> sameEhegatten = new List<Int64>();
						
						// get eltern
						List<StichtagZuordnung<NatPersDaten>> stammdatenList = new List<StichtagZuordnung<NatPersDaten>>(person.DatenAll);
						if (!stammdatenList.Contains(person.Daten)) stammdatenList.Add(person.Daten);
						
						foreach (StichtagZuordnung<NatPersDaten> datei in stammdatenList)
						{
							if (!datei.Geloescht && !datei.Eigenschaft.Geloescht && datei.Eigenschaft.EhegatteId != 0 && !sameEhegatten.Contains(datei.Eigenschaft.EhegatteId))
							{
								sameEhegatten.Add(datei.Eigenschaft.EhegatteId);
								if (eCh.PersonId == datei.Eigenschaft.EhegatteId && eCh.PersonId != 0)
								{
									if (dalc != null) dalc.LoadPropertyValue(eCh, "Person");
									// The child's own person is preferred, and the spouse on the
									// record is used when the child's person is null.
									NatuerlichePerson ePers = eCh.Person ?? (datei.Eigenschaft.Ehegatte ?? null);
									if (ePers != null)
									{
										results.Add(new ValidationResult(datei.Eigenschaft, GetProperty(datei.Eigenschaft, "Ehegatte"), ValidationResult.Results.Error,
											String.Format(Properties.Resources.XIstEhegatteUndKindVonY,
											              ePers.Name1, ePers.Vorname1, person.Name1, person.Vorname1)));
									}
									else
									{
										results.Add(new ValidationResult(datei.Eigenschaft, GetProperty(datei.Eigenschaft, "Ehegatte"), ValidationResult.Results.Error, Properties.Resources.EhegatteIstKind));
									}
								}
							}
						}
						
						// check self
						if (eCh.PersonId == person.Id && person.Id != 0)
						{
							results.Add(new ValidationResult(person, ValidationResult.Results.Error, Properties.Resources.ChildOfHimself));
						}
						else if (gebDt > DateTime.MinValue && eCh.Verhaeltnis == Kindesverhaeltnisse.LeiblichesKind)
						{
							if (!eCh.PersonLoaded && dalc != null) dalc.LoadPropertyValue(eCh, "Person", false);
							if (eCh.Person != null)
							{
								DateTime chGebDt = eCh.Person.Geburtsdatum;
								
								if (chGebDt > DateTime.MinValue && chGebDt <= gebDt)
								{
									ValidationResult birthResult = new ValidationResult(instance, GetProperty(instance, "Geburtsdatum"),
									                                                    ValidationResult.Results.Error,
									                                                    String.Format(Properties.Resources.KindAelterAlsEltern,
									                                                                  instance, gebDt,
									                                                                  eCh.Person, chGebDt));
									results.Add(birthResult);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ValidationResult exResult = new ValidationResult(instance, ValidationResult.Results.Error, ex.Message);
				results.Add(exResult);
			}
			
			return results;
		}

		/// <summary>
		/// Returns at most one record per distinct non-zero spouse Id, skipping deleted records and
		/// records whose spouse cannot be obtained. The spouse is loaded only for a positive Id
		/// when a data service is present. The current record is included even when DatenAll lacks
		/// it.
		/// </summary>
		private static List<StichtagZuordnung<NatPersDaten>> LoadEhegatten(NatuerlichePerson person, DataLayerService dalc)
		{
			List<Int64> checkedEhegatten = new List<Int64>();
			List<StichtagZuordnung<NatPersDaten>> result = new List<StichtagZuordnung<NatPersDaten>>();

			List<StichtagZuordnung<NatPersDaten>> stammdatenList = new List<StichtagZuordnung<NatPersDaten>>(person.DatenAll);
			if (!stammdatenList.Contains(person.Daten)) stammdatenList.Add(person.Daten);

			foreach (StichtagZuordnung<NatPersDaten> datei in stammdatenList)
			{
				if (!datei.Geloescht && !datei.Eigenschaft.Geloescht && datei.Eigenschaft.EhegatteId != 0 && !checkedEhegatten.Contains(datei.Eigenschaft.EhegatteId))
				{
					checkedEhegatten.Add(datei.Eigenschaft.EhegatteId);
					NatuerlichePerson ep = datei.Eigenschaft.Ehegatte;
					if (ep == null && datei.Eigenschaft.EhegatteId > 0 && dalc != null)
					{
						dalc.LoadPropertyValue(datei.Eigenschaft, "Ehegatte");
						ep = datei.Eigenschaft.Ehegatte;
					}
					if (ep != null)
					{
						result.Add(datei);
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Warns when the home address has no Bundesland and its country is Germany or unknown,
		/// meaning Land is still null after the load attempt. Every other case, including a missing
		/// address, returns Ok.
		/// </summary>
		private ValidationResult CheckBundesland(DataLayerService dalc, NatuerlichePerson person)
		{
			if (dalc != null) dalc.LoadPropertyValue(person, "AnschriftWohnort");
			Anschrift anschrift = person.AnschriftWohnort.Eigenschaft;
			
			if (anschrift != null && String.IsNullOrEmpty(anschrift.Bundesland))
			{
				if (dalc != null && !anschrift.LandLoaded && anschrift.LandId > 0)
				{
					dalc.LoadPropertyValue(anschrift, "Land");
				}
				if (anschrift.Land == null || anschrift.Land.Kennung == KnownLand.Deutschland || String.Equals(anschrift.Land.ISOCode2, "de", StringComparison.OrdinalIgnoreCase))
				{
					return new ValidationResult(anschrift, GetProperty(anschrift, "Bundesland"), ValidationResult.Results.Warning,
					                            String.Format(Properties.Resources.AnschriftNoState, person.Name1, person.Vorname1));
				}
			}
			
			return ValidationResult.Ok;
		}
	}
}
