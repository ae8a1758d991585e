/*
 * Minimal read-only account view: Id, name, type, display number, Mandant Id and validity dates.
 */
using DrariRia;
using System;

namespace Vallalia.Rechnungswesen
{
    public interface IKontoSimple
    {
        long Id { get; }
        string BezeichnungFibu { get; }
        KontenTypen Typ { get; }
        string DisplayNummer { get; }
        long MandantId { get; }
        DateTime BeginnKonto { get; }
        DateTime EndeKonto { get; }
    }
}
