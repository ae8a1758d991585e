/*
 * Exposes a changed BaseObject value together with the parent object and the property descriptor
 * it sits under.
 */
using System.ComponentModel;

namespace Vallalia.ComponentModel {
    public interface IChangedBaseObject {
        BaseObject ParentObject { get; }
        PropertyDescriptor ParentDescriptor { get; }
        BaseObject Value { get; }
    }
}
