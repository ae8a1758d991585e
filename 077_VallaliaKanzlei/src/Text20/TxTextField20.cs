using System;
using System.ComponentModel;
using Vallalia.Kanzlei.Text;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// wrappes an ITxTextField instance
    /// </summary>
    public class TxTextField20
    {
        private readonly ITxTextField internalField;
        /// <summary>
        /// The wrapper holds the field by reference, so every property reads and writes the live
        /// field in the control.
        /// </summary>
        internal TxTextField20(ITxTextField internalField)
        {
            if (internalField == null)
                throw new ArgumentNullException("internalField");
            this.internalField = internalField;
        }
        internal ITxTextField InternalField
        {
            get { return this.internalField; }
        }

        /// <summary>
        /// gets or sets the ID (a unique number for each control)
        /// </summary>
        public int ID
        {
            get
            {
                return this.internalField.ID;
            }
            set
            {
                this.internalField.ID = value;
            }
        }
        /// <summary>
        /// gets or sets the name of the textfield
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                return this.internalField.Name;
            }
            set
            {
                this.internalField.Name = value;
            }
        }
        /// <summary>
        /// gets or sets the text of the textfield
        /// </summary>
        [Browsable(false)]
        public string Text
        {
            get
            {
                return this.internalField.Text;
            }
            set
            {
                this.internalField.Text = value;
            }
        }
        /// <summary>
        /// gets the starting position of the textfield
        /// </summary>
        [Browsable(false)]
        public int Start
        {
            get
            {
                return this.internalField.Start;
            }
        }
        /// <summary>
        /// gets the length of the textfield
        /// </summary>
        [Browsable(false)]
        public int Length
        {
            get
            {
                return this.internalField.Length;
            }
        }
        /// <summary>
        /// scrolls at the position of this textfield
        /// instance (and selects)
        /// </summary>
        /// <returns>the ret-code</returns>
        public bool ScrollTo()
        {
            return this.internalField.ScrollTo();
        }
    }
}
