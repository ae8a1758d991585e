/*
 * A BaseObject data object stores a job id, a client id, a status, protocol entries as JSON text
 * and a last-update time. Each setter stores a value only when it differs, then sets Changed and
 * raises PropertyChanged with the property's name. BaseObjectEquals compares the five stored
 * properties, and a predicate can exclude any of them by name. ProtocolEntries is a plain
 * auto-property outside change tracking and equality.
 */
using System;

using System.Xml.Serialization;
using System.ComponentModel;
using Vallalia.Linq;
using Vallalia.DataObjects.ValueTypes;

using Vallalia.DataObjects.Collections;
using Vallalia.Interfaces;
using Vallalia.ComponentModel;

namespace Vallalia.Web
{
    [Serializable]
    public class Dxso : BaseObject
    {
        public Dxso()
        {
        }

        public static bool BaseObjectEquals(
            Dxso x,
            Dxso y)
        {
            // The short overload passes true for the flag and ignores no properties.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(
            Dxso x,
            Dxso y,
            bool treatNullAndEmptyArrayAsEqual,
            Predicate<string> ignoreProperty = null)
        {
            // The same reference, including both being null, counts as equal; exactly one null
            // counts as unequal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;


            // Each test passes if the predicate returns true for that name or if the values are
            // equal; with no predicate the null result becomes false. For example, n => n ==
            // "LastUpdate" makes objects that differ only in LastUpdate equal. Strings are
            // compared ordinally, and DateTime values by ticks only.
            if ((ignoreProperty?.Invoke("DxsoJobId")).GetValueOrDefault() || x.DxsoJobId == y.DxsoJobId)
                if ((ignoreProperty?.Invoke("ClientId")).GetValueOrDefault() || x.ClientId == y.ClientId)
                    if ((ignoreProperty?.Invoke("Status")).GetValueOrDefault() || x.Status == y.Status)
                        if ((ignoreProperty?.Invoke("ProtocolEntriesJson")).GetValueOrDefault() || x.ProtocolEntriesJson == y.ProtocolEntriesJson)
                            if ((ignoreProperty?.Invoke("LastUpdate")).GetValueOrDefault() || x.LastUpdate == y.LastUpdate)
                                return true;
            return false;
        }

        private string _dxsoJobId;

        [Required(true)]
        public virtual string DxsoJobId
        {
            get
            {
                return _dxsoJobId;
            }
            set
            {
                // String inequality compares values, so assigning an equal string raises no event
                // and leaves Changed untouched.
                if (_dxsoJobId != value)
                {
                    _dxsoJobId = value;
                    // Changed is set before the event, so handlers already see the object as
                    // modified.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DxsoJobId"));
                }
            }
        }

        private string _clientId;

        [Required(true)]
        public virtual string ClientId
        {
            get
            {
                return _clientId;
            }
            set
            {
                if (_clientId != value)
                {
                    _clientId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ClientId"));
                }
            }
        }

        private DxsoJobStatus _status;

        public virtual DxsoJobStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Status"));
                }
            }
        }

        private string _protocolEntriesJson;

        public virtual string ProtocolEntriesJson
        {
            get
            {
                return _protocolEntriesJson;
            }
            set
            {
                if (_protocolEntriesJson != value)
                {
                    _protocolEntriesJson = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProtocolEntriesJson"));
                }
            }
        }

        private DateTime _lastUpdate;

        public virtual DateTime LastUpdate
        {
            get
            {
                return _lastUpdate;
            }
            set
            {
                // DateTime comparison uses ticks only, so a value that differs only in Kind does
                // not count as a change.
                if (_lastUpdate != value)
                {
                    _lastUpdate = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastUpdate"));
                }
            }
        }

        /// <summary>
        /// Not part of BaseObjectEquals; setting it neither marks Changed nor raises
        /// PropertyChanged.
        /// </summary>
        public object ProtocolEntries { get; set; }
    }
}
