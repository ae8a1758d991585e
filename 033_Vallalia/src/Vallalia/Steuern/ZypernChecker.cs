/*
 * Cyprus checker, registered in UstIdChecker under prefix "CY". It verifies the length through
 * CheckLength, then the characters after the prefix.
 */
namespace Vallalia.Steuern
{
    internal class ZypernChecker : CountryChecker
    {
        public override string Prefix => "CY";

        public override bool Check(string id, out string error)
        {
            error = null;
            if (!CheckLength(id, ref error, 9))
                return false;

            // From index 2 on, each character must be alphanumeric, and the last must be a letter.
            // In "CY1A", the '1' passes as alphanumeric and the final 'A' as a letter.
            for (var i = 2; i < id.Length; ++i)
            {
                if (i == id.Length - 1 || !IsAlphaNumeric(id, i))
                {
                    if (!IsLetter(id, i))
                    {
                        error = "Auf das Präfix dürfen nur alphanumerische Zeichen folgen, abgeschlossen mit einem Buchstaben.";
                        return false;
                    }
                }
            }

            return true;
        }

        public override string Name { get; } = "Zypern";

        public override string[] ISOs => new[] { "CY" };

        public override KnownLand Kennung { get; } = KnownLand.Zypern;
    }
}
