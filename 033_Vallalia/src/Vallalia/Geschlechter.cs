/*
 * Salutation choice whose Descriptions are forms of address rather than the member names.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum Geschlechter {
        /// <summary>
        /// The leading space is part of the prompt text.
        /// </summary>
        [Description(" <bitte auswählen>")]
        Unbekannt = 0,

        [Description("Herrn")]
        Maennlich = 1,

        [Description("Frau")]
		Weiblich = 2,
        	}
}
