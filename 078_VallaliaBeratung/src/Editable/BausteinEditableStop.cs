/*
 * Editable stop block. For blocks of type Stop it offers the general properties plus a title and a
 * format, with the format kept as a number in ParaZahl1.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;

namespace Vallalia.Beratung.Editable
{
    [TypeConverter(typeof(Design.BausteinEditableConverter))]
    public class BausteinEditableStop : BausteinEditableBase
    {
        public BausteinEditableStop(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        {
        }

        #region Parameter

        /// <summary>
        /// The override only forwards to the base member and adds the grid attributes.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("Parameter")]
        [DisplayName("Titel")]
        [Description("Anzuzeigende Titel")]
        public override string ParaTitel
        {
            get
            {
                return base.ParaTitel;
            }
            set
            {
                base.ParaTitel = value;
            }
        }


        [RefreshProperties(RefreshProperties.All)]
        [Category("Parameter")]
        [DisplayName("Format")]
        [Description("Stopkürzel Format")]
        public StopFormatTypes StopFormat
        {
            get
            {
                // The format enum is stored in ParaZahl1 as a decimal and cast through int in both
                // directions.
                return (StopFormatTypes)(int)ParaZahl1;
            }
            set
            {
                ParaZahl1 = (decimal)(int)value;
            }
        }
        #endregion


        public override List<string> VisibleProperties()
        {
            // For Stop blocks the base list is not consulted; other types fall back to it.
            if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.Stop)
            {
                List<string> list = GetAllgemeinProperties();
                list.Add("ParaTitel");
                list.Add("StopFormat");
                return list;
            }
            else
                return base.VisibleProperties();
        }
    }
}
