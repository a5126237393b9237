// Stand-in: the LordaliaWCF data contracts, with only the members that the first commit reads or sets (see README.md).
using System;
using System.Data;

namespace SdlBase.LordaliaWCF {
    public class SdlUser {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public bool IsSuperUser { get; set; }
        public bool RateNotified { get; set; }
        public double CommPercOnPosSales { get; set; }
        public double CommPercOnAccomSales { get; set; }
        public double CommPercOnConfSales { get; set; }
        public double CommDeductCCPerc { get; set; }
        public bool CommCalculateExclTaxes { get; set; }
        public bool CommInclResExtras { get; set; }
        public bool CommInclConfExtras { get; set; }
    }

    public class SdhTransaction {
        public int TransactionID { get; set; }
        public int UserID { get; set; }
        public int PaymentTypeID { get; set; }
        public int ExpenseTypeID { get; set; }
        public decimal Amount { get; set; }
        public string Comments { get; set; }
    }

    public class SdhCurrency {
        public int CurrencyID { get; set; }
        public string Symbol { get; set; }
    }

    public class SdhTerminal {
        public int TerminalNo { get; set; }
    }

    public class Table {
    }

    public class SdlPOSRateRules {
    }

    public class SdlModifierRules {
    }

    public class SdlAccountType {
        public int AccountTypeID { get; set; }
    }

    public class SdlExpenseType {
        public int ExpenseTypeID { get; set; }
        public bool IsPayment { get; set; }
    }

    public class SdlLookupElement {
        public int ID { get; set; }
        public string name { get; set; }
        public int val { get; set; }
    }

    public class AppSecurityInfo {
        public int mAppSecuretyID;
        public string mName;
    }

    public class SdlInterface {
        public string CRSAddress { get; set; }
    }

    public class SdlVenueInfo {
        public int VenueID { get; set; }
        public int AccountID { get; set; }
        public string Name { get; set; }
        public string PayGateCompanyID { get; set; }
        public string Child1Text { get; set; }
        public string Child2Text { get; set; }
        public string Child3Text { get; set; }
        public string ContactText1 { get; set; }
        public string ContactText2 { get; set; }
        public string ReservationText1 { get; set; }
        public string ReservationText2 { get; set; }
        public string ReservationText3 { get; set; }
        public string ReservationText4 { get; set; }
        public DateTime CMSTimeArrive { get; set; }
        public DateTime CMSTimeDepart { get; set; }
        public DateTime TimeArrive { get; set; }
        public DateTime TimeDepart { get; set; }
        public string AccountingCompanyName { get; set; }
        public string CurrencySymbol { get; set; }
        public int CurrencyNumber { get; set; }
        public bool ActivateForeignCurrency { get; set; }
        public int ForeignCurrencyID { get; set; }
        public string TentativeText { get; set; }
        public int DefaultRateNameID { get; set; }
        public int DefaultReservationRateNameID { get; set; }
        public int DefaultConferenceRateNameID { get; set; }
        public string ContactDatabaseName { get; set; }
        public bool PromptReason { get; set; }
        public bool SurveyActive { get; set; }
        public bool SurveyManualControl { get; set; }
        public decimal ConfDepositPercentage { get; set; }
        public decimal DepositPercentage { get; set; }
        public int AccountingSystem { get; set; }
        public bool ManageByInvoiceControl { get; set; }
        public bool BOSinCMS { get; set; }
        public int ServerNo { get; set; }
        public int VenueType { get; set; }
        public bool AllowTransReverseAny { get; set; }
        public bool AllowTransEditAny { get; set; }
        public bool CommAutomate { get; set; }
        public bool ActiveOutsInPOS { get; set; }
        public bool SingleGroupContact { get; set; }
        public string PayNowID { get; set; }
        public string IDPrefix { get; set; }
        public int ReplicateOptionsMaster { get; set; }
        public int ReplicateOptionsSlave1 { get; set; }
        public int ReplicateOptionsSlave2 { get; set; }
        public int DefaultCMSCalenderView { get; set; }
        public int CalendarDisplay { get; set; }
        public int ForceDayEndDays { get; set; }
        public bool AllowSMSWebservice { get; set; }
        public int InterfaceUserID { get; set; }
        public Structs.POSRemoteRes POSRemoteRes { get; set; }
        public string VATRegNo { get; set; }
        public bool AutoCancelReservations { get; set; }
        public bool CMSAutomateConfChg { get; set; }
        public bool AllocateSupervisorPaymentsToWaiter { get; set; }
        public string NightsBridgeBBID { get; set; }
    }
}

namespace SdlBase.LordaliaWCF.Structs {
    public struct AutomateEntry {
    }

    public struct POSRemoteRes {
    }
}

namespace SdlBase.LordaliaWCF.Vars {
    public class DBParam {
        public string Name { get; set; }
        public DbType DBType { get; set; }
        public object Value { get; set; }
    }
}
