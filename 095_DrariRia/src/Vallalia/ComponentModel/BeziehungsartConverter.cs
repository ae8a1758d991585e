using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms.Design;
using Vallalia.BusinessObjects;
using DrariRia;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Macht aus einem <see cref="DrariRia.Beziehungsart"/>-Objekt einen String.
    /// Im Entwurf wird eine Auswahl gezeigt.
    /// </summary>
    class BeziehungsartConverter : TypeConverter
    {
        private BaseObjectDesignerHost host;

        private StandardValuesCollection standardValues; // enthält alle Objekte, die vom Entwurf unterstützt werden
        private Dictionary<string, Beziehungsart> bezeichnungDict;

        #region standard values
        /// <summary>
        /// Gibt an, ob der Editor für diese Eigenschaft
        /// eine Auflistung von Standardwerten unterstützt
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // The host is cached here; GetStandardValues and CanConvertFrom load data only
                // after this has run with a host.
                host = context.GetService(typeof(BaseObjectDesignerHost)) as BaseObjectDesignerHost;
                return host != null;
			}

			return false;
        }

		/// <summary>
		/// Gibt die Standardwerte an, die für den
		/// angegebenen Kontext zulässig sind.
		/// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Loaded once per converter instance; a failed load leaves it null, so the next call
            // tries again.
            if (standardValues == null)
            {
                if (host != null)
                    LoadBeziehungsarten();
            }

			return standardValues;
        }

		private void LoadBeziehungsarten()
		{
			try
			{
				List<Beziehungsart> list;
				using (BeziehungsartManager mgr = new BeziehungsartManager(host.Laufwerk))
				{
					list = new List<Beziehungsart>(mgr.LoadList(Array.Empty<long>(), DateTime.Today).Values);
				}
				list.Sort(BeziehungsartComparer.Bezeichnung);

				// Case-insensitive under the current culture; for duplicate names, the later one
				// in sorted order wins.
				bezeichnungDict = new Dictionary<string, Beziehungsart>(StringComparer.CurrentCultureIgnoreCase);
				foreach (Beziehungsart item in list)
				{
					if (!string.IsNullOrEmpty(item.Bezeichnung))
						bezeichnungDict[item.Bezeichnung] = item;
				}

				standardValues = new StandardValuesCollection(list);
			}
			catch (Exception ex)
			{
				Trace.TraceError("Beziehungsarten konnten nicht ermittelt werden: " + ex.ToString());
				standardValues = null;
			}
		}

		/// <summary>
		/// Gibt an, ob eine persönliche Eigenschaftssuche in der Standardwerte-Auflistung
		/// enthalten ist.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
            // Not exclusive, so free text is allowed and ConvertFrom creates new entries for
            // unknown names.
            return false;
		}

		#endregion

		#region convert

		/// <summary>
		/// Gibt an, ob das Konvertieren vom angegebenen Typ in den Typ dieses
		/// <see cref="System.ComponentModel.TypeConverter"/> unterstützt wird.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
            if (context != null && sourceType == typeof(string))
            {
                if (bezeichnungDict == null && host != null)
                    LoadBeziehungsarten();
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Konvertiert den angegebenen Wert in den Typ dieses
		/// Konverters.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string bz = value as string;
				// Empty text, or names that were never loaded, yield null instead of a new object.
				if (string.IsNullOrEmpty(bz) || bezeichnungDict == null)
					return null;

                Beziehungsart ba;
                if (bezeichnungDict.TryGetValue(bz, out ba))
                {
                    return ba;
                }
                else
                {
                    // An unknown name creates an unsaved Beziehungsart and caches it, so the same
                    // text returns the same instance next time.
                    ba = new Beziehungsart();
                    ba.Bezeichnung = bz;
                    bezeichnungDict.Add(ba.Bezeichnung, ba);
                    return ba;
                }
            }

			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Gibt an, ob das Konvertieren vom Typ dieses <see cref="System.ComponentModel.TypeConverter"/>
		/// in den angegebenen Typ unterstützt wird.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Konvertiert den angegebenen Wert in den angegebenen Typ.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Beziehungsart b = value as Beziehungsart;
			if (b != null && destinationType == typeof(string))
				return b.Bezeichnung;

			return base.ConvertTo(context, culture, value, destinationType);
		}

		#endregion

		#region properties

		/// <summary>
		/// Gibt an, ob Eigenschaften für eine Reihe von Werten unterstützt werden.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// Gibt eine Auflistung der Eigenschaften für ein bestimmtes Wertobjekt unter Verwendung
		/// angegebener Attribute durch die Verwendung dieses Typkonverters zurück.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			if (value is Beziehungsart && context != null)
				return PropertyDescriptorCollection.Empty;

			return base.GetProperties(context, value, attributes);
		}

		#endregion
	}
}
