/*
 * Adapts attachments of two kinds for notes. NotizPostbuchAnhang hands a PostbuchAnhangKeyInfo to
 * the base and casts it back in Anhang. NotizTerminAnhang wraps an untyped appointment attachment
 * in the private TerminAnhang adapter, which reads the object's public properties by reflection
 * and presents them as a read-only IAttachment.
 */
using System;
using Vallalia.Stamm.InfoSystem;
using Vallalia.Stamm;
using System.Reflection;
using Vallalia.Stamm.Geschaeftspartner;
using Vallalia.ComponentModel;
using Vallalia.Text;
using Vallalia.Kanzlei.Postbuch;

namespace Vallalia.Kanzlei {
    [Serializable]
    public class NotizPostbuchAnhang : LinkedNotizAnhang {

        public NotizPostbuchAnhang( Notiz notiz, PostbuchAnhangKeyInfo attachment )
            : base( notiz, attachment ) {
        }

        public PostbuchAnhangKeyInfo Anhang
        {
            get { return (PostbuchAnhangKeyInfo)Attachment; }
        }
    }

    [Serializable]
    public class NotizTerminAnhang : LinkedNotizAnhang {

        [Serializable]
        private class TerminAnhang : IAttachment {
            /// <summary>
            /// Resolved once, when TerminAnhang is first used; with throwOnError set, a missing
            /// assembly or type surfaces as a TypeInitializationException instead of a null type.
            /// </summary>
            private static readonly Type anhangType = Type.GetType( "Vallalia.Stamm.InfoSystem.Anhang, Vallalia.Stamm.InfoSystemLib", true );
            private readonly Object anhang;

            internal TerminAnhang( Object anhang ) {
                this.anhang = anhang;
            }

            public DateTime Datum
            {
                get
                {
                    // A LastWriteTime of DateTime.MinValue counts as unset, so the creation time
                    // is returned instead.
                    DateTime date = GetValue<DateTime>( "LastWriteTime" );
                    if( date > DateTime.MinValue ) {
                        return date;
                    }
                    return GetValue<DateTime>( "CreationTime" );
                }
            }

            public Int64 Id
            {
                get
                {
                    // Read as Int32 because GetValue unboxes to the exact type, then widened to
                    // Int64.
                    return GetValue<Int32>( "Id" );
                }
            }

            public String FileName
            {
                get
                {
                    return GetValue<String>( "Name" );
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// The adapter reports no size and no local file, and it allows no deletion, rename or
            /// delete; setters throw NotSupportedException.
            /// </summary>
            Int32 IAttachment.Size
            {
                get { return 0; }
            }

            String IAttachment.LocalFileName
            {
                get { return null; }
            }

            Boolean IAttachment.IsDeleted
            {
                get { return false; }
                set { throw new NotSupportedException(); }
            }

            Boolean IAttachment.RenameAllowed
            {
                get { return false; }
            }

            Boolean IAttachment.DeleteAllowed
            {
                get { return false; }
            }

            private T GetValue<T>( String propertyName ) {
                // Reads a public instance property of anhang by name; the result is cast to T, so
                // a property of another type throws InvalidCastException.
                return (T)anhangType.InvokeMember( propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, anhang, null );
            }
        }

        internal NotizTerminAnhang( Notiz notiz, Object terminAnhang )
            : base( notiz, new TerminAnhang( terminAnhang ) ) {
        }
    }
}
