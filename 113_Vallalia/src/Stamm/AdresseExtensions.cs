/*
 * Replaces every "*" in an Adresse's salutation texts with its Name. A null address, or null or
 * empty text, is returned unchanged.
 */
using System;

namespace Vallalia.Stamm
{
    public static class AdresseExtensions
    {
        public static string ResolveBriefanrede(this Adresse adresse)
        {
            var briefanrede = adresse?.Briefanrede;

            if (string.IsNullOrEmpty(briefanrede))
                return briefanrede;

            // For example, "Sehr geehrter *" with Name "Kant" gives "Sehr geehrter Kant".
            return briefanrede.Replace("*", adresse.Name);
        }

        public static string ResolveBriefanrede2(this Adresse adresse)
        {
            var briefanrede2 = adresse?.Briefanrede2;

            if (string.IsNullOrEmpty(briefanrede2))
                return briefanrede2;

            return briefanrede2.Replace("*", adresse.Name);
        }
    }
}
