/*
 * Turns a pair of delegates over a BelegFeldCollection into a Json.NET value provider. A synthetic
 * JSON property on MandantSettingsModel can then read from and write to the model's FieldSettings
 * rather than a real member. A null getter makes the property write-only, and a null setter makes
 * it read-only.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace Vallalia.Workflow.Serialization
{
   internal sealed class BelegFeldListValueProvider : IValueProvider
   {
      private readonly Action<BelegFeldCollection, List<BelegFeld>> setValue;
      private readonly Func<BelegFeldCollection, IEnumerable<BelegFeld>> getValue;

      internal BelegFeldListValueProvider(Func<BelegFeldCollection, IEnumerable<BelegFeld>> getValue, Action<BelegFeldCollection, List<BelegFeld>> setValue)
      {
         this.getValue = getValue;
         this.setValue = setValue;
      }

      object IValueProvider.GetValue(object target)
      {
         // A null getter marks the property as write-only, as the resolver does for
         // ReihenfolgeIgnore, so any read attempt fails here.
         if (getValue is null)
         {
            throw new NotSupportedException("Eigenschaft ist lesegeschützt.");
         }

         if (!(target is MandantSettingsModel model))
         {
            throw new ArgumentException("Objekte vom Typ " + (target?.GetType().Name ?? "null") + " werden nicht unterstützt.", nameof(target));
         }

         return getValue(model.FieldSettings);
      }

      void IValueProvider.SetValue(object target, object value)
      {
         if (setValue is null)
         {
            throw new NotSupportedException("Eigenschaft ist schreibgeschützt.");
         }

         if (!(target is MandantSettingsModel model))
         {
            throw new ArgumentException("Objekte vom Typ " + (target?.GetType().Name ?? "null") + " werden nicht unterstützt.", nameof(target));
         }

         // A JSON null leaves the field settings unchanged rather than clearing them.
         if (value is null)
         {
            return;
         }

         // Json.NET builds the value from the property's declared type, List<BelegFeld>, so any
         // other type means the contract and the provider disagree.
         if (!(value is List<BelegFeld> list))
         {
            throw new ArgumentException("Eigenschaftenwert vom Typ " + (value?.GetType().Name ?? "null") + " wird nicht unterstützt.", nameof(value));
         }

         setValue(model.FieldSettings, list);
      }
   }
}
