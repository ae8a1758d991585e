// Part of the stand-in for the bank's FinTS server (no bank server can be reached from here): the bank's own
// users and accounts, held in memory and read from an XML file made for the run:
// <Bank code="12030000" bic="BYLADEM1001" name="Testbank">
//   <User id="kunde1" custId="kunde1" pin="12345" tanSecret="geheim" name="Erika Muster"/>
//   <Account no="1234567" iban="DE.." owner="kunde1" holder="Erika Muster" currency="EUR" product="Girokonto" balance="1000.00">
//     <Booking date="2026-12-01" amount="-25.00" text="Miete" counterparty="Vermieter"/>
//   </Account>
// </Bank>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace BankServer
{
    public sealed class BankUser
    {
        public string UserID { get; set; }
        public string CustID { get; set; }
        public string Pin { get; set; }
        public string TanSecret { get; set; }
        public string Name { get; set; }
        /// <summary>Failed PIN entries in a row; the access is locked at three.</summary>
        public int FailedPins { get; set; }
    }

    public sealed class Booking
    {
        public DateTime Date { get; set; }
        public decimal Amount { get; set; }
        public string Text { get; set; }
        public string Counterparty { get; set; }
    }

    public sealed class BankAccount
    {
        public string AcctNo { get; set; }
        public string IBAN { get; set; }
        public string Owner { get; set; }
        public string Holder { get; set; }
        public string Currency { get; set; } = "EUR";
        public string Product { get; set; } = "Girokonto";
        public int AcctType { get; set; } = 1;
        /// <summary>The balance before the first booking.</summary>
        public decimal OpeningBalance { get; set; }
        public List<Booking> Bookings { get; } = new List<Booking>();

        public decimal Balance
        {
            get { decimal n = OpeningBalance; foreach (Booking b in Bookings) n += b.Amount; return n; }
        }
    }

    public sealed class BankData
    {
        public string BankCode { get; set; }
        public string BIC { get; set; }
        public string BankName { get; set; }
        public List<BankUser> Users { get; } = new List<BankUser>();
        public List<BankAccount> Accounts { get; } = new List<BankAccount>();

        public BankUser FindUser(string sUserID) { return Users.Find(u => u.UserID == sUserID); }

        public List<BankAccount> AccountsOf(string sUserID) { return Accounts.FindAll(a => a.Owner == sUserID); }

        public static BankData Load(string sPath)
        {
            var aDoc = new XmlDocument();
            aDoc.Load(sPath);
            XmlElement x = aDoc.DocumentElement;
            var aData = new BankData { BankCode = x.GetAttribute("code"), BIC = x.GetAttribute("bic"), BankName = x.GetAttribute("name") };
            foreach (XmlElement u in x.GetElementsByTagName("User"))
                aData.Users.Add(new BankUser
                {
                    UserID = u.GetAttribute("id"), CustID = u.HasAttribute("custId") ? u.GetAttribute("custId") : u.GetAttribute("id"),
                    Pin = u.GetAttribute("pin"), TanSecret = u.GetAttribute("tanSecret"), Name = u.GetAttribute("name")
                });
            foreach (XmlElement a in x.GetElementsByTagName("Account"))
            {
                var aAcct = new BankAccount
                {
                    AcctNo = a.GetAttribute("no"), IBAN = a.GetAttribute("iban"), Owner = a.GetAttribute("owner"),
                    Holder = a.GetAttribute("holder"),
                    OpeningBalance = decimal.Parse(a.HasAttribute("balance") ? a.GetAttribute("balance") : "0", CultureInfo.InvariantCulture)
                };
                if (a.HasAttribute("currency")) aAcct.Currency = a.GetAttribute("currency");
                if (a.HasAttribute("product")) aAcct.Product = a.GetAttribute("product");
                foreach (XmlElement b in a.GetElementsByTagName("Booking"))
                    aAcct.Bookings.Add(new Booking
                    {
                        Date = DateTime.ParseExact(b.GetAttribute("date"), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                        Amount = decimal.Parse(b.GetAttribute("amount"), CultureInfo.InvariantCulture),
                        Text = b.GetAttribute("text"), Counterparty = b.GetAttribute("counterparty")
                    });
                aData.Accounts.Add(aAcct);
            }
            return aData;
        }
    }
}
