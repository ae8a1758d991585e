/*
 * Certificate state of a web user; zero means none set.
 */
using Vallalia.Base;
using Vallalia.Serialization;
using System.Xml.Serialization;
using Vallalia.ComponentModel;

namespace Vallalia.Web
{
    public enum WebUserCertState
    {
        None = 0,
        Valid = 1,
        Expired = 2,
        NetArchivMismatch = 3
    } 
}
