/*
 * Builds and drives objects of the separately loaded Vallalia.Beratung.Manager assembly entirely
 * through reflection, so this code compiles without a reference to it. Each class holds the
 * manager-side instance and its Type, and other wrappers pass these along as constructor or method
 * arguments. Periods become a manager BMZeitraeume that is handed to CalcTabelleSettings. clsWerte
 * re-raises the manager's CalcTabelle event as a typed CalcTabelleEventArgs, whose
 * SetTabelleToCalc answers the request with a loaded Tabelle. SavedTabellenValue carries a stored
 * result that can also seed CalcTabelleSettings.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Vallalia.Beratung.Wrapper
{
	/// <summary>
	/// Turns one set of periods into the manager's BMZeitraeume, which receives two lists built
	/// from the same periods: one for the balance sheet and one for the Fibu.
	/// </summary>
	internal sealed class BMZeitraeume
	{

		private object refObject;
		private Type refObjectType;

		#region Constructors

		/// <summary>
		/// Every BausteinZeitraum yields two entries with identical bounds, one typed Bilanz and
		/// one typed Fibu. The Bilanz list is checked against stichtagBilanz and the Fibu list
		/// against stichtagFibu, so one period can be current in one list and not in the other.
		/// </summary>
		internal BMZeitraeume(Vallalia.Beratung.Objects.BausteinZeitraeume zeitraeume, DateTime stichtagBilanz, DateTime stichtagFibu)
		{
			List<BMZeitraum> refBilanzZeitraeume = new List<BMZeitraum>();
			List<BMZeitraum> refFibuZeitraeume = new List<BMZeitraum>();
			foreach (Vallalia.Beratung.Objects.BausteinZeitraum z in zeitraeume)
			{
				refBilanzZeitraeume.Add(new BMZeitraum(z.Beginn, z.Ende, BMZeitraum.ZeitraumTyp.Bilanz));
				refFibuZeitraeume.Add(new BMZeitraum(z.Beginn, z.Ende, BMZeitraum.ZeitraumTyp.Fibu));
			}
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			this.refObjectType = asm.GetType("Vallalia.Beratung.Manager.BMZeitraeume");
			this.refObject = 
				Activator.CreateInstance(
					this.refObjectType, 
					CreateReflectionList(refBilanzZeitraeume, stichtagBilanz),
					CreateReflectionList(refFibuZeitraeume, stichtagFibu));
			// The two Stichtag values are also set as properties on the created object after
			// construction, in addition to having been used to mark the current periods.
			this.refObjectType.GetProperty("StichtagBilanz").SetValue(this.refObject, stichtagBilanz, null);
			this.refObjectType.GetProperty("StichtagFibu").SetValue(this.refObject, stichtagFibu, null);
		}
			
		/// <summary>
		/// Builds a manager-side List of BMZeitraum, which this assembly cannot name at compile
		/// time, and fills it by invoking its Add method through reflection.
		/// </summary>
		private static object CreateReflectionList(IList<BMZeitraum> zeitraeume, DateTime stichtag)
		{
			Type refListType = Type.GetType("System.Collections.Generic.List`1[[Vallalia.Beratung.Manager.BMZeitraum, Vallalia.Beratung.Manager, Version=1.1.0.0, Culture=neutral, PublicKeyToken=null]], mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089");
			object refList = Activator.CreateInstance(refListType);
			System.Reflection.MethodInfo refListMethod = refListType.GetMethod("Add");
			foreach (BMZeitraum z in zeitraeume)
			{
				// A period counts as current when the Stichtag lies within it, with both ends
				// inclusive and the time of day dropped by .Date. A period whose End date equals
				// the Stichtag is therefore current. Nothing stops several periods, or none, from
				// being marked.
				object refObj = z.CreateReflectionObject(z.Begin.Date <= stichtag.Date && z.End.Date >= stichtag.Date);
				refListMethod.Invoke(refList, new object[] { refObj });
			}
			return refList;
		}

		#endregion


		#region Properties

		internal object RefObject { get { return this.refObject; } }
		internal Type RefObjectType { get { return this.refObjectType; } }

		#endregion

	}

	/// <summary>
	/// Holds one period with its type on this side, and creates the matching manager BMZeitraum on
	/// demand.
	/// </summary>
	internal sealed class BMZeitraum
	{

		#region ZeitraumTyp

		internal enum ZeitraumTyp : byte
		{
			None = 0,
			Bilanz = 1,
			Fibu = 2
		}

		#endregion

		private DateTime begin;
		private DateTime end;
		private readonly ZeitraumTyp typ;

		#region Constructors

		internal BMZeitraum(DateTime begin, DateTime end, ZeitraumTyp typ)
		{
			this.begin = begin;
			this.end = end;
			this.typ = typ;
		}

		#endregion


		#region Methods

		internal object CreateReflectionObject(bool isCurrent)
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refObjectZeitraumType = asm.GetType("Vallalia.Beratung.Manager.BMZeitraum");
			Type refObjectZeitraumTypType = asm.GetType("Vallalia.Beratung.Manager.BMZeitraum+ZeitraumTyp");
			// The enum value crosses the boundary by name: Typ.ToString() gives, for example,
			// "Fibu", and the static field of that name is read from the manager's nested
			// ZeitraumTyp. Only the names must agree between the two enums, not their numbers.
			object refObjectZeitraumTypEnum = refObjectZeitraumTypType.GetField(this.Typ.ToString()).GetValue(null);
			object refObject = Activator.CreateInstance(refObjectZeitraumType, this.Begin, this.End, refObjectZeitraumTypEnum);
			// IsCurrent is assigned only when true, so a false value leaves whatever default the
			// manager constructor sets.
			if (isCurrent)
				refObjectZeitraumType.GetProperty("IsCurrent").SetValue(refObject, true, null);
			return refObject;
		}

		#endregion


		#region Properties

		public DateTime Begin { get { return this.begin; } }
		public DateTime End { get { return this.end; } }
		public ZeitraumTyp Typ { get { return this.typ; } }

		#endregion

	}

	/// <summary>
	/// Wraps the manager's CalcTabelle event arguments and reads the table number and the source
	/// kind once, at construction.
	/// </summary>
	internal sealed class CalcTabelleEventArgs : EventArgs
	{

		private object refObject;
		private Type refObjectType;
		private readonly uint tabelle;
		private readonly BMTabelleSource herkunft;

		#region Constructors

		internal CalcTabelleEventArgs(object refCalcTabelleEventArgs)
		{
			if (refCalcTabelleEventArgs == null)
				throw new ArgumentNullException("refCalcTabelleEventArgs");
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			this.refObjectType = asm.GetType("Vallalia.Beratung.Manager.Data.CalcTabelleEventArgs");
			this.refObject = refCalcTabelleEventArgs;
			// The unboxing cast needs the property to return exactly uint. TabellenProgrammTyp
			// instead goes through Convert.ToInt32, which accepts any integral or enum value.
			this.tabelle = (uint)this.refObjectType.InvokeMember(
				"Tabelle", 
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty,
				null, this.refObject, null);
			int refBausteintyp = Convert.ToInt32(this.refObjectType.InvokeMember(
				"TabellenProgrammTyp",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty,
				null, this.refObject, null));
			// Maps the program type to a source: 2 gives Hmdarchiv, 1 gives Archiv, and any other
			// value, including 0, falls back to Mandant.
			switch (Convert.ToInt32(refBausteintyp))
			{
				case 2:
					this.herkunft = BMTabelleSource.Hmdarchiv;
					break;
				case 1:
					this.herkunft = BMTabelleSource.Archiv;
					break;
				default:
					this.herkunft = BMTabelleSource.Mandant;
					break;
			}
		}

		#endregion


		#region Methods

		public void SetTabelleToCalc(Tabelle calcTabelle)
		{
			if (calcTabelle == null)
				throw new ArgumentNullException("calcTabelle");
			// The overload is found by the exact runtime type of the Tabelle's manager object, and
			// that manager object is what gets passed on.
			System.Reflection.MethodInfo miSetTabelleToCalc = this.refObjectType.GetMethod("SetTabelleToCalc", new Type[] { calcTabelle.RefObjectType });
			miSetTabelleToCalc.Invoke(this.refObject, new object[] { calcTabelle.RefObject });
		}
		
		#endregion


		#region Properties
		
		public uint Tabelle { get { return this.tabelle; } }
		public BMTabelleSource Herkunft { get { return this.herkunft; } }
		
		#endregion

	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class CalcTabelleSettings
	{

		private object refObject;
		private Type refObjectType;

		#region Constructors
		
		/// <summary>
		/// Sets up a fresh calculation with loading type None and a BWA structure number.
		/// zeitraeume must not be null, because its RefObject is read.
		/// </summary>
		internal CalcTabelleSettings(uint tabelleNr, BMZeitraeume zeitraeume, uint bwaGliederung)
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refObjectLoadingTypeEnum = asm.GetType("Vallalia.Beratung.Manager.SavedValueLoadingType");
			object refLoadingType = refObjectLoadingTypeEnum.GetField("None").GetValue(null);
			this.refObjectType = asm.GetType("Vallalia.Beratung.Manager.CalcTabelleSettings");
			this.refObject = Activator.CreateInstance(this.refObjectType, tabelleNr, zeitraeume.RefObject, bwaGliederung, refLoadingType);
		}

		/// <summary>
		/// Sets up a calculation from a saved value, with loading type EditableCells. The saved
		/// value's manager object is passed where the other constructor passes the BWA number.
		/// </summary>
		internal CalcTabelleSettings(uint tabelle, BMZeitraeume zeitraeume, SavedTabellenValue auswertung)
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refObjectLoadingTypeEnum = asm.GetType("Vallalia.Beratung.Manager.SavedValueLoadingType");
			object refLoadingType = refObjectLoadingTypeEnum.GetField("EditableCells").GetValue(null);
			this.refObjectType = asm.GetType("Vallalia.Beratung.Manager.CalcTabelleSettings");
			this.refObject = Activator.CreateInstance(this.refObjectType, tabelle, zeitraeume.RefObject, auswertung.RefObject, refLoadingType);
		}

		#endregion

		#region Properties

		internal object RefObject { get { return this.refObject; } }
		internal Type RefObjectType { get { return this.refObjectType; } }

		#endregion

	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class clsWerte: IDisposable
	{

		private IDisposable refObject;
		private Type refObjectType;
		/// <summary>
		/// Holds the exact delegate added to the manager event, so that Dispose can remove that
		/// same instance.
		/// </summary>
		private Delegate refWerteCalcTabelleHandler;

		internal event EventHandler<CalcTabelleEventArgs> CalcTabelle;

		#region Constructors

		/// <summary>
		/// Private, so instances come only from CreateWerte. It subscribes to the manager's public
		/// CalcTabelle event with a delegate of that event's own handler type, bound to the private
		/// clsWerte_CalcTabelle method.
		/// </summary>
		private clsWerte(Type refObjectType, IDisposable refObject)
		{
			this.refObjectType = refObjectType;
			this.refObject = refObject;
			System.Reflection.EventInfo eviCalcTabelle = refObjectType.GetEvent(
				"CalcTabelle",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
			System.Reflection.MethodInfo mthCalcTabelle = this.GetType().GetMethod(
				"clsWerte_CalcTabelle", 
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			this.refWerteCalcTabelleHandler = Delegate.CreateDelegate(eviCalcTabelle.EventHandlerType, this, mthCalcTabelle);
			eviCalcTabelle.AddEventHandler(this.refObject, this.refWerteCalcTabelleHandler);
		}

		#endregion


		#region Methods

		/// <summary>
		/// Runs whenever the manager object raises CalcTabelle and wraps the raw arguments before
		/// re-raising them to this class's subscribers.
		/// </summary>
		private void clsWerte_CalcTabelle(object sender, EventArgs e)
		{
			this.OnCalcTabelle(new CalcTabelleEventArgs(e));
		}

		private void OnCalcTabelle(CalcTabelleEventArgs e)
		{
			// Copying the event to a local means a handler removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler<CalcTabelleEventArgs> eh = this.CalcTabelle;
			if (eh != null)
				eh(this, e);
		}

		#endregion


		#region Properties

		internal object RefObject { get { return this.refObject; } }
		internal Type RefObjectType { get { return this.refObjectType; } }

		#endregion


		#region Static Methods

		internal static clsWerte CreateWerte(IWin32Window owner, string laufwerk, BausteinAdresse mandant	, DateTime stichTagBilanz, DateTime stichTagFibu, bool isAsp)
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refObjectWerteType = asm.GetType("Vallalia.Beratung.Manager.clsWerte");
			// Calls the manager's static CreateWerte overload found by its exact parameter list;
			// the null target marks a static call.
			System.Reflection.MethodInfo refMethodCreateWerte = refObjectWerteType.GetMethod("CreateWerte", new Type[] { typeof(IWin32Window), typeof(string), typeof(BausteinAdresse), typeof(DateTime), typeof(DateTime), typeof(bool) });
			IDisposable refWerte = (IDisposable)refMethodCreateWerte.Invoke(null, new object[] { owner, laufwerk, mandant, stichTagBilanz, stichTagFibu, isAsp });
			return new clsWerte(refObjectWerteType, refWerte);
		}
		
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Detaches the event handler before disposing the manager object and then clears the
		/// fields. Because refObject is null afterwards, a second Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
			if (this.refObject != null)
			{
				System.Reflection.EventInfo eviCalcTabelle = this.refObjectType.GetEvent(
					"CalcTabelle",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
				eviCalcTabelle.RemoveEventHandler(this.refObject, this.refWerteCalcTabelleHandler);
				this.refObject.Dispose();
				this.refObject = null;
				this.refObjectType = null;
				this.refWerteCalcTabelleHandler = null;
			}
			GC.SuppressFinalize(this);
		}

		#endregion

	}

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class SavedTabellenValue
	{

		private object refObject;
		/// <summary>
		/// Static, so the manager type is resolved once per process, when the static constructor
		/// first runs, and shared by all instances.
		/// </summary>
		private static Type refObjectType;

		#region Constructors

		static SavedTabellenValue()
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			refObjectType = asm.GetType("Vallalia.Beratung.Manager.SavedTabellenValue");
		}

		internal SavedTabellenValue(object refObject)
		{
			this.refObject = refObject;
		}

		#endregion


		#region Methods

		/// <summary>
		/// Switches the stored value to EditableCells loading and sets both Stichtag properties on
		/// the wrapped manager object.
		/// </summary>
		internal void SetCalcSettings(DateTime stichtag, DateTime stichtagFibu)
		{
			System.Reflection.Assembly asm = TabellenManager.GetAssembly();
			Type refObjectLoadingTypeEnum = asm.GetType("Vallalia.Beratung.Manager.SavedValueLoadingType");
			object refLoadingType = refObjectLoadingTypeEnum.GetField("EditableCells").GetValue(null);
			SavedTabellenValue.refObjectType.GetProperty("LoadingType").SetValue(refObject, refLoadingType, null);
			SavedTabellenValue.refObjectType.GetProperty("Stichtag").SetValue(refObject, stichtag, null);
			SavedTabellenValue.refObjectType.GetProperty("StichtagFibu").SetValue(refObject, stichtagFibu, null);
		}


		#endregion


		#region Properties

		internal object RefObject { get { return this.refObject; } }
		internal static Type RefObjectType { get { return SavedTabellenValue.refObjectType; } }

		#endregion

	}

}
