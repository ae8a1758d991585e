/*
 * Converts MandantSettingsModel to and from JSON, using a MandantSettingsContractResolver built
 * for each direction. Reading falls back to a default model for blank input and for JSON that
 * fails with the two caught exception types. When a standard collection is supplied, it fills
 * field settings that were left at their defaults.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;

namespace Vallalia.Workflow.Serialization
{
   public static class MandantSettingsExtensions
   {
      public static string JsonSerialize(this MandantSettingsModel model)
      {
         // A null model gives a null string, not the JSON text "null".
         if(model is null)
         { 
            return null; 
         }

         var settings = new JsonSerializerSettings()
         {
            ContractResolver = new MandantSettingsContractResolver(forSerialization: true)
         };

         return JsonConvert.SerializeObject(model, settings);
      }

      public static MandantSettingsModel Deserialize(this string json, long mandantId, BelegFeldCollection standardFieldSettings = null)
      {
         // Empty or whitespace-only input gives the default model without calling the parser.
         if(string.IsNullOrWhiteSpace(json))
         {
            return MandantSettingsModel.CreateDefault(mandantId, standardFieldSettings);
         }

         try
         {
            var settings = new JsonSerializerSettings
            {
               ContractResolver = new MandantSettingsContractResolver(forSerialization: false)
            };

            MandantSettingsModel model = JsonConvert.DeserializeObject<MandantSettingsModel>(json, settings);

            // The standard settings are copied only if the JSON left the field settings in their
            // default state, for example when no field lists were present.
            if (standardFieldSettings is not null && model.FieldSettings.IsDefault)
            {
               standardFieldSettings.CopyTo(model.FieldSettings);
            }

            // Clearing the flag makes a freshly loaded model report no pending changes.
            model.IsDirty = false;
            return model;
         }
         catch (ArgumentException argEx)
         {
            // This includes the ArgumentException thrown by BelegFeldListValueProvider for
            // unsupported targets or values. Other exception types are not caught and reach the
            // caller.
            Trace.TraceWarning("Die Einstellungen des Mandanten Id {0} konnten nicht deserialisiert werden: {1}", mandantId, argEx);
            return MandantSettingsModel.CreateDefault(mandantId, standardFieldSettings);
         }
         catch (JsonReaderException jrex)
         {
            Trace.TraceWarning("Die Einstellungen des Mandanten Id {0} konnten nicht deserialisiert werden: {1}", mandantId, jrex);
            return MandantSettingsModel.CreateDefault(mandantId, standardFieldSettings);
         }
      }
   }
}
