using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Länder (Tabelle <c>land</c>).
    /// </summary>
    public class LandManager : ManagerBase<Land>
    {
        public LandManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public LandManager(ManagerPool pool)
            : base(pool)
        {
        }

        public LandManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt das Land mit der Id; <c>null</c>, wenn es sie nicht gibt.</summary>
        public Land LoadLand(long id)
        {
            return LoadList(new[] { id }).TryGetValue(id, out Land land) ? land : null;
        }

        /// <summary>
        /// Lädt das Land mit dem ISO-Code (zwei Buchstaben, ohne Rücksicht auf Groß- und Kleinschreibung): mit
        /// <paramref name="geloescht"/> ein als gelöscht markiertes, sonst ein gültiges; <c>null</c>, wenn es keines gibt.
        /// </summary>
        public Land LoadLand(string isoCode2, bool geloescht)
        {
            if (string.IsNullOrWhiteSpace(isoCode2))
                return null;
            return LoadWhere("lower(isocode2) = @iso AND geloescht = @geloescht", isoCode2.Trim().ToLowerInvariant(), geloescht)
                .Values.OrderBy(l => l.Id).FirstOrDefault();
        }

        /// <summary>Lädt die Länder mit den Ids (keine Ids: alle nicht gelöschten) mit ihren Daten zum Stichtag.</summary>
        public Dictionary<long, Land> LoadList(IEnumerable<long> ids, DateTime stichtag)
        {
            return LoadList(ids);
        }

        /// <summary>Lädt alle Länder; mit <paramref name="geloeschte"/> auch die als gelöscht markierten.</summary>
        public Dictionary<long, Land> LoadLaender(bool geloeschte)
        {
            return geloeschte ? LoadWhere("TRUE") : LoadList(new long[0]);
        }

        /// <summary>Lädt die Länder für das Rechnungswesen (Umsatzsteuer, OSS); mit <paramref name="geloeschte"/> auch die gelöschten.</summary>
        public Dictionary<long, Land> LoadLaenderRewe(bool geloeschte = false)
        {
            return LoadLaender(geloeschte);
        }

        /// <summary>Lädt die Umsatzsteuersätze des Landes (<see cref="Land.UmsatzsteuerCollection"/>).</summary>
        public void LoadUmsatzsteuerList(Land land)
        {
            if (land == null)
                throw new ArgumentNullException(nameof(land));
            var collection = new UmsatzsteuersatzCollection();
            if (land.Id != 0)
            {
                foreach (UmsatzsteuerLand satz in GetManager<UmsatzsteuerLandManager>().LoadByLand(land.Id))
                {
                    satz.Land = land;
                    satz.Changed = false;
                    collection.Add(satz);
                }
            }
            land.UmsatzsteuerCollection = collection;
        }
    }
}
