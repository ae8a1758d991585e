/*
 * User profile record implementing IUserInfo, with every field held as a string, including
 * EMailVerified, and no JSON key mapping.
 */
using System;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Interfaces;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models
{
    [Serializable]
    public class UserInfo : IUserInfo
    {
        public string Sub { get; set; }
        public string Name { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public string Email { get; set; }
        public string EMailVerified { get; set; }
    }
}
