using System;
using System.Collections;
using System.Collections.Generic;

using C1.C1Preview;

namespace Vallalia.Steuern.Formular
{
	/// <summary>
	/// Container für alle zu einer Steuerart gehörenden Objekte, vom Typ &lt;see cref="Formular"/&gt;.
	/// </summary>
	public class Formulare : MarshalByRefObject, IEnumerable, IDisposable
    {
        /// <summary>
        /// Keyed by form ID, so enumeration runs in ascending ID order. Add replaces a form with
        /// the same ID.
        /// </summary>
        private SortedList<int, Formular> _list;
        private readonly SteuerArtEnum    _art;
        private readonly ushort           _jahr;
        private F1Book                    _f1Book;
        private FeldWerte                 _werte;
		
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="steuerArt">&lt;see cref="Formular"/&gt;, für die die Objekte gellten</param>
        /// <param name="jahr">zugehöriges Erfassungsjahr.</param>
        internal Formulare(SteuerArtEnum steuerArt, ushort jahr)
        {
            _list  = new SortedList<int, Formular>();
            _art   = steuerArt;
            _jahr  = jahr;
            // One F1Book per instance, shared by every form passed to Add.
            _f1Book = new F1Book(Vallalia.Steuern.Formular.SteuerArt.GetVtsPfad(_art, _jahr));
        }

		/// <summary>
		/// Zugriff auf das F1Book
		/// </summary>
		public F1Book F1Book
		{
            get{ return _f1Book; }
		}                       
		
        public SteuerArtEnum SteuerArt
        {
            get{ return _art; }
        }
		
		/// <summary>
		/// Zugriff auf das Jahr.
		/// </summary>
        [System.CLSCompliant(false)]
        public ushort Jahr
        {
            get { return _jahr; }
        }
		
        /// <summary>
        /// Zugriff auf den ermittelten Offset für Template
        /// </summary>
		public int Offset
		{
            // Example: Jahr 2015 gives (2015 - 1990) * 100 = 2500. Years before 1990 give a
            // negative offset.
            get { return (Jahr - 1990)*100; }
		}
		
		/// <summary>
		/// Zugriff auf die Anzahl der eingetragenen Formulare
		/// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
		}

        public FeldWerte Werte
        { 
            get
            {
                return _werte;
            }
            set
            {
                // Must run while _werte still holds the old set, so that the old cells are blanked
                // before the new values are pushed to the forms and the book.
                ClearInputValues();
                _werte = value;
                foreach(Formular formular in this)
                    formular.Werte = _werte;
                _f1Book.SetWerte(_werte);
            }
        } // Werte

        /// <summary>
        /// Runs lazily. Unknown IDs are skipped, and every form returned has its fields loaded.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Formular> FormulareForIds(System.Collections.Generic.IEnumerable<int> ids)
        {
            foreach(int id in ids)
            {
                if(this.Exist(id))
                    yield return this.Item(id);
            } // foreach
        } // FormulareForIds

		/// <summary>
		/// Fügt eine &lt;see cref="Formular"/&gt;-Klasse der Collection hinzu.
		/// </summary>
		/// <param name="formular">Gültige &lt;see cref="Formular"/&gt;-Klasse.</param>
        public void Add(Formular formular)
        {
            if(formular != null)
            {
                if(_list.ContainsKey(formular.ID))
                    _list.Remove(formular.ID);

                _list.Add(formular.ID, formular);
                formular.F1book = _f1Book;
            } // if
        } // Add

		/// <summary>
		/// Zugriff auf das Formular-Objekt.
		/// </summary>
		/// <param name="formularId">Formular-ID</param>
		/// <returns>Ein Formular-Objekt, sonst <c>null</c></returns>
        public Formular Item(int formularId)
        {
            return this.Item(formularId, 0);
        } // Item

		/// <summary>
		/// Zugriff auf das Formular-Objekt.
		/// </summary>
		/// <param name="formularId">Formular-ID</param>
		/// <param name="offset">Offset innerhalb der Datei</param>
		/// <returns>Ein Formular-Objekt, sonst <c>null</c></returns>
        public Formular Item(int formularId, int offset)
        {
            Formular result;
            if(!_list.TryGetValue(formularId, out result))
                result = null;

            // Fields load only once. The offset only takes effect on the first load, and later
            // calls with another offset return the fields already loaded.
            if(result != null && result.IsFelderLoaded == false)
                result.Felder = FormularManager.GetFormularFelder(this.SteuerArt, result.ID, result, offset);

            return result;
        } // Item

		/// <summary>
		/// Prüft, ob das angegebene Formular-Objekt vorhanden ist?
		/// </summary>
		/// <param name="formularId">Der Formular-ID</param>
		/// <returns>true, wenn das Formular-Objekt vorhanden, sonst false.</returns>
        public bool Exist(int formularId)
        {						
            return _list.ContainsKey(formularId);
        } // Exist

