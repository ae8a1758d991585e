/*
 * Holds the plain-text form of a note comment on top of its base class, marks the object as
 * changed and raises a property change whenever that text is replaced.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Vallalia;
using Vallalia.Text;
using Vallalia.Interfaces;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class NotizComment : NotizCommentBase
    {
        #region fields

        private string plainText;

        #endregion
        #region properties

        public string PlainText
        {
            get { return plainText; }
            set
            {
                // Assigning the same value is ignored, so neither Changed nor the notification
                // fires.
                if (value != plainText)
                {
                    plainText = value;
                    Changed = true;
                    OnPropertyChanged("PlainText");
                }
            }
        }
        #endregion
        #region constructor
        /// <summary>
        /// Erstellt eine neue Instanz
        /// </summary>
        /// <remarks>wird für den Unmarshaler gebraucht</remarks>
        public NotizComment() { }                
        #endregion
    }
}
