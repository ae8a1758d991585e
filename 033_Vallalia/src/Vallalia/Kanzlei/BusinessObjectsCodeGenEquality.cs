/*
 * Adds static field-by-field comparison to the same four classes. Each two-argument
 * BaseObjectEquals forwards with treatNullAndEmptyArrayAsEqual true and no ignore predicate. The
 * full overload returns true for the same reference or two nulls, false when just one is null, and
 * otherwise true only if every listed property matches or is skipped by ignoreProperty. References
 * are compared through their Id properties, so distinct instances holding the same Ids count as
 * equal.
 */
using System;
using Vallalia;
using Vallalia.Kanzlei;
#pragma warning disable CS0612
#pragma warning disable CS0618
#pragma warning disable CS1591
#pragma warning disable CS0108

namespace Vallalia.Kanzlei
{
    public partial class NotizCommentBase
    {
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizCommentBase x, Vallalia.Kanzlei.NotizCommentBase y)
        {
            return NotizCommentBase.BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Only the properties named here are compared; the Loaded flags and the referenced objects
        /// themselves are not.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizCommentBase x, Vallalia.Kanzlei.NotizCommentBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {

            // Covers both arguments being null, so BaseObjectEquals(null, null) is true.
            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;



            // A property counts as matching when ignoreProperty returns true for its name or its
            // values are equal; for example, a predicate returning true for "Kommentar" lets two
            // comments differing only in text compare equal.
            if ((ignoreProperty != null && ignoreProperty("NotizId")) || (x.NotizId == y.NotizId))
            {
                if ((ignoreProperty != null && ignoreProperty("Typ")) || (x.Typ == y.Typ))
                {
                    // Strings use ==, so "a" equals another "a" by content, but null and ""
                    // differ.
                    if ((ignoreProperty != null && ignoreProperty("Kommentar")) || (x.Kommentar == y.Kommentar))
                    {
                        // NotizId and LinkedVorgangId go through their getters, so a held object's
                        // Id counts even when the stored field differs.
                        if ((ignoreProperty != null && ignoreProperty("LinkedVorgangId")) || (x.LinkedVorgangId == y.LinkedVorgangId))
                        {
                            if ((ignoreProperty != null && ignoreProperty("Adresscode")) || (x.Adresscode == y.Adresscode))
                            {
                                if ((ignoreProperty != null && ignoreProperty("Auftragscode")) || (x.Auftragscode == y.Auftragscode))
                                {
                                    if ((ignoreProperty != null && ignoreProperty("Id1")) || (x.Id1 == y.Id1))
                                    {
                                        if ((ignoreProperty != null && ignoreProperty("Id2")) || (x.Id2 == y.Id2))
                                        {
                                            if ((ignoreProperty != null && ignoreProperty("ReplyId")) || (x.ReplyId == y.ReplyId))
                                            {
                                                if ((ignoreProperty != null && ignoreProperty("ReplyType")) || (x.ReplyType == y.ReplyType))
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached as soon as any compared property differs.
            return false;
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizErinnerungBase
    {
        /// <summary>
        /// Passes true and null, the same defaults as the other classes' short overloads.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizErinnerungBase x, Vallalia.Kanzlei.NotizErinnerungBase y)
        {
            return NotizErinnerungBase.BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizErinnerungBase x, Vallalia.Kanzlei.NotizErinnerungBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {

            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;



            // Checks run in the order NotizId, SachbearbeiterId, ErinnernAm and stop at the first
            // mismatch.
            if ((ignoreProperty != null && ignoreProperty("NotizId")) || (x.NotizId == y.NotizId))
            {
                if ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId))
                {
                    // DateTime == compares ticks only, so two times equal in ticks but differing
                    // in DateTimeKind are treated as equal.
                    if ((ignoreProperty != null && ignoreProperty("ErinnernAm")) || (x.ErinnernAm == y.ErinnernAm))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class NotizReadStatus
    {
        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizReadStatus x, Vallalia.Kanzlei.NotizReadStatus y)
        {
            return NotizReadStatus.BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.NotizReadStatus x, Vallalia.Kanzlei.NotizReadStatus y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {

            if (object.ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;



            // One && chain with the same short-circuit order as the nested ifs elsewhere; only the
            // two Ids are compared.
            return ((ignoreProperty != null && ignoreProperty("NotizId")) || (x.NotizId == y.NotizId)) && ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId));

        }
    }
}



namespace Vallalia.Kanzlei
{
    public partial class ProzCustomFunktionen
    {
        public static bool BaseObjectEquals(Vallalia.Kanzlei.ProzCustomFunktionen x, Vallalia.Kanzlei.ProzCustomFunktionen y)
        {
            return ProzCustomFunktionen.BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.ProzCustomFunktionen x, Vallalia.Kanzlei.ProzCustomFunktionen y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {

            if (object.ReferenceEquals(x, y))
                return true;
            // A single null argument is unequal to any instance.
            if (x == null || y == null)
                return false;



            if ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || (x.Bezeichnung == y.Bezeichnung))
            {
                if ((ignoreProperty != null && ignoreProperty("FunktionTyp")) || (x.FunktionTyp == y.FunktionTyp))
                {
                    if ((ignoreProperty != null && ignoreProperty("Angaben")) || (x.Angaben == y.Angaben))
                    {
                        // Compares group Ids, so two functions under distinct group instances that
                        // share an Id match, and two functions without a group (Id 0) match.
                        if ((ignoreProperty != null && ignoreProperty("FunktionsgruppeId")) || (x.FunktionsgruppeId == y.FunktionsgruppeId))
                        {
                            if ((ignoreProperty != null && ignoreProperty("Sortierung")) || (x.Sortierung == y.Sortierung))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
