/*
 * Describes one column of a print template and controls how it appears in a property grid,
 * validating width, column type and heading. While the column belongs to a DruckSpalteCollection,
 * its Position, Vorlage and VorlageId come from that collection instead of the stored values.
 * Moving the column inside the list therefore changes its position and marks it changed. Choosing
 * a column type also switches whether Summe shows as read-only, so sums can only be edited for
 * numeric types.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using Vallalia.AuthLib;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei.DataAccess;
using DrariRia;
using Vallalia.Utilities;

namespace Vallalia.Kanzlei
{
	/// <inheritdoc />
	[Serializable]
	[TypeConverter(typeof(PropertySorterTypeConverter))]
	public class DruckSpalte : DmDruckSpalte
	{
		/// <inheritdoc />
		public DruckSpalte()
		{
			// Each new column gets a fresh identifier, and Changed is cleared afterwards so that
			// construction alone does not count as a modification.
			SpalteGuid = Guid.NewGuid();
			Changed = false;
		}

		#region Properties

		/// <summary>
		/// Set by DruckSpalteCollection.InsertItem; when it is non-null, it overrides the stored
		/// position, template and template id.
		/// </summary>
		[Browsable(false)]
		public DruckSpalteCollection Collection { get; internal set; }

		#endregion
		
		/// <summary>
		/// Entspricht Anlagespalte (Spaltentyp)
		/// </summary>
		[Browsable(false)]
		public string AnlagSpalteKennung { get => base.AnlagSpalte; set => base.AnlagSpalte = value; }

		/// <inheritdoc />
		public override bool Changed
		{
			get
			{
				var t = base.Position;
				// The stored base position and the live list index differ once the column sits
				// elsewhere in the list (e.g. stored 2 but now at index 0), and that reports a
				// change even if no property was edited.
				if (base.Position != Position) return true;
				return base.Changed;
			}
			set => base.Changed = value;
		}

		/// <inheritdoc />
		public override string Error
		{
			get
			{
				var error = new System.Text.StringBuilder();

				// Only these three properties are checked, and their messages are joined line by
				// line, so an empty string means no errors.
				foreach (var propertyName in new []{nameof(Breite), nameof(AnlagSpalte), nameof(Titel)})
				{
					var columnError = GetColumnError(propertyName);
					if (!string.IsNullOrEmpty(columnError)) error.AppendLine(columnError);
				}

				return error.ToString();
			}
		}

		/// <inheritdoc />
		protected override string GetColumnError(string columnName)
		{
			// Properties not handled here, and handled ones that pass their check, fall through to
			// the base validation.
			switch (columnName)
			{
				case nameof(Breite):
					// Allowed widths are 0 to 512 inclusive; e.g. 600 returns the maximum message
					// and -1 the minimum one.
					if (Breite < 0) return "Breite min. 0 Pixel";
					if (Breite > 512) return "Breite max. 512 Pixel";
					break;
				case nameof(AnlagSpalte):
					if (AnlagSpalte == null) return "Kein Spaltentyp ausgewählt";
					break;
				case nameof(Titel):
					// A null heading is valid; only text longer than 50 characters is rejected.
					if (Titel != null && Titel.Length > 50) return "Überschrift max. 50 Zeichen";
					break;
			}

			return base.GetColumnError(columnName);
		}

		#region Overrides

		/// <inheritdoc />
		[Category("Allgemein")]
		[Description("Bezeichner und Typ der Spalte, wird angezeigt wenn Spaltenüberschrift nicht gesetzt ist")]
		[DisplayName("Bezeichner (Typ)")]
		[TypeConverter(typeof(AnlagSpalteConverter))]
		public AnlagSpalte AnlagSpalte
		{
			get
			{
				// The stored text key is resolved back to a column type on every read.
				var anlagSpalte = Kanzlei.AnlagSpalte.GetByType(AnlagSpalteKennung);

				// Summenfeld nur bei Zahlen zulässig
				var readOnlyAttribute = (ReadOnlyAttribute)TypeDescriptor.GetProperties(GetType())[nameof(Summe)].Attributes[typeof(ReadOnlyAttribute)];
				// The ReadOnly attribute on Summe is changed in place through its private
				// isReadOnly field, so the grid lets Summe be edited only for numeric column
				// types; if the field is not found, the null-conditional call leaves the attribute
				// as it was.
				var @field = readOnlyAttribute.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
				@field?.SetValue(readOnlyAttribute, !anlagSpalte.IsNumber);

				return anlagSpalte;
			}
			set
			{
				// Clearing the type only clears the key; the read-only state of Summe stays as it
				// was.
				if (value == null)
				{
					AnlagSpalteKennung = null;
					return;
				}

				// Only the identifier is stored; the getter resolves it back to an AnlagSpalte.
				AnlagSpalteKennung = value.Identifier;

				// Summenfeld nur bei Zahlen zulässig
				var readOnlyAttribute = (ReadOnlyAttribute)TypeDescriptor.GetProperties(GetType())[nameof(Summe)].Attributes[typeof(ReadOnlyAttribute)];
				var @field = readOnlyAttribute.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance);
				@field?.SetValue(readOnlyAttribute, !value.IsNumber);
			}
		}

		/// <inheritdoc />
		[Browsable(false)]
		[ReadOnly(true)]
		public override Guid SpalteGuid
		{
			get => base.SpalteGuid;
			set => base.SpalteGuid = value;
		}

		/// <inheritdoc />
		public override bool Boldheader
		{
			get => base.Boldheader;
			set => base.Boldheader = value;
		}

		/// <inheritdoc />
		public override bool WordWrap
		{
			get => base.WordWrap;
			set => base.WordWrap = value;
		}

		/// <inheritdoc />
		public override short Breite
		{
			get => base.Breite;
			set => base.Breite = value;
		}

		/// <inheritdoc />
		public override TableTextAlignment Zentrierung
		{
			get => base.Zentrierung;
			set => base.Zentrierung = value;
		}

		/// <inheritdoc />
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
		public override string Titel
		{
			get => base.Titel;
			set => base.Titel = value;
		}

		/// <inheritdoc />
		public override bool BisStichtag
		{
			get => base.BisStichtag;
			set => base.BisStichtag = value;
		}

		/// <inheritdoc />
		public override short ZeitraumNummer
		{
			get => base.ZeitraumNummer;
			set => base.ZeitraumNummer = value;
		}

		/// <inheritdoc />
		[ReadOnly(true)]
		public override bool Summe
		{
			get => base.Summe;
			set => base.Summe = value;
		}

		/// <inheritdoc />
		[ReadOnly(true)]
		public override short Position
		{
			get
			{
				// The list index takes precedence over the stored value and is narrowed to short.
				if (Collection != null) return (short)Collection.IndexOf(this);
				
				// Anlagespalte beim Anlegen, wird ohne Collection aber mit Position befüllt
				return base.Position;
			}
			set => base.Position = value;
		}

	#endregion

		#region PropertyGrid Overrides

		/// <inheritdoc />
		[ReadOnly(true)]
		public override bool Wiederholen
		{
			get => base.Wiederholen;
			set => base.Wiederholen = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		[ReadOnly(true)]
		public override long ErstelltVonFirmaId => base.ErstelltVonFirmaId;

		/// <inheritdoc />
		[Browsable(false)]
		public override long Id
		{
			get => base.Id;
			set => base.Id = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override bool IsInvalid
		{
			get => base.IsInvalid;
			protected set => base.IsInvalid = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override DateTime ErstelltAm
		{
			get => base.ErstelltAm;
			set => base.ErstelltAm = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override bool Geloescht
		{
			get => base.Geloescht;
			set => base.Geloescht = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override DateTime TimeStamp
		{
			get => base.TimeStamp;
			set => base.TimeStamp = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override bool Gridline
		{
			get => base.Gridline;
			set => base.Gridline = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override DateTime GeaendertAm
		{
			get => base.GeaendertAm;
			set => base.GeaendertAm = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override string PaddingDirection
		{
			get => base.PaddingDirection;
			set => base.PaddingDirection = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override short PaddingValue
		{
			get => base.PaddingValue;
			set => base.PaddingValue = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		[ReadOnly(true)]
		public override string Bezeichnung
		{
			get => base.Bezeichnung;
			set => base.Bezeichnung = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		public override DmDruckVorlage Vorlage
		{
			// Inside a collection, the template comes from the collection's owner, so the column
			// follows the template it is listed in.
			get => Collection != null ? Collection.Vorlage : base.Vorlage;
			set => base.Vorlage = value;
		}

		/// <inheritdoc />
		[Browsable(false)]
		[ReadOnly(true)]
		public new long VorlageId
		{
			// The same rule applies to the id: while the column is listed, the owning template's
			// Id is returned; otherwise the stored VorlageId.
			get => Collection != null ? Collection.Vorlage.Id : base.VorlageId;
			set => base.VorlageId = value;
		}


		#endregion
	}
}
