using System;
using System.Collections.Generic;
using Vallalia.Kanzlei.Text;
using System.Collections;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// establishes a wrapper for communication with text
    /// </summary>
    public class TxTextFieldCollection20 : IEnumerable<TxTextField20>
    {
        private readonly ITxTextFieldCollection internalCollection;
        internal TxTextFieldCollection20(ITxTextFieldCollection internalCollection)
        {
            if (internalCollection == null)
                throw new ArgumentNullException("internalCollection");
            this.internalCollection = internalCollection;
        }
        /// <summary>
        /// gets the number of items in the collection
        /// </summary>
        public int Count
        {
            get
            {
                return this.internalCollection.Count;
            }
        }
        /// <summary>
        /// test, to see if the textfield allows you to add new ITxTextField objects. 
        /// </summary>
        public bool CanAdd
        {
            get
            {
                return this.internalCollection.CanAdd;
            }
        }
        /// <summary>
        /// gets the TextField object next to the active position provided active is true, 
        /// otherwise the TextField object closest to the cursor position is returned.
        /// </summary>
        /// <returns>the returned <see cref="TxTextField20"/> or <b>null</b></returns>
        public TxTextField20 GetItem()
        {
            // Each call wraps the result in a new TxTextField20, so wrappers for the same field
            // are never the same reference.
            ITxTextField item = this.internalCollection.GetItem();
            if (item != null)
                return new TxTextField20(item);
            return null;
        }
        /// <summary>
        /// gets the TextField object specified by the numeric ID.
        /// </summary>
        /// <param name="id">the ID of the <see cref="TxTextField20"/> to return</param>
        /// <returns>the returned <see cref="TxTextField20"/> or <b>null</b></returns>
        public TxTextField20 GetItem(int id)
        {
            ITxTextField item = this.internalCollection.GetItem(id);
            if (item != null)
                return new TxTextField20(item);
            return null;
        }
        /// <summary>
        /// removes a specified <see cref="TxTextField20"></see> object from the collection. 
        /// The TextControl's text is not changed.
        /// </summary>
        public bool Remove(TxTextField20 textField)
        {
            // The one-argument overload keeps the field's text in the document while it removes
            // the field.
            return this.Remove(textField, true);
        }
        /// <summary>
        /// removes a specified <see cref="TxTextField20"></see> object from the collection.
        /// </summary>
        /// <param name="keepText">the text is kept when this option is true,
        /// otherwise the text is removed from the text control</param>
        public bool Remove(TxTextField20 textField, bool keepText)
        {
            // A null textField throws a NullReferenceException here before the collection is
            // reached.
            return this.internalCollection.Remove(textField.InternalField, keepText);
        }

        #region IEnumerable<TxTextField20> Members

        /// <summary>
        /// see<see cref="IEnumerable"/>
        /// </summary>
        /// <returns>the enumerator</returns>
        public IEnumerator<TxTextField20> GetEnumerator()
        {
            // The enumeration is lazy and wraps each field as it is reached, so changing the
            // collection while enumerating has whatever effect the wrapped collection allows.
            foreach (ITxTextField field in this.internalCollection)
                yield return new TxTextField20(field);
        }

        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
