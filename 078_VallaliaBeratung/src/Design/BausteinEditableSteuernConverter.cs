/*
 * When no Vallalia licence is present, narrows the property list of a BausteinEditableSteuern in
 * the designer to its general properties. The licence check runs once per converter instance and
 * is cached. The base converter has already kept only the instance's visible properties, so the
 * result is the overlap of both name lists.
 */
namespace Vallalia.Beratung.Design
{
    using Vallalia.Beratung.Editable;
    using Vallalia.Common;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    internal class BausteinEditableSteuernConverter : BausteinEditableConverter
    {
        /// <summary>
        /// Null means the licence has not been checked yet; the first GetProperties call fills it
        /// in.
        /// </summary>
        private bool? vallaliaLizenz = null;

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (!vallaliaLizenz.HasValue) vallaliaLizenz = VallaliaLizenz.IstVallaliaLizenz();
            PropertyDescriptorCollection propColl = base.GetProperties(context, value, attributes);
            // With a licence, the base collection passes through unchanged.
            if (!vallaliaLizenz.Value)
            {
                var newColl = new List<PropertyDescriptor>();
                // If the instance is any other type, newColl stays empty and no properties are
                // shown.
                if (context.Instance is BausteinEditableSteuern)
                {
                    var list = ((BausteinEditableSteuern)context.Instance).GetAllgemeinProperties();
                    foreach (PropertyDescriptor pd in propColl)
                    {
                        if (list.Contains(pd.Name)) newColl.Add(pd);
                    }
                }
                propColl = new PropertyDescriptorCollection(newColl.ToArray());
            }
            return propColl;
        }
    }
}
