/*
 * Attribute that tags a class with one designer type, stored unchanged at construction and read
 * back through a property.
 */
using System;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Only one per class; derived classes also report it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DesignerClassAttribute : Attribute
    {
        private readonly Type designerType;

        public DesignerClassAttribute(Type designerType)
        {
            this.designerType = designerType;
        }

        public Type DesignerType
        {
            get { return designerType; }
        }
    }
}
