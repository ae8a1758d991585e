#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

using Vallalia.Interop;

#endregion

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// PasswordBox Control with SecureString setting/return capability.
    /// </summary>
    [ToolboxBitmap(typeof(PasswordBox), "PasswordBox.png")]
    [Description("Ein sicherer TextBox für Kennworteingabe. Das Kennwort wird als SecureString zurückgegeben.")]
    [DefaultProperty("Password")]
    public class PasswordBox : Vallalia.Common.Controls.TextBoxEx
    {

        public PasswordBox()
            : base()
        {
            // Goes through base because the UseSystemPasswordChar member declared below ignores
            // every set.
            base.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Gets or sets the entered password as a read-only SecureString.
        /// </summary>
        /// <value>The password.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SecureString Password
        {
            get
            {
                // there is no straight way to access the text in a winforms text-box as SecureString
                // we can do better however, than the usual ToSecureString() extension since that would leave a copy
                // of the string in AnsiMemory. This implementation never creates an instance of string in memory.
                var result = new System.Security.SecureString();
                // An empty box yields an empty read-only SecureString and skips the native buffer
                // entirely.
                var length = this.TextLength;
                if (length < 1)
                {
                    result.MakeReadOnly();
                    return result;
                }

                // Size in bytes: two per UTF-16 char plus a terminator, so 8 chars need 18 bytes.
                var bufferLength = (2 * (length + 1));
                var buffer = Marshal.AllocCoTaskMem(bufferLength);
                // Reading Handle creates the window if it does not exist yet.
                var thisWindow = new HandleRef(this, Handle);

                // The finally block wipes the buffer even if GetWindowText or AppendChar throws
                // partway.
                try
                {
                    //get the current text into unmanaged WindowText
                    var actual = NativeMethods.GetWindowText(thisWindow, buffer, bufferLength);

                    //add chars 
                    for (var idx = 0; idx < actual; idx++)
                        result.AppendChar((char)Marshal.ReadInt16(buffer, 2 * idx));
                }
                finally
                {
                    //zero the memory buffer and release
                    NativeMethods.ZeroMemory(buffer, (uint)bufferLength);
                    // Freed only after zeroing, so no password bytes return to the allocator.
                    Marshal.FreeCoTaskMem(buffer);
                }

                // Each get builds a new instance, which is read-only so callers cannot alter the
                // copy they hold.
                result.MakeReadOnly();
                return result;
            }
            set
            {
                // A null value clears the box, because an empty string is written instead.
                IntPtr buffer;
                if (value == null)
                    buffer = Marshal.StringToCoTaskMemUni(string.Empty);
                else
                    buffer = Marshal.SecureStringToCoTaskMemUnicode(value);

                // ZeroFreeCoTaskMemUnicode zeroes the block before freeing it, also when
                // SetWindowText throws.
                try
                {
                    // no need to null the buffer while placing the new window text
                    NativeMethods.SetWindowText(new HandleRef(this, Handle), buffer);
                }
                finally
                {
                    //zero the memory buffer and release
                    Marshal.ZeroFreeCoTaskMemUnicode(buffer);
                }
                // raise the OnTextChanged event
                OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Insecure Text access. ALWAYS errors with "This property is insecure. Use the Password property instead."
        /// </summary>
        [Bindable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Obsolete("This property is insecure. Use the Password property instead.", true)]
        public override string Text
        {
            // Obsolete with error=true blocks compiling any use through PasswordBox. Calls made
            // through a base-class reference still land here and forward to base.
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Not usefull in the context of this control.
        /// </summary>
        /// <value>The character casing.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CharacterCasing CharacterCasing
        {
            // This member hides the base one rather than overriding it, so only access typed as
            // PasswordBox sees Normal.
            get
            {
                return CharacterCasing.Normal;
            }
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "value")]
            set
            { }
        }

        /// <summary>
        /// Setting this property has no effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]        
        public bool UseSystemPasswordChar
        {
            get
            {
                // Hides the base property; the real setting is made in the constructor.
                return true;
            }
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "value")]
            set
            { }
        }

        /// <summary>
        /// Always false
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Multiline
        {
            // As an override this stays false even when reached through a TextBox reference, and
            // sets are dropped.
            get
            {
                return false;
            }
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "value")]
            set
            { }
        }

        /// <summary>
        /// Always none
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScrollBars ScrollBars
        {
            get
            {
                return ScrollBars.None;
            }
            [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "value")]
            set
            { }
        }

        /// <summary>
        /// Gets or sets the characters that are displayed when a password is entered into a single line text box.
        /// </summary>
        /// <value>The character to display instead of the actual text.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public char PasswordChar
        {
            get
            {
                // Forwards unchanged; only the attributes differ, hiding it from the designer and
                // IntelliSense.
                return base.PasswordChar;
            }
            set
            {
                base.PasswordChar = value;
            }
        }
    }
}