        ///<param name="mandantenNummer">AbfrageMandantenNummer, dr Mand für Gewst auf 1 gerätschäftstiert wird.</param>
        [Obsolete("Überladung mit Laufwerk verwenden.")]
        [System.CLSCompliant(false)]
        public void SaveWerte(uint mandantenNummer)
        {
            this.SaveWerte(Config.Winmenue.ZentralesLaufwerk, mandantenNummer);
        } // SaveWerte

        [System.CLSCompliant(false)]
        public void SaveWerte(string laufwerk, uint mandantenNummer)
        {
            // The instance's year is used as the year or period. SaveFeldWerte throws if no values
            // are set.
            FeldWerteManager.SaveFeldWerte(laufwerk, mandantenNummer, _jahr, _werte);
        } // SaveWerte

        public C1PrintDocument GetPrintDocument(int[] formularIds)
        {
            C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
            doc.StartDoc();
            this.GetPrintDocument(doc, formularIds);
            doc.EndDoc();
            doc.Generate();
            return doc;
        } // GetPrintDocument

        public void GetPrintDocument(C1PrintDocument doc, int[] formularIds)
        {
            // A page break goes before every printed form except the first. IDs that do not exist
            // are skipped and produce no page.
            int cnt = 0;
            foreach(int formId in formularIds)
            {
                if(this.Exist(formId))
                {
                    if(cnt > 0)
                    {
                        RenderEmpty empty = new RenderEmpty();
                        empty.BreakAfter = BreakEnum.Page;
                        doc.Body.Children.Add(empty);
                    } // if
        
                    this.Item(formId).RenderToPrintDocument(doc);
                    ++cnt;
                } // if
            } // foreach
        } // GetPrintDocument

        /// <summary>
        /// A null queue gives a null document. ToArray keeps the queue order and leaves the queue
        /// untouched.
        /// </summary>
        public C1PrintDocument GetPrintDocument(Queue<int> formularIds)
        {
            if(formularIds != null)
                return GetPrintDocument(formularIds.ToArray());
            else
                return null;
        } // GetPrintDocument

        public System.Collections.Generic.List<Formular> GetFormulareByKennung(int kennung)
        {
            System.Collections.Generic.List<Formular> result = new System.Collections.Generic.List<Formular>();
            foreach(Formular formular in this)
            {
                if(formular.Kennung == kennung)
                    result.Add(formular);
            } // foreach

            return result;
        } // GetFormulareByKennung

        public int GetFirstFormular(FirstPage fp)
        {
            // Returns the smallest ID at or above the threshold among forms with Prev below 0. It
            // returns 0 if there is none. A form with Prev 0 never counts as a chain start.
            int result = 0;
            int offsetJahr = 0;

            // Example: Jahr 2015 gives a threshold of 2500 + 90 = 2590. Any other FirstPage uses
            // threshold 0.
            if(fp == FirstPage.Erstes_Jahr)
                offsetJahr = this.Offset + 90; // es soll dieses Erstjahres und nicht des Bogen1 verwendet werden

            foreach(Formular formular in this)
            {
                if(formular.ID >= offsetJahr && formular.Prev < 0)
                {
                    if(result > 0)
                    {
                        if(formular.ID < result)
                            result = formular.ID;
                    } // if
                    else
                        result = formular.ID;
                } // if
            } // foreach

            return result;
        } // GetFirstFormular

        public Queue<int> GetFormularChain(FirstPage fp)
        {
            int first = GetFirstFormular(fp);
            if(first <= 0)
                return null;

            Formular form = this.Item(first);
            if(form == null)
                return null;

            Queue<int> list = new Queue<int>();
            // Follows Next until it is not positive. Next links must not form a cycle, or this
            // loop never ends.
            while(form != null)
            {
                list.Enqueue(form.ID);
                form = (form.Next > 0) ? this.Item(form.Next) : null;
            } // while

            return list;
        } // GetFormularChain

        private void ClearInputValues()
        {
            if(_werte == null)
                return;

            // Recalculation is switched off while the cells are blanked one by one, then restored
            // to its previous state instead of being forced on.
            bool autoRecalc = _f1Book.AutoRecalc;
            _f1Book.AutoRecalc = false;
            foreach(FeldWert feld in _werte)
                _f1Book.SetWert(feld.Koordinate, "");

            _f1Book.AutoRecalc = autoRecalc;
        }
		
		#region IEnumerable Members

		/// <summary>
		/// Normaler enumerator
		/// </summary>
		public IEnumerator GetEnumerator() 
		{
			return _list.Values.GetEnumerator();			
		}
		#endregion
        
		/// <summary>
        /// Allgemeine Freigabe-Routine.
        /// </summary>
        ~Formulare()
        {
            Dispose(false);
        } // Destructor

        /// <summary>
        /// Eigentliche Freigabe-Routine.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing == true)
            {
                if(_f1Book != null)
                {
                    _f1Book.Dispose();
                    _f1Book = null;
                } // if

                if(_werte != null)
                {
                    _werte.Clear();
                    _werte = null;
                } // if

                // The list is set to null here, so the instance cannot be used after Dispose.
                _list.Clear();
                _list = null;
                GC.Collect();
            } // if
        } // Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}// ns
