// Stand-in for the enumerations of the Galvira FinTS library's core (not served by any registry),
// with the members its callers in 123_GalviraFinTS use. Compiled into the library beside that part (see part.props).
#if GALVIRA_FINTS
using System;

namespace Galvira.FinTS
{
    public enum FinAcctStmtFormat { Null=0, MT940=1, ISO8583=2, PDF=3 }
    public enum FinAcctTypeClass { Giro=0, DemandDepositAccount=0, CHECKING_ACCOUNT=0, Savings=1, SAVINGS_ACCOUNT=1, FixedtermDeposit=2, TermDeposits=2, TIME_DEPOSIT_ACCOUNT=2, Portfolio=3, PortfolioSecurities=3, SECURITIES_ACCOUNT=3, Loan=4, LOAN_ACCOUNT=4, CreditCard=5, CREDIT_CARD=5, FundsDepot=6, FondsPortfolio=6, FUND_ACCOUNT=6, BuildingSaving=7, HousingSavings=7, BUILDING_SOCIETY_ACCOUNT=7, Insurance=8, INSURANCE=8, OTHER=9, Unknown=9 }
    public enum FinAuthenticateResult { Success, Cancelled, BadPassphrase, WrongPassphrase, WrongPassphraseOneTryLeft, WrongPassphraseTwoTriesLeft, WrongPassphraseThreeTriesLeft, WrongPassphraseNoTriesLeft, NoPassphrase, MustChangePassphrase, InitPassphraseFailed, MediaBlocked, NoSecurityMedia, WrongSecurityMedia, BadSecurityMediaID, AuthenticateSecureNotSupported }
    public enum FinCipher { TwoKeyTripleDES }
    [Flags]
    public enum FinDialogType { None=0, Standard=1, Sync=2, InitBankKey=4, InitUserKey=8, KeyChange=16, RefreshBPD=32, RefreshUPD=64, AnyAnonymous=InitBankKey }
    /// <summary>Docket icons; the value is the index in the docket's image list (Success, Info, Warning, Critical).</summary>
    public enum FinDocketIcon { Success = 0, Info = 1, SendRecv = Info, Error = 2, Fatal = 3 }
    /// <summary>States of the docket window; Visible is the mask of the states in which it is shown.</summary>
    [Flags]
    public enum FinDocketState { None = 0, Running = 1, Cancelled = 2, Finished = 4, Visible = Running | Cancelled | Finished, Ready = 8, Closed = 16 }
    public enum FinExchRateQuality { AdminIfAvail, Admin, Bank }
    public enum FinHash { Sha1, RipeMD160, Sha256, Sha384, Sha512, Sha256Sha256 }
    public enum FinMessageResult { Success, Error, ErrorPin, ErrorCustSysID, ErrorSignatureID, ErrorTanProcess, ErrorProcPrepVersion, MustChangePin, NewUserID }
    public enum FinOnlineBankingResult { Success, Ok=Success, Failed, Cancelled }
    public enum FinOperationMode { PKCS1, ISO9796_2, PSS }
    public enum FinSecureKeyType { UserSignatureKey, UserAuthenticationKey, UserCipheringKey, BankCipheringKey, BankAuthenticationKey }
    [Flags]
    public enum FinSecurityMediaCaps { None=0, CanCreate=1, CanStoreContact=2, CanStoreBankKeys=4, CanGenerateUserKeys=8, CanUpdateUserKeys=16, CanChangeUserKeys=32, CanVerifyEncrypt=64 }
    [Flags]
    public enum FinSecurityMediaPassphraseFlags { None=0, CanChange=1 }
    public enum FinSecurityMediaType { Void, KeyFile, SmartCard }
    public enum FinSecurityMediaState { Closed, Open, Authenticated }
    public enum FinTanMediaStatus { NotGiven=0, Active=1, Available=2, ActiveFollowupCard=3, AvailableFollowupCard=4, Blocked=5, Deleted=6 }
    public enum FinTanMediaType { All=0, Active=1, Available=2 }
    public enum FinDialogState { Offline, Online }
    /// <summary>Communication services with the codes of the bank parameter data (HIKOM) and chip cards.</summary>
    public enum FinCommService { None = 0, TcpIp = 2, Https = 3 }
}
#endif
