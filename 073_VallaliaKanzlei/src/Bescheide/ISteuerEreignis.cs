/*
 * Read-only view of a dated event for a year and Steuerfall, with description, status text, an
 * image and a done flag.
 */
using System;
using System.Drawing;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei.Bescheide
{
public interface ISteuerEreignis
{
    int Jahr { get; }

    Steuerfaelle Steuerfall { get; }

    DateTime Datum { get; }

    string Beschreibung { get; }

    string Status { get; }

    int SbNummer { get; }

    Image Symbol { get; }

    bool Erledigt { get; }
}
}
