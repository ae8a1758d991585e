/*
 * Holds the plain data of a client order: address, order code, period, plan dates and figures,
 * priority and statuses. It raises PropertyChanged for each property whose value actually changes,
 * because every setter compares the old and new value first and assigning an equal value raises no
 * event. Two setters carry rules beyond storage. VorgStatusAbgerechnet accepts only Fertig or
 * Abgerechnet and maps Undefiniert to Fertig. DefinedStatus clears the half-finished flag when it
 * reaches Fertig or Abgerechnet. Derived classes override the virtual properties to add fallbacks
 * and restrictions.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Stamm.Kanzlei
{

	#region MandantenAuftragBase

	[Serializable]
	[DebuggerDisplay("{Adresscode}/{Auftragscode}/{VZR}")]
	public class MandantenAuftragBase : System.ComponentModel.INotifyPropertyChanged, IMandantenAuftrag
	{
		
		#region Konstruktion

		public MandantenAuftragBase()
		{
		}
		#endregion

		#region Properties

		private string auftragscode;

		private MonatJahr vzr;

		public MonatJahr VZR
		{
			get{ return vzr; }
			set
			{
				if(vzr != value)
				{
					vzr = value;
					OnPropertyChanged("VZR");
				}
			}
		}

		private string adresscode;

		public string Adresscode
		{
			get{ return adresscode; }
			set
			{
				if(adresscode != value)
				{
					adresscode = value;
					OnPropertyChanged("Adresscode");
				}
			}
		}

		/// <summary>
		/// Virtual so that derived orders can supply the code from elsewhere; the base getter only
		/// returns the stored field.
		/// </summary>
		public virtual string Auftragscode
		{
			get{ return auftragscode; }
			set
			{
				if(auftragscode != value)
				{
					auftragscode = value;
					OnPropertyChanged("Auftragscode");
				}
			}
		}

		private string bezeichnung;

		public virtual string Bezeichnung
		{
			get{ return bezeichnung; }
			set
			{
				if(bezeichnung != value)
				{
					bezeichnung = value;
					OnPropertyChanged("Bezeichnung");
				}
			}
		}

		private DateTime planBeginn;

		public DateTime PlanBeginn
		{
			get{ return planBeginn; }
			set
			{
				if(planBeginn != value)
				{
					planBeginn = value;
					OnPropertyChanged("PlanBeginn");
				}
			}
		}

		private DateTime planEnde;

		public DateTime PlanEnde
		{
			get{ return planEnde; }
			set
			{
				if(planEnde != value)
				{
					planEnde = value;
					OnPropertyChanged("PlanEnde");
				}
			}
		}

		private VorgangStatus vorgStatusAbgerechnet;

		///<summary>
		/// Status, in den dieser Auftrag geht, wenn der Status abgerechnet erreicht wird.
		/// </summary>
		public virtual VorgangStatus VorgStatusAbgerechnet
		{
			get { return vorgStatusAbgerechnet; }
			set
			{
				// The second test skips the case where Undefiniert would map to a Fertig that is
				// already stored, so no change event is raised for a value that stays the same.
				if(vorgStatusAbgerechnet != value && !(value == VorgangStatus.Undefiniert && vorgStatusAbgerechnet == VorgangStatus.Fertig))
				{
					switch(value)
					{
						// Undefiniert is stored as Fertig; e.g. assigning Undefiniert to an order
						// holding Abgerechnet leaves Fertig and raises one event.
						case VorgangStatus.Undefiniert:
							vorgStatusAbgerechnet = VorgangStatus.Fertig;
							break;
						
						case VorgangStatus.Abgerechnet:
						case VorgangStatus.Fertig:
							vorgStatusAbgerechnet = value;
							break;
						
						// Any other status throws before the field or the event is touched.
						default:
							throw new ArgumentException("Status für neue Vorgänge kann nur Fertig oder Abgerechnet sein.");
					}
					
					OnPropertyChanged("VorgStatusAbgerechnet");
				}
			}
		}

		private DateTime frist;

		public DateTime Frist
		{
			get{ return frist; }
			set
			{
				if(frist != value)
				{
					frist = value;
					OnPropertyChanged("Frist");
				}
			}
		}

		private bool onlyCheckList;

		public bool OnlyCheckList
		{
			get{ return onlyCheckList; }
			set
			{
				if(onlyCheckList != value)
				{
					onlyCheckList = value;
					OnPropertyChanged("OnlyCheckList");
				}
			}
		}


		private bool halbfertig;

		/// <summary>
		/// Virtual so that derived orders can restrict when the flag may change.
		/// </summary>
		public virtual bool Halbfertig
		{
			get{ return halbfertig; }
			set
			{
				if(halbfertig != value)
				{
					halbfertig = value;
					OnPropertyChanged("Halbfertig");
				}
			}
		}

		private decimal planTeilAufwand;

		///<summary>
		/// Geplanter Teilaufwand (ohne Sachb.-Aufwande)
		/// </summary>
		public decimal PlanTeilAufwand
		{
			get{ return planTeilAufwand; }
			set
			{
				if(planTeilAufwand != value)
				{
					planTeilAufwand = value;
					OnPropertyChanged("PlanTeilAufwand");
				}
			}
		}

		private decimal planAufwand;

		public decimal PlanAufwand
		{
			get{ return planAufwand; }
			set
			{
				if(planAufwand != value)
				{
					planAufwand = value;
					OnPropertyChanged("PlanAufwand");
				}
			}
		}

		private decimal planErloes;

		public decimal PlanErloes
		{
			get{ return planErloes; }
			set
			{
				if(planErloes != value)
				{
					planErloes = value;
					OnPropertyChanged("PlanErloes");
				}
			}
		}

		private decimal planMenge;

		public decimal PlanMenge
		{
			get{ return planMenge; }
			set
			{
				if(planMenge != value)
				{
					planMenge = value;
					OnPropertyChanged("PlanMenge");
				}
			}
		}
		
		private AuftragPrioritaet prioritaet;

		public AuftragPrioritaet Prioritaet
		{
			get{ return prioritaet; }
			set
			{
				if(prioritaet != value)
				{
					prioritaet = value;
					OnPropertyChanged("Prioritaet");
				}
			}
		}

		private VorgangStatus definedStatus;

		public virtual VorgangStatus DefinedStatus
		{
			get{ return definedStatus; }
			set
			{
				if(definedStatus != value)
				{
					definedStatus = value;
					OnPropertyChanged("DefinedStatus");
					// The flag is cleared through the Halbfertig property, after the DefinedStatus
					// event has been raised, so any override of that setter decides whether the
					// flag actually changes.
					if(value == VorgangStatus.Abgerechnet || value == VorgangStatus.Fertig)
						Halbfertig = false;
				}
			}
		}
		#endregion

		#region Property Changed
		/// <summary>
		/// The event's backing field is excluded from serialization, so subscribers are not
		/// serialized along with the order.
		/// </summary>
		[field:NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Copying the delegate to a local before the null check means a handler removed on
			// another thread between the check and the call cannot cause a null invocation.
			var evt = PropertyChanged;
			if(evt != null) evt(this, e);
		}
		#endregion
	}
	#endregion

}
