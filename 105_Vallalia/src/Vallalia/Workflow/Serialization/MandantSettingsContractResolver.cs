/*
 * Builds the Json.NET contract for MandantSettingsModel from its ordinary properties plus
 * synthetic properties that present the FieldSettings collection as lists of field ids. Each
 * synthetic property uses a BelegFeldListValueProvider. Its getter filters the collection, and its
 * setter passes the read list to the matching Set method on the collection. When writing, lists
 * that match the standard state are left out. Only the instance built for reading accepts
 * ReihenfolgeIgnore, which marks the listed fields as unused.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Workflow.Serialization
{
   internal sealed class MandantSettingsContractResolver : DefaultContractResolver
   {
      /// <summary>
      /// If true, the write-only ReihenfolgeIgnore property is left out of the contract.
      /// </summary>
      private readonly bool forSerialization;

      public MandantSettingsContractResolver(bool forSerialization)
      {
         this.forSerialization = forSerialization;
      }

      protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
      {
         // Json.NET calls this method for every object contract it builds, so any other object
         // type reached while reading or writing throws here.
         if (type != typeof(MandantSettingsModel))
         {
            throw new NotSupportedException("Der " + nameof(MandantSettingsContractResolver) + " unterstützt nur " + nameof(MandantSettingsModel) + " Objekte.");
         }

         IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);

         // PflichtFelder lists the ids of fields that are required but not fixed-required. It is
         // written only when at least one such field exists, so an empty list is never written.
         var prop = new JsonProperty
         {
            DeclaringType = typeof(MandantSettingsModel),
            PropertyName = "PflichtFelder",
            PropertyType = typeof(List<BelegFeld>),
            ValueProvider = new BelegFeldListValueProvider(x => x.Where(f => f.IsPflicht && !f.IsFixesPflichtFeld).Select(f => f.Id).ToList(),
                                                           (c, v) => c.SetPflichtFelder(v)),
            ShouldSerialize = x => ShouldSerializePflichtFelder(((MandantSettingsModel)x).FieldSettings),
            ShouldDeserialize = x => true,
            Readable = true,
            Writable = true
         };
         properties.Add(prop);

         // Reihenfolge lists every field id in collection order and is written only when that
         // order differs from the standard order.
         prop = new JsonProperty
         {
            DeclaringType = typeof(MandantSettingsModel),
            PropertyName = "Reihenfolge",
            PropertyType = typeof(List<BelegFeld>),
            ValueProvider = new BelegFeldListValueProvider(x => x.Select(f => f.Id).ToList(),
                                                           (c, v) => c.SetReihenfolge(v)),
            ShouldSerialize = x => !((MandantSettingsModel)x).FieldSettings.IsStandardReihenfolge,
            ShouldDeserialize = x => true,
            Readable = true,
            Writable = true
         };
         properties.Add(prop);

         // UsedFields lists the ids of used fields and is written only when usage differs from the
         // standard.
         prop = new JsonProperty
         {
            DeclaringType = typeof(MandantSettingsModel),
            PropertyName = "UsedFields",
            PropertyType = typeof(List<BelegFeld>),
            ValueProvider = new BelegFeldListValueProvider(x => x.Where(f => f.IsUsed).Select(f => f.Id).ToList(),
                                                          (c, v) => c.SetUsedFelder(v)),
            ShouldSerialize = x => !((MandantSettingsModel)x).FieldSettings.IsStandardVerwendung,
            ShouldDeserialize = x => true,
            Readable = true,
            Writable = true
         };
         properties.Add(prop);

         // ReihenfolgeIgnore has no getter, so it is added only when reading, where it is applied
         // through SetHiddenFields.
         if (!forSerialization)
         {           
            prop = new JsonProperty
            {
               DeclaringType = typeof(MandantSettingsModel),
               PropertyName = "ReihenfolgeIgnore",
               PropertyType = typeof(List<BelegFeld>),
               ValueProvider = new BelegFeldListValueProvider(null, SetHiddenFields),
               ShouldDeserialize = x => true,
               Readable = true,
               Writable = true
            };
            properties.Add(prop);
         }

         return properties;
      }

      /// <summary>
      /// Uses the same filter as the PflichtFelder getter, so the property is written exactly when
      /// that getter would return a non-empty list.
      /// </summary>
      private static bool ShouldSerializePflichtFelder(BelegFeldCollection fields)
      {
         foreach(BelegFeldModel field in fields)
         {
            if(field.IsPflicht && !field.IsFixesPflichtFeld)
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Every field is updated, not only the listed ones. For fields A, B and C with hiddenFields
      /// [B], A and C become used and B becomes unused. Duplicate ids in the list have no extra
      /// effect.
      /// </summary>
      private static void SetHiddenFields(BelegFeldCollection settings, List<BelegFeld> hiddenFields)
      {
         var hidden = hiddenFields.ToHashSet();

         foreach(BelegFeldModel field in settings)
         {
            field.IsUsed = !hidden.Contains(field.Id);
         }
      }
   }
}
