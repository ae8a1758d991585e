/*
 * Contract for a clerk entry pairing a Sachbearbeiter with a WebUserBase, with display strings and
 * an active flag; implementers must also provide equality.
 */
using System;
using DrariRia;
using Vallalia.Web;

namespace vallalia.workflow3.ui.Interfaces
{
    public interface IMySachbearbeiter : IEquatable<IMySachbearbeiter>
    {
        long Id { get; }
        string NameVorname { get; }
        Sachbearbeiter Sachbearbeiter { get; }
        WebUserBase Webuser { get; }
        long Nummer { get; }
        string DisplayNummerNameVorname { get; }
        string Kuerzel { get; }
        bool IsActive { get; }
    }
}
