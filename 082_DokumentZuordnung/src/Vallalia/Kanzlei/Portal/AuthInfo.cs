/*
 * Carries the identity of a portal login in one of three modes, chosen by constructor: a session
 * with a portal ID, a Kanzlei identified by GUID with or without a client number, or portal, user
 * ID and password. Every constructor calls Clear first, so fields its mode does not set read as
 * empty strings, Guid.Empty, 0 or false instead of null. Only Passwort and IsKanzlei lack setters,
 * so they are fixed at construction. The other properties have internal setters, so code in the
 * same assembly can fill in details later.
 */
using System;

namespace Vallalia.Kanzlei.Portal
{
    public class AuthInfo
    {
        private string session;
        private Guid gid;
        private int mdnr;
        private string portalid;
        private string userid;
        private string username;
        private string usermail;
        private bool bm;
        private bool dts;
        private string userperm;
        private string portal;
        private string passwd;
        private bool isKanzlei;

        public string PortalID
        {
            get { return portalid; }
            internal set { portalid = value; }
        }

        public string Passwort
        {
            get { return passwd; }
        }
        public string Portal
        {
            get { return portal; }
            internal set { portal = value; }
        }

        public string UserId
        {
            get { return userid; }
            internal set { userid = value; }
        }

        public string Username
        {
            get { return username; }
            internal set { username = value; }
        }

        public string UserEmail
        {
            get { return usermail; }
            internal set { usermail = value; }
        }

        public bool Belegmaster
        {
            get { return bm; }
            internal set { bm = value; }
        }

        public bool DTS
        {
            get { return dts; }
            internal set { dts = value; }
        }

        public string UserPerm
        {
            get { return userperm; }
            internal set { userperm = value; }
        }

        public Guid KanzleiGuid
        {
            get { return gid; }
            internal set { gid = value; }
        }

        public int Mandant
        {
            get { return mdnr; }
            internal set { mdnr = value; }
        }

        public string SessionID
        {
            get { return session; }
            internal set { session = value; }
        }

        /// <summary>
        /// True only for the two Guid constructors; the other two leave it false.
        /// </summary>
        public bool IsKanzlei
        {
            get { return isKanzlei; }
        }

        private void Clear()
        {
            session = string.Empty;
            portalid = string.Empty;
            userid = string.Empty;
            username = string.Empty;
            usermail = string.Empty;
            userperm = string.Empty;
            portal = string.Empty;
            passwd = string.Empty;
            gid = Guid.Empty;
            mdnr = 0;
            bm = false;
            dts = false;

            isKanzlei = false;
        }

        /// <summary>
        /// Leaves IsKanzlei false and Mandant at 0 from Clear.
        /// </summary>
        public AuthInfo(string sessionID, string portalID)
        {
            Clear();
            this.session = sessionID;
            this.portalid = portalID;
        }

        public AuthInfo(Guid gid, int mdnr)
        {
            Clear();
            this.gid = gid;
            this.mdnr = mdnr;

            this.isKanzlei = true;
        }

        public AuthInfo(Guid gid)
        {
            Clear();
            this.gid = gid;
            // -1 sets this constructor apart from the Guid-and-number one and from the 0 that
            // Clear leaves.
            this.mdnr = -1;

            this.isKanzlei = true;
        }

        public AuthInfo(string portal, string userid, string passwd)
        {
            Clear();
            this.userid = userid;
            this.portalid = portal;
            this.passwd = passwd;

            this.isKanzlei = false;
        }
    }
}
