/*
 * Collects the additional OSS special-report data of one booking as mutable state with change
 * tracking. Each data setter that stores a different value sets the Changed flag, which stays set
 * until a caller clears it. The two tax rates are optional decimals, each kept as a plain field
 * plus a "defined" bit in the same flag byte and read and written through GetFieldValue and
 * SetFieldValue. CreateFrom copies a BuchungSondermeldungOSS into a new instance. The Umsatzart,
 * fixed at construction, decides what IsPossibleUrsprungsland, IsAllowedNiederlWarenl and
 * NiederlWarenlTitle report.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public class BuchungZusatzInfoSondermeldungOSS
	{
		[Flags]
		[Serializable]
		private enum OssZuooleanProperties : byte
		{
			/// <summary>
			/// Es ist kein boolescher Wert gesetzt.
			/// </summary>
			None = 0,
			/// <summary>
			/// Gemessen am letzten vorhandenen Commit, ist die Instanz verändert.
			/// </summary>
			Changed = 1,
			/// <summary>
			/// Die Eigenschaft <c>BestimmungslandSteuersatzEx</c> ist effektiv gesetzt.
			/// </summary>
			IsDefinedBestimmungslandSteuersatzEx = 2,
			/// <summary>
			/// Die Eigenschaft <c>UrsprungslandSteuersatzEx</c> ist effektiv gesetzt.
			/// </summary>
			IsDefinedUrsprungslandSteuersatzEx = 4,
		}

		[Serializable]
		public enum UrsprungslandPossibles
		{
			None = 0,
			UrsprungslandIsAllowed = 1,
			ImpossibleOurLand = 2, // guess: appended for 089 OSSGenerator.cs
			ImpossibleDestinationland = 3, // guess: appended for 089 OSSGenerator.cs
			Beide = 4, // guess: appended for 090 OSSMaskeBuchungModel (origin and destination may differ)
		}

		/// <summary>
		/// Shared flag byte holding the Changed bit and the two "rate is defined" bits. A rate
		/// whose bit is clear reads as null regardless of the stored decimal.
		/// </summary>
		private OssZuooleanProperties booleanProperty;
		private SonderMeldungOSSFor fuerLand;
		private long bestimmungslandId;
		/// <summary>
		/// Read and written only through BestimmungslandSteuersatzEx, because a direct write would
		/// leave the defined bit out of step with the value.
		/// </summary>
		[Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
		private decimal bestimmungslandSteuersatzEx;
		private long ursprungslandId;
		[Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
		private decimal ursprungslandSteuersatzEx;
		private string niederlWarenl_Old;
		private long niederWarenlObjId;

		public BuchungZusatzInfoSondermeldungOSS(SondermeldungOSSUmsatzArten umsatzart)
		{
			// Unknown is rejected so every instance carries a real revenue type, which the
			// IsPossible and IsAllowed switches depend on.
			if (umsatzart == SondermeldungOSSUmsatzArten.Unknown)
				throw new ArgumentException("Keine Umsatzart angegeben.", "umsatzart");
			Umsatzart = umsatzart;
		}

		public SondermeldungOSSUmsatzArten Umsatzart { get; private set; }

		public SonderMeldungOSSFor FuerLand
		{
			get { return this.fuerLand; }
			set
			{
				if (this.fuerLand != value)
				{
					this.fuerLand = value;
					Changed = true;
				}
			}
		}

		public long BestimmungslandId
		{
			get { return this.bestimmungslandId; }
			set
			{
				if (this.bestimmungslandId != value)
				{
					this.bestimmungslandId = value;
					Changed = true;
				}
			}
		}

		public decimal? BestimmungslandSteuersatzEx
		{
			get
			{
#pragma warning disable CS0618 // Typ oder Element ist veraltet.
				return GetFieldValue(OssZuooleanProperties.IsDefinedBestimmungslandSteuersatzEx, this.bestimmungslandSteuersatzEx);
#pragma warning restore CS0618 // Typ oder Element ist veraltet.
			}
			set
			{
				// This is a nullable comparison. Assigning null when the rate is already
				// undefined, or assigning the same value again, changes nothing and leaves Changed
				// as it is.
				if (BestimmungslandSteuersatzEx != value)
				{
#pragma warning disable CS0618 // Typ oder Element ist veraltet.
					SetFieldValue(OssZuooleanProperties.IsDefinedBestimmungslandSteuersatzEx, ref this.bestimmungslandSteuersatzEx, value);
#pragma warning restore CS0618 // Typ oder Element ist veraltet.
					Changed = true;
				}
			}
		}

		public long UrsprungslandId
		{
			get { return this.ursprungslandId; }
			set
			{
				if (this.ursprungslandId != value)
				{
					this.ursprungslandId = value;
					Changed = true;
				}
			}
		}

		public decimal? UrsprungslandSteuersatzEx
		{
			get
			{
#pragma warning disable CS0618 // Typ oder Element ist veraltet.
				return GetFieldValue(OssZuooleanProperties.IsDefinedUrsprungslandSteuersatzEx, this.ursprungslandSteuersatzEx);
#pragma warning restore CS0618 // Typ oder Element ist veraltet.
			}
			set
			{
				if (UrsprungslandSteuersatzEx != value)
				{
#pragma warning disable CS0618 // Typ oder Element ist veraltet.
					SetFieldValue(OssZuooleanProperties.IsDefinedUrsprungslandSteuersatzEx, ref this.ursprungslandSteuersatzEx, value);
#pragma warning restore CS0618 // Typ oder Element ist veraltet.
					Changed = true;
				}
			}
		}

		public string NiederlWarenl_Old
		{
			get { return this.niederlWarenl_Old; }
			set
			{
				if (this.niederlWarenl_Old != value)
				{
					this.niederlWarenl_Old = value;
					Changed = true;
				}
			}
		}

		public long NiederWarenlObjId
		{
			get { return this.niederWarenlObjId; }
			set
			{
				if (this.niederWarenlObjId != value)
				{
					this.niederWarenlObjId = value;
					Changed = true;
				}
			}
		}

		/// <summary>
		/// TempKontoId and the Calc properties are plain auto-properties and do not set Changed.
		/// </summary>
		public long TempKontoId { get; set; }

		public bool Changed
		{
			get { return (booleanProperty & OssZuooleanProperties.Changed) != 0; }
			set
			{
				// Only sets or clears the bit. No setter in this class resets Changed, so clearing
				// it is up to the caller.
				if (value)
					booleanProperty |= OssZuooleanProperties.Changed;
				else
					booleanProperty &= ~OssZuooleanProperties.Changed;
			}
		}

		public decimal CalcUmsatzNetto { get; set; }

		public CalcLandBetraege CalcBestimmungsland { get; set; }

		public CalcLandBetraege CalcUrsprungsland { get; set; }

		public UrsprungslandPossibles IsPossibleUrsprungsland
		{
			get
			{
				// Only DienstleistungenFesteNiederlassungen and
				// IglFernverkaeufeAusAnderenMitgliedsstaaten allow an origin country. Every other
				// type yields None, and the remaining enum values are not produced here.
				switch (Umsatzart)
				{
					case SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen:
					case SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten:
						return UrsprungslandPossibles.UrsprungslandIsAllowed;

					default:
						return UrsprungslandPossibles.None;
				}
			}
		}

		public bool IsAllowedNiederlWarenl
		{
			get
			{
				switch (Umsatzart)
				{
					case SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen:
					case SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten:
						return true;

					default:
						return false;
				}
			}
		}

		public string NiederlWarenlTitle
		{
			get { return GetNiederlWarenlTitle(Umsatzart); }
		}

		/// <summary>
		/// Static so a caller can get the heading without an instance. Unlisted types get the
		/// combined fallback title.
		/// </summary>
		public static string GetNiederlWarenlTitle(SondermeldungOSSUmsatzArten umsatzart)
		{
			switch (umsatzart)
			{
				case SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen:
					return "Niederlassung";
				case SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten:
					return "Warenlieferer";
				default:
					return "Niederl/Warenl";
			}
		}

		[Serializable]
		public sealed class CalcLandBetraege
		{
			public CalcLandBetraege(decimal steuerbetrag, decimal skontobetrag, decimal skontosteuerbetrag)
			{
				this.Steuerbetrag = steuerbetrag;
				this.Skontobetrag = skontobetrag;
				this.Skontosteuerbetrag = skontosteuerbetrag;
			}

			public decimal Steuerbetrag { get; }

			public decimal Skontobetrag { get; }

			public decimal Skontosteuerbetrag { get; }
		}

		public static BuchungZusatzInfoSondermeldungOSS CreateFrom(Vallalia.Rechnungswesen.BuchungSondermeldungOSS buchOss)
		{
			if (buchOss == null)
				throw new ArgumentNullException("buchOss");
			if (buchOss.Umsatzart == SondermeldungOSSUmsatzArten.Unknown)
				throw new ArgumentException("Keine Umsatzart in den übergebenen OSS Angaben gesetzt.", "buchOss");

			// The initializer runs the tracking setters, so the new instance already reports
			// Changed when any copied value differs from its default.
			BuchungZusatzInfoSondermeldungOSS result = new BuchungZusatzInfoSondermeldungOSS(buchOss.Umsatzart)
			{
				FuerLand = buchOss.FuerLand,
				BestimmungslandId = buchOss.BestimmungslandId,
				UrsprungslandId = buchOss.UrsprungslandId,
			};

			// Only the rate for the reporting side named by FuerLand is copied. The other rate
			// stays undefined and reads as null.
			if (buchOss.FuerLand == SonderMeldungOSSFor.Bestimmungsland)
			{
				result.BestimmungslandSteuersatzEx = buchOss.BestimmungslandSteuersatz;
			}
			else if (buchOss.FuerLand == SonderMeldungOSSFor.Ursprungsland)
			{
				result.UrsprungslandSteuersatzEx = buchOss.UrsprungslandSteuersatz;
			}

			result.NiederlWarenl_Old = buchOss.NiederlWarenl;
			result.NiederWarenlObjId = buchOss.NiederWarenlObjId;

			return result;
		}

		private Nullable<T> GetFieldValue<T>(OssZuooleanProperties fieldFlag, T fieldValue) where T : struct
		{
			// Returns the stored value only when its flag bit is set. For example, a clear flag
			// with a stored field of 19 gives null.
			if ((this.booleanProperty & fieldFlag) != 0)
				return fieldValue;
			return null;
		}

		private void SetFieldValue<T>(OssZuooleanProperties fieldFlag, ref T fieldValue, Nullable<T> value) where T : struct
		{
			// Flag and value move together. Null clears the bit and stores 0 via
			// GetValueOrDefault, while a value sets the bit and is stored, so a defined rate of 0
			// stays distinct from an undefined one.
			if (value.HasValue)
				this.booleanProperty |= fieldFlag;
			else
				this.booleanProperty &= ~fieldFlag;
			fieldValue = value.GetValueOrDefault();
		}
	}
}
