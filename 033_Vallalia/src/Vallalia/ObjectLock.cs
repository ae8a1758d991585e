using System;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Eine gespeicherte Sperre eines Objekts (Tabelle objectlock): wer (Anwender, Rechner, Sitzung) welches Objekt welcher
    /// Art seit wann sperrt. Eine gelöschte Sperre ist aufgehoben.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (VallaliaFibuAktivChecker, UStVASecondManager).</remarks>
    [Serializable]
    public class ObjectLock : BaseObject, IObjectLock
    {
        private ObjectLockType _lockType;
        private long _objectId;
        private int _sessionId;
        private string _userName;
        private string _machineName;
        private string _laufwerk;
        private bool _isPersistent;

        /// <summary>Die Art der Sperre.</summary>
        public virtual ObjectLockType LockType
        {
            get { return _lockType; }
            set { if (_lockType != value) { _lockType = value; Changed = true; OnPropertyChanged(nameof(LockType)); } }
        }

        /// <summary>Die Id des gesperrten Objekts (z. B. des Mandanten).</summary>
        public virtual long ObjectId
        {
            get { return _objectId; }
            set { if (_objectId != value) { _objectId = value; Changed = true; OnPropertyChanged(nameof(ObjectId)); } }
        }

        /// <summary>Die Sitzung, in der die Sperre gesetzt wurde.</summary>
        public virtual int SessionId
        {
            get { return _sessionId; }
            set { if (_sessionId != value) { _sessionId = value; Changed = true; OnPropertyChanged(nameof(SessionId)); } }
        }

        /// <summary>Der Anwender, der die Sperre hält.</summary>
        public virtual string UserName
        {
            get { return _userName; }
            set { if (_userName != value) { _userName = value; Changed = true; OnPropertyChanged(nameof(UserName)); } }
        }

        /// <summary>Der Rechner, auf dem die Sperre gesetzt wurde.</summary>
        public virtual string MachineName
        {
            get { return _machineName; }
            set { if (_machineName != value) { _machineName = value; Changed = true; OnPropertyChanged(nameof(MachineName)); } }
        }

        /// <summary>Das Laufwerk (die Installation), auf dem die Sperre gesetzt wurde.</summary>
        public virtual string Laufwerk
        {
            get { return _laufwerk; }
            set { if (_laufwerk != value) { _laufwerk = value; Changed = true; OnPropertyChanged(nameof(Laufwerk)); } }
        }

        /// <summary>Ob die Sperre über das Ende der Sitzung hinaus gilt.</summary>
        public virtual bool IsPersistent
        {
            get { return _isPersistent; }
            set { if (_isPersistent != value) { _isPersistent = value; Changed = true; OnPropertyChanged(nameof(IsPersistent)); } }
        }

        /// <summary>Ob die Sperre von diesem Rechner und dieser Sitzung gesetzt wurde.</summary>
        [Browsable(false)]
        public bool IsOwn
        {
            get
            {
                return string.Equals(MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                    && SessionId == System.Diagnostics.Process.GetCurrentProcess().SessionId;
            }
        }

        /// <summary>Ob die Sperre gilt (nicht aufgehoben ist).</summary>
        [Browsable(false)]
        public bool IsActive
        {
            get { return !Geloescht; }
        }

        /// <summary>Die gespeicherte Sperre wird hier nicht aufgehoben; das tut der Manager.</summary>
        public void Dispose()
        {
        }
    }
}
