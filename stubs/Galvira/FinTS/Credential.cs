// Stand-in for the credential handling of the Galvira FinTS library's core (not served by any registry): the
// request a credential form fills (FinCredential), the form interface, and the manager that asks the form for
// passphrases, PINs and TANs and keeps a PIN for the life of the manager. Written from what 123_GalviraFinTS calls.
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using Galvira.FinTS.Online;

namespace Galvira.FinTS
{
    [Flags]
    public enum FinCredentialFlags
    {
        None = 0,
        Input = 0x01, InputMask = 0x02, InputNumeric = 0x04, RepeatInput = 0x08,
        Secret = 0x10, SecretMask = 0x20, SecretNumeric = 0x40,
        SaveOption = 0x100, SaveOptionChecked = 0x200
    }

    /// <summary>What a credential form asks for, and what the user entered.</summary>
    public class FinCredential
    {
        public FinCredentialFlags Options { get; set; }
        public string Heading { get; set; }
        public string Prompt { get; set; }
        public string InputLabel { get; set; }
        public string InputValue { get; set; }
        public int InputMinLength { get; set; }
        public int InputMaxLength { get; set; }
        public string SecretLabel { get; set; }
        public string SecretValue { get; set; }
        public int SecretMinLength { get; set; }
        public int SecretMaxLength { get; set; }
        public string SaveOption { get; set; }
        public string ChallengeHHDUC { get; set; }
        public string VersionHHDUC { get; set; }
    }

    public interface IFinCredentialForm
    {
        /// <summary>Shows the request to the user; true when the user confirmed it.</summary>
        bool GetCredential(object aOwnerWindow, FinContact aContact, FinCredential aCredential);

        /// <summary>Lets the user enter the passphrase on a secure device (a card reader's keypad).</summary>
        FinAuthenticateResult AuthenticateSecure(object aOwnerWindow, FinContact aContact, string sHeading, string sPrompt);
    }

    public class FinCredentialManager
    {
        private sealed class StoredPin
        {
            public string Pin;
            public bool Approved;
            public bool Disputed;
        }

        private readonly IFinCredentialForm m_aForm;
        private readonly Dictionary<FinContact, StoredPin> m_vPins = new Dictionary<FinContact, StoredPin>();

        public FinCredentialManager(IFinCredentialForm aCredentialForm)
        {
            m_aForm = aCredentialForm ?? throw new ArgumentNullException("aCredentialForm");
        }

        public IFinCredentialForm CredentialForm { get { return m_aForm; } }

        public bool GetCredential(IFinDocket aDocket, FinContact aContact, FinCredential aCredential)
        {
            return m_aForm.GetCredential(aDocket, aContact, aCredential);
        }

        /// <summary>Unlocks the contact's security medium with the passphrase the user enters.</summary>
        public FinAuthenticateResult AuthenticateContact(IFinDocket aDocket, FinContact aContact)
        {
            IFinSecurityMedia aMedia = aContact.SecurityMedia;
            if (aMedia == null)
                return FinAuthenticateResult.NoSecurityMedia;
            var aCredential = new FinCredential
            {
                Options = FinCredentialFlags.Secret | FinCredentialFlags.SecretMask,
                Heading = "HBCI/FinTS Sicherheit",
                Prompt = "Bitte geben Sie das Passwort des Sicherheitsmediums ein.",
                SecretLabel = "Passwort:",
                SecretMinLength = aContact.PassphraseMinLength,
                SecretMaxLength = aContact.PassphraseMaxLength
            };
            if (!m_aForm.GetCredential(aDocket, aContact, aCredential))
                return FinAuthenticateResult.Cancelled;
            if (string.IsNullOrEmpty(aCredential.SecretValue))
                return FinAuthenticateResult.NoPassphrase;
            return aMedia.Authenticate(aContact, aCredential.SecretValue);
        }

        /// <summary>The PIN of the contact: the one kept from before unless it was disputed, else asked from the user; null when cancelled.</summary>
        public string GetPin(IFinDocket aDocket, FinContact aContact)
        {
            StoredPin aStored;
            if (m_vPins.TryGetValue(aContact, out aStored) && !aStored.Disputed)
                return aStored.Pin;
            var aCredential = new FinCredential
            {
                Options = FinCredentialFlags.Secret | FinCredentialFlags.SecretMask,
                Heading = "PIN-Eingabe",
                Prompt = "Bitte geben Sie die PIN für den Bankzugang " + aContact.BankCode + " / " + aContact.UserID + " ein.",
                SecretLabel = "PIN:",
                SecretMinLength = 1,
                SecretMaxLength = aContact.BPD != null && aContact.BPD.MaxLenPin > 0 ? aContact.BPD.MaxLenPin : 99
            };
            if (!m_aForm.GetCredential(aDocket, aContact, aCredential) || string.IsNullOrEmpty(aCredential.SecretValue))
                return null;
            m_vPins[aContact] = new StoredPin { Pin = aCredential.SecretValue };
            return aCredential.SecretValue;
        }

        /// <summary>The bank accepted the kept PIN.</summary>
        public void ApproveStoredPin(FinContact aContact)
        {
            StoredPin aStored;
            if (m_vPins.TryGetValue(aContact, out aStored))
            {
                aStored.Approved = true;
                aStored.Disputed = false;
            }
        }

        /// <summary>The bank refused the PIN: it is forgotten.</summary>
        public void ClearStoredPin(FinContact aContact)
        {
            m_vPins.Remove(aContact);
        }

        /// <summary>A dialog failed for an unclear reason: the PIN is asked again next time.</summary>
        public void DisputeStoredPin(FinContact aContact)
        {
            StoredPin aStored;
            if (m_vPins.TryGetValue(aContact, out aStored))
                aStored.Disputed = true;
        }

        public bool HasApprovedPin(FinContact aContact)
        {
            StoredPin aStored;
            return m_vPins.TryGetValue(aContact, out aStored) && aStored.Approved && !aStored.Disputed;
        }

        /// <summary>Asks the user for a TAN, showing the bank's challenge where there is one; null when cancelled.</summary>
        public string GetTan(IFinDocket aDocket, FinContact aContact, FinTanProcessParameters aTanProc, FinChallengeInfo aChallengeInfo)
        {
            var aCredential = new FinCredential
            {
                Options = FinCredentialFlags.Secret,
                Heading = aTanProc != null ? aTanProc.Name : "TAN-Eingabe",
                Prompt = aChallengeInfo != null && aChallengeInfo.Challenge != null
                    ? aChallengeInfo.Challenge : "Bitte geben Sie eine TAN ein.",
                SecretLabel = "TAN:",
                SecretMinLength = 1,
                SecretMaxLength = aContact.BPD != null && aContact.BPD.MaxLenTan > 0 ? aContact.BPD.MaxLenTan : 99,
                ChallengeHHDUC = aChallengeInfo != null ? aChallengeInfo.ChallengeHHDUC : null
            };
            if (!m_aForm.GetCredential(aDocket, aContact, aCredential) || string.IsNullOrEmpty(aCredential.SecretValue))
                return null;
            return aCredential.SecretValue;
        }
    }
}
#endif
