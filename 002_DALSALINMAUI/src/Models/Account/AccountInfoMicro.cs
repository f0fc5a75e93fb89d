/*
 * Plain data holder for one contract account's billing amounts, addresses, status texts and flags,
 * with no behaviour of its own. DueDate, StartDate and StopDate are kept as strings, so any
 * parsing or formatting happens wherever they are read. Amounts are doubles.
 */
using System;
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models.Account
{
    public class AccountInfoMicro
    {
        public long ContractAccountId { get; set; }

        public double AmountDue { get; set; }

        public double PastDueAmount { get; set; }

        public bool budgetBill { get; set; }

        public string DueDate { get; set; }

        public string Status { get; set; }

        public string DunningStatus { get; set; }

        public string Type { get; set; }

        public AddressInfo ServiceAddress { get; set; }

        public AddressInfo MailingAddress { get; set; }

        public string StartDate { get; set; }

        public string StopDate { get; set; }

        public int NumOfDaysClosed { get; set; }

        public bool HasGreenPower { get; set; }

        public bool HasSolar { get; set; }

        public bool HasCarbon { get; set; }

        public bool IsCollectiveAccount { get; set; }

        /// <summary>
        /// Not initialised here, so it stays null until assigned.
        /// </summary>
        public List<ChildAccount> ChildAccounts { get; set; }

        /// <summary>
        /// Left at 0 when no parent id is set.
        /// </summary>
        public long ParentAccountId { get; set; }

        public bool FeeIndicator { get; set; }

        public bool Bankruptcy { get; set; }

        public bool Ebill { get; set; }

        public string billConsolidator { get; set; }

        public bool IsAutoPayEnabled { get; set; }

        public bool IsFixAddress { get; set; }
    }
}
