/*
 * Holds per-user filter settings for a note list in the NotizList section of the INFOpro.cfg
 * configuration of a drive. The Boolean flags go through GetUserSetting and SetUserSetting on
 * every access. Status and FachbereichIds keep a parsed, duplicate-free list. That list is rebuilt
 * from a comma-separated setting when it is missing or when the INI is out of date. Their setters
 * rewrite both the list and the setting. IsEmpty combines all four values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Config;

namespace Vallalia.Kanzlei {
    [DebuggerDisplay( "IsEmpty: {IsEmpty}" )]
    public class NotizListSettings : IniApplicationConfig {
        protected const string ListSectionName = "NotizList";

        public static NotizListSettings GetSettings( string laufwerk ) {
            ArgChecker.CheckLaufwerk( laufwerk, false );
            return GetInstance<NotizListSettings>( laufwerk, "INFOpro.cfg" );
        }

        private NotizListSettings() {
           
        }

        [DefaultValue( true )]
        public bool OnlyOwnNotizen
        {
            get
            {
                // The stored value is inverted: 0, which is also the default, means true, so a
                // missing entry matches DefaultValue(true); any nonzero value means false.
                return GetUserSetting( ListSectionName, "zust", 0 ) == 0;
            }
            set
            {
                // Comparing first skips writing a value that has not changed.
                if( OnlyOwnNotizen != value ) {
                    SetUserSetting( ListSectionName, "zust", value ? 0 : 1 );
                }
            }
        }

        private List<NotizStatus> status;

        public IEnumerable<NotizStatus> Status
        {
            get
            {
                // Because this getter is an iterator, the reload runs on the first MoveNext and
                // not on the property access. The cached list is reused until the INI reports
                // being out of date.
                if( status == null || MyIni.IsOutOfDate ) {
                    String stateConfig = GetUserSetting( ListSectionName, "StatusSel", String.Empty );
                    if( status == null ) {
                        // The capacity is the number of NotizStatus values, the most that a
                        // duplicate-free list of defined values can hold.
                        status = new List<NotizStatus>( Enum.GetValues( typeof( NotizStatus ) ).Length );
                    } else {
                        status.Clear();
                    }
                    if( !String.IsNullOrEmpty( stateConfig ) ) {
                        foreach( var statStr in stateConfig.Split( new Char[] { ',' } ) ) {
                            Int32 stat;
                            // Blank parts, non-numbers, undefined enum values and repeats are
                            // skipped. For example, "3,,abc,3" yields status 3 once, provided 3 is
                            // a defined NotizStatus value.
                            if( !String.IsNullOrEmpty( statStr )
                                && Int32.TryParse( statStr, out stat )
                                && Enum.IsDefined( typeof( NotizStatus ), stat ) ) {
                                NotizStatus ns = (NotizStatus)stat;
                                if( !status.Contains( ns ) ) {
                                    status.Add( ns );
                                }
                            }
                        }
                    }
                }
                foreach( NotizStatus st in status ) {
                    yield return st;
                }
            }
            set
            {
                if( value != null ) {
                    // The input is copied before status is cleared. Passing Status itself, or a
                    // query over it, therefore still sees the old entries rather than an emptied
                    // list being modified while it is enumerated.
                    value = new List<NotizStatus>( value );
                }
                if( status != null ) {
                    status.Clear();
                }
                String statConfig;
                // A null value leaves the list empty or unallocated and, like an empty one, writes
                // null as the setting.
                if( value != null ) {
                    if( status == null ) {
                        status = new List<NotizStatus>( Enum.GetValues( typeof( NotizStatus ) ).Length );
                    }
                    foreach( var st in value ) {
                        if( !status.Contains( st ) ) {
                            status.Add( st );
                        }
                    }
                }
                if( status != null && status.Count > 0 ) {
                    // Entries are stored as their integer values joined by commas; for example,
                    // statuses with values 2 and 5 become "2,5".
                    statConfig = String.Join( ",", status.ConvertAll( st => ( (Int32)st ).ToString() ).ToArray() );
                } else {
                    statConfig = null;
                }
                SetUserSetting( ListSectionName, "StatusSel", statConfig );
            } 
        }

        private List<Int64> fachbereichIds;

        public IEnumerable<Int64> FachbereichIds 
        {
            get 
            {
                // This reloads lazily, the same as Status. Any parsable Int64 is kept because
                // there is no enum to check against, but blanks and duplicates are still dropped.
                if( fachbereichIds == null || MyIni.IsOutOfDate ) {
                    String fbConfig = GetUserSetting( ListSectionName, "FBSel", String.Empty );
                    if( fachbereichIds == null ) {
                        fachbereichIds = new List<Int64>();
                    } else {
                        fachbereichIds.Clear();
                    }
                    if( !String.IsNullOrEmpty( fbConfig ) ) {
                        foreach( var fbStr in fbConfig.Split( new Char[] { ',' } ) ) {
                            Int64 fbId;
                            if( !String.IsNullOrEmpty( fbStr )
                                && Int64.TryParse( fbStr, out fbId )
                                && !fachbereichIds.Contains( fbId ) ) {
                                fachbereichIds.Add( fbId );
                            }
                        }
                    }
                }
                if( fachbereichIds != null ) {
                    foreach( var fbId in fachbereichIds ) {
                        yield return fbId;
                    }
                }
            }
            set 
            {
                if( value != null ) {
                    // Copied before the cached list is cleared, for the same reason as in the
                    // Status setter.
                    value = new List<Int64>( value );
                }
                if( fachbereichIds != null ) {
                    fachbereichIds.Clear();
                }
                String fbIdConfig;
                if( value != null ) {
                    if( fachbereichIds == null ) {
                        fachbereichIds = new List<Int64>();
                    }
                    foreach( var fbId in value ) {
                        if( !fachbereichIds.Contains( fbId ) ) {
                            fachbereichIds.Add( fbId );
                        }
                    }
                }
                if( fachbereichIds != null && fachbereichIds.Count > 0 ) {
                    // For example, ids 12 and 40 are stored as "12,40"; an empty or null selection
                    // writes null.
                    fbIdConfig = String.Join( ",", fachbereichIds.ConvertAll( id => id.ToString() ).ToArray() );
                } else {
                    fbIdConfig = null;
                }
                SetUserSetting( ListSectionName, "FBSel", fbIdConfig );
            }
        }

        public Boolean IncludeDeleted
        {
            get
            {
                // Not inverted, unlike OnlyOwnNotizen: 1 means true, and the default 0 means
                // false.
                return GetUserSetting( ListSectionName, "IncludeDeleted", 0 ) == 1;
            }
            set
            {
                if( IncludeDeleted != value ) {
                    SetUserSetting( ListSectionName, "IncludeDeleted", value ? 1 : 0 );
                }
            }
        }

        public Boolean IsEmpty
        {
            get
            {
                // True only when OnlyOwnNotizen is off, IncludeDeleted is on, and no status or
                // Fachbereich is selected. The checks short-circuit in that order.
                if( OnlyOwnNotizen )
                    return false;
                if( !IncludeDeleted )
                    return false;
                // Status and FachbereichIds are lazy iterators, so they are enumerated here to
                // run the reload and see whether any entry is selected.
                if( Status.GetEnumerator().MoveNext() )
                    return false;
                if( FachbereichIds.GetEnumerator().MoveNext() )
                    return false;
                return true;
            }
        }
    }
}
