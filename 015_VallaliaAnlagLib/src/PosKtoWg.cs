using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Eine Zeile der Anlagenübersicht: Position, Konto, ESt-Bereich und Wirtschaftsgut.
    /// Konto, Bereich und Wirtschaftsgut dürfen null sein (Positions- und Kontozeilen).
    /// Geschrieben aus den Aufrufern (WgFilter, AfaOnlineManager, SelectablePosKtoWg).
    /// </summary>
    [Serializable]
    public class PosKtoWg
    {
        private readonly AfaWgPosition position;
        private readonly AfaWgKonto konto;
        private readonly AfaWgEstBereich estgBereich;
        private readonly AfaWirtschaftsgut wirtschaftsgut;

        public PosKtoWg(AfaWgPosition pos, AfaWgKonto konto, AfaWgEstBereich bereich, AfaWirtschaftsgut wirtschaftsgut)
        {
            this.position = pos;
            this.konto = konto;
            this.estgBereich = bereich;
            this.wirtschaftsgut = wirtschaftsgut;
        }

        public AfaWgPosition Position
        {
            get { return position; }
        }

        public AfaWgKonto Konto
        {
            get { return konto; }
        }

        public AfaWgEstBereich EStGBereich
        {
            get { return estgBereich; }
        }

        public AfaWirtschaftsgut Wirtschaftsgut
        {
            get { return wirtschaftsgut; }
        }

        /// <summary>
        /// Zeile einer Einkommensteuer-Position (wie AfaPosKtoWg: nach der Position).
        /// </summary>
        public bool IsEinkommensteuer
        {
            get { return position != null && position.IsEinkommensteuer; }
        }

        /// <summary>
        /// Die angezeigte Kontonummer (nach dem Kontenplan), null ohne Konto.
        /// </summary>
        public long? WgKontoNummer
        {
            get
            {
                long nummer;
                if (konto != null && long.TryParse(konto.KontoNummer, out nummer))
                    return nummer;
                return null;
            }
        }

        public string WgKontoBezeichnung
        {
            get { return konto != null ? konto.Bezeichnung ?? string.Empty : string.Empty; }
        }

        public virtual string WgBezeichnung
        {
            get { return wirtschaftsgut != null ? wirtschaftsgut.Bezeichnung : string.Empty; }
        }

        public virtual long? WgNummer
        {
            get { return wirtschaftsgut != null ? wirtschaftsgut.Nummer : (long?)null; }
        }

        /// <summary>
        /// Bezeichnung des Wirtschaftsguts selbst (auch wenn es zu einem Pool gehört).
        /// </summary>
        protected string ChildWgBezeichnung
        {
            get { return wirtschaftsgut != null ? wirtschaftsgut.Bezeichnung : string.Empty; }
        }

        protected long? ChildWgNummer
        {
            get { return wirtschaftsgut != null ? wirtschaftsgut.Nummer : (long?)null; }
        }
    }
}
