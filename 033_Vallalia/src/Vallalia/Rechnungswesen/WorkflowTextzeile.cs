/*
 * Represents one text line attached to a WorkflowObjekt, with a running number, line type, text,
 * user name and documentation date. Each property setter acts only on a real change, then sets
 * Changed and raises PropertyChanged. The referenced WorkflowObjekt and its numeric id are kept in
 * step both ways: setting the object updates the id, and setting a mismatching id drops the loaded
 * object. SetWorkflowObjekt assigns both without marking the line changed, and BaseObjectEquals
 * compares two lines property by property with optional exclusions.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	public class WorkflowTextzeile : BaseObject
	{
        private WorkflowObjekt _workflowObjekt;
        private int _laufendeNummer;
        private WorkflowTextzeilenTyp _textzeilenTyp;
        private string _text;
        private string _anwenderName;
        private DateTime _dokumentationsDatum;

        public WorkflowTextzeile()
        { }
		
		/// <summary>
		/// The attributes mark the reference as required and as cascading when the referred object
		/// is deleted; the setter compares by reference, so assigning an equal but different
		/// instance still counts as a change.
		/// </summary>
		[Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual WorkflowObjekt WorkflowObjekt
        {
            get { return _workflowObjekt; }
            set
            {
                if (!ReferenceEquals(_workflowObjekt, value))
                {
                    _workflowObjekt = value;
                    this.Changed = true;
                    // Goes through the WorkflowObjektId setter, which raises its own event and
                    // sets Changed again; the object is already assigned, so its Id matches and
                    // that setter's reset branch is skipped. Null gives id 0.
                    WorkflowObjektId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("WorkflowObjekt"));
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int LaufendeNummer
        {
            get { return _laufendeNummer; }
            set
            {
                if (_laufendeNummer != value)
                {
                    _laufendeNummer = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LaufendeNummer"));
                }
            }
        }

        [Required(true)]
        public virtual WorkflowTextzeilenTyp TextzeilenTyp
        {
            get { return _textzeilenTyp; }
            set
            {
                if (_textzeilenTyp != value)
                {
                    _textzeilenTyp = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TextzeilenTyp"));
                }
            }
        }

        public virtual string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        public virtual string AnwenderName
        {
            get { return _anwenderName; }
            set
            {
                if (_anwenderName != value)
                {
                    _anwenderName = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AnwenderName"));
                }
            }
        }

        public virtual DateTime DokumentationsDatum
        {
            get { return _dokumentationsDatum; }
            set
            {
                if (_dokumentationsDatum != value)
                {
                    _dokumentationsDatum = value;
                    this.Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DokumentationsDatum"));
                }
            }
        }

        /// <summary>
        /// Markiert zu welchem Zeitpunkt das setzen der separaten Id's stattgefunden hat
        /// </summary>
        private bool _workflowObjektLoaded;
        /// <summary>
        /// Within this class the flag is only ever cleared, in the WorkflowObjektId setter on an id
        /// mismatch; nothing here sets it to true.
        /// </summary>
        [Browsable(false)]
        public bool WorkflowObjektLoaded
        {
            get { return _workflowObjektLoaded; }
            set { _workflowObjektLoaded = value; }
        }

        private long _workflowObjektId;
        /// <summary>
        /// The getter prefers the loaded object's Id and falls back to the stored field, so the
        /// field decides the result only while no object is set.
        /// </summary>
        public virtual long WorkflowObjektId
        {
            get { return (WorkflowObjekt != null) ? WorkflowObjekt.Id : _workflowObjektId; }
            set
            {
                if (_workflowObjektId != value)
                {
                    _workflowObjektId = value;
                    OnPropertyChanged("WorkflowObjektId");
                    this.Changed = true;

                    // ID wurde geändert und Objekt ist nicht mehr synchron --> Objekt zurücksetzen
                    if (_workflowObjekt != null && _workflowObjekt.Id != value)
                    {
                        // Trace: with an object of Id 5, setting 7 stores 7, then clearing the
                        // object runs its setter, which writes WorkflowObjektId = 0 and overwrites
                        // the field. That is why the field is written back to 7 and the event
                        // raised again afterwards.
                        WorkflowObjekt = null;
                        this._workflowObjektLoaded = false;

                        _workflowObjektId = value;
                        OnPropertyChanged("WorkflowObjektId");
                    }
                }
            }
        }
        /// <summary>
        /// Assigns object and id together without setting Changed and without a reference check,
        /// raising only the WorkflowObjekt event when asked; WorkflowObjektLoaded is left as it is.
        /// </summary>
        protected internal void SetWorkflowObjekt(WorkflowObjekt value, bool raisePropertyChanged)
        {
            this._workflowObjekt = value;

            if (value == null)
                this._workflowObjektId = 0;
            else
                this._workflowObjektId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("WorkflowObjekt");
        }

        public override string ToString()
        {
            // A null Text adds nothing to the concatenation, so the result then ends with the
            // space after the type.
            return TypeDescriptor.GetConverter(typeof(WorkflowTextzeilenTyp)).ConvertToString(TextzeilenTyp) + " " + Text;
        }

        /// <summary>
        /// Haben zwei WorkflowTextzeile-Objekte die gleiche ID?
        /// </summary>
        /// <param name="x">Objekt 1</param>
        /// <param name="y">Objekt 2</param>
        /// <returns>bool</returns>
        public static bool BaseObjectEquals(WorkflowTextzeile x, WorkflowTextzeile y)
        {
            // Passes true for the flag and no ignore predicate, so every listed property takes
            // part.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Haben zwei WorkflowTextzeile-Objekte die gleiche ID?
        /// </summary>
        /// <param name="x">Objekt 1</param>
        /// <param name="y">Objekt 2</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Soll Null-Wert und Empty-Array als gleich behandelt werden?</param>
        /// <param name="ignoreProperty">Eigenschaften, die nicht miteinander verglichen werden sollen.</param>
        /// <returns>bool</returns>
        public static bool BaseObjectEquals(WorkflowTextzeile x, WorkflowTextzeile y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Two nulls are equal through the reference check; exactly one null is unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            // Each property counts as equal when the predicate excludes its name or the values
            // match, and && stops at the first mismatch, so later names never reach the predicate.
            // WorkflowObjektId is read through its getter, so a loaded object's Id is compared.
            if (((ignoreProperty != null && ignoreProperty.Invoke("WorkflowObjektId")) || (x.WorkflowObjektId == y.WorkflowObjektId)) &&
                ((ignoreProperty != null && ignoreProperty.Invoke("LaufendeNummer")) || (x.LaufendeNummer == y.LaufendeNummer)) &&
                ((ignoreProperty != null && ignoreProperty.Invoke("TextzeilenTyp")) || (x.TextzeilenTyp == y.TextzeilenTyp)) &&
                ((ignoreProperty != null && ignoreProperty.Invoke("Text")) || (x.Text == y.Text)) &&
                ((ignoreProperty != null && ignoreProperty.Invoke("AnwenderName")) || (x.AnwenderName == y.AnwenderName)) &&
                ((ignoreProperty != null && ignoreProperty.Invoke("DokumentationsDatum")) || (x.DokumentationsDatum == y.DokumentationsDatum)))
                return true;

            return false;
        }
	}
}
