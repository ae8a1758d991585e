namespace Vallalia.Kanzlei.Portal
{
    using System;

    /// <summary>
    /// Clearing balance as the portal keeps it, with the date it was set for. A class, not the
    /// struct of Vallalia.Portal.Connection.Tacho: ClearingManager reports null after a "set" run.
    /// </summary>
    public class SaldoResponse
    {
        public decimal Saldo { get; set; }

        public DateTime SaldoDate { get; set; }
    }
}
