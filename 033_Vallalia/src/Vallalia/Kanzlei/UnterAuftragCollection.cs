/*
 * Keeps the UnterAuftrag items of one MandantAuftrag in a BindingList and mirrors them in a
 * dictionary keyed by VZRData and in a plain list, updated together on insert, remove and clear.
 * Replacing an item is refused, and the list reports itself as sorted by VZR. Reading the last
 * element through the non-generic IList, or finishing the outermost initialization, calls Expand.
 * Expand starts from the last item or the order's FirstZR and, with events enabled and an interval
 * other than Kein, resets the bindings.
 */
#pragma warning disable CA2237
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Kanzlei {
    [Serializable]
    public class UnterAuftragCollection
    : BindingList<UnterAuftrag>, System.Collections.IList, ISupportInitialize {

	static readonly PropertyDescriptor vzrDescriptor
	    = TypeDescriptor.GetProperties(typeof(UnterAuftrag))[nameof(UnterAuftrag.VZR)];
	readonly MandantAuftrag auftrag;
	readonly Dictionary<Veranlagungszeitraum, UnterAuftrag> dict;
	readonly List<UnterAuftrag> allItems;

	public UnterAuftragCollection(MandantAuftrag auftrag) {
	    this.auftrag = auftrag ?? throw new ArgumentNullException(nameof(auftrag));
	    dict = new Dictionary<Veranlagungszeitraum, UnterAuftrag>();
	    allItems = new List<UnterAuftrag>();
	}

	/// <summary>
	/// Der Wert <see cref="UnterAuftrag.VZRData"/> muss eindeutig sein.
	/// </summary>
	protected override void InsertItem(int index, UnterAuftrag item) {
	    if (item == null) {
		throw new ArgumentNullException(nameof(item));
	    }
	    // Dictionary.Add throws on a duplicate VZR before the list or the base collection changes,
	    // so all three stay consistent.
	    dict.Add((Veranlagungszeitraum)item.VZRData, item);
	    allItems.Add(item);
	    base.InsertItem(index, item);
	}

	protected override void ClearItems() {
	    base.ClearItems();
	    dict.Clear();
	    allItems.Clear();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected override void SetItem(int index, UnterAuftrag item) {
	    throw new NotSupportedException();
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	protected override bool IsSortedCore => true;

	protected override void RemoveItem(int index) {
	    // The item is read before base.RemoveItem so its key can still be taken out of dict.
	    var item = this[index];
	    dict.Remove((Veranlagungszeitraum)item.VZRData);
	    allItems.Remove(item);
	    base.RemoveItem(index);
	}

	protected override PropertyDescriptor SortPropertyCore => vzrDescriptor;
	protected override bool SupportsSortingCore => true;

	/// <summary>
	/// Beim Zugriff auf das letzte Element wird die Collection expandiert.
	/// </summary>
	object System.Collections.IList.this[int index] {
	    get {
		// A consumer reading the last row through IList triggers Expand first.
		if (index == Count - 1) {
		    Expand();
		}
		return this[index];
	    }
	    set {
		SetItem(index, value as UnterAuftrag);
	    }
	}

	/// <summary>
	/// Expandiert über das Ende der Collection Elemente.
	/// </summary>
	/// <param name="count">Standardmäßig 12.</param>
	public void Expand(int count = 12) {
	    Veranlagungszeitraum vzr;
	    if (Count > 0) {
		var tempLast = this[Count - 1];
		vzr = tempLast.VZR;
		var diff = tempLast.Beginn <= DateTime.MinValue
		    ? 0 : (tempLast.Beginn - tempLast.VZR.FirstDay).Days;
	    }
	    else {
		vzr = auftrag.FirstZR;
	    }
	    if (vzr.IsEmpty) {
		return;
	    }
	    var ende = auftrag.EndetAm;
	    // Events are switched off while expanding and restored afterwards; ResetBindings then
	    // sends a single reset notification.
	    var raise = RaiseListChangedEvents;
	    if (raise) {
		RaiseListChangedEvents = false;
	    }
	    switch (auftrag.Intervall) {
		case AuftragIntervall.Kein:
		    RaiseListChangedEvents = raise;
		    return;
	    }
	    if (raise) {
		RaiseListChangedEvents = true;
		ResetBindings();
	    }
	}

	int initCounter;
	public void BeginInit() => initCounter++;
	public void EndInit() {
	    // Only the outermost EndInit expands, so nested BeginInit and EndInit pairs trigger a
	    // single Expand.
	    if (--initCounter == 0) {
		Expand();
	    }
	}
    }
}
