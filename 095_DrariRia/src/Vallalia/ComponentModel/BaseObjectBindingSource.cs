using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Enthält Funktionen, um <see cref="BaseObject">BaseObjects</see> mit den Windows Forms Datacontrols zu nutzen.
	/// </summary>
	/// <threadsafety instance="false" static="true" />
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[ToolboxItem(false)]
	[DesignerCategory("Code")]
	public class BaseObjectBindingSource : BindingSource {

		#region Instanzen-Felder

		private readonly Type itemType;
		
		#endregion

		#region Constructors

		/// <summary>
		///  Erstellt einen Adapter mit einer Datenquelle.
		/// </summary>
		/// <param name="itemType">Der konkrete Typ der Objekte aus einer Store, maßgeblich für die retrievals.</param>
		/// <param name="datasource">Die eigentliche Quelle, die auch aus Datenbindings gebildet wird, wenn es die nicht schon ist.</param>
		public BaseObjectBindingSource(Type itemType, object datasource) : base(datasource, string.Empty) {
			// This also rejects a null itemType, since IsAssignableFrom(null) is false. The base
			// constructor has already taken the datasource by then.
			if (!typeof(BaseObject).IsAssignableFrom(itemType))
				throw new ArgumentException(this.GetType().Name +" kann nur Objekte vom Typ "+ typeof(BaseObject).Name +" verwalten.");
			this.itemType = itemType;
		}

		#endregion
		#region Overrides
		/// <summary>
		/// Ermittelt die Eigenschaften vom konkreten Objekt, auf das <see cref="ItemType"/> zeigt.
		/// </summary>
		/// <param name="listAccessors">Zugriffs-Vorgaben, falls die BindingSource innerhalb einer Chain von DataSource-BindingSources gekettelt ist.</param>
		/// <returns>Die Sammlung der Eigenschaften, die von den BindingControls genutzt und angezeigt werden kann.</returns>
		public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			// listAccessors is ignored. Bound controls always see the fields of itemType, whether
			// the datasource is empty or holds items of another runtime type.
			return BaseObjectConverter.GetListProperties(this.itemType);
		}
		#endregion
		#region Properties

		/// <summary>
		/// Der konkrete Typ des Elements aus der Datenquelle, wie beim Konstruktor mitgegeben.
		/// </summary>
		public Type ItemType {
			get { return this.itemType; }
		}

		
		#endregion

	}
}
