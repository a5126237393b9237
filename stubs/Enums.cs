// Stand-in: the enums of the LordaliaWCF service contract that the first commit uses (see README.md).
namespace SdlBase.LordaliaWCF.Enums {
    public enum ShAppTypes {
        POSAdmin,
        CMS,
        CSS
    }

    public enum TransactionTypes {
        Expense
    }

    public enum ProductTypeTypes {
        Accommodation = 1,
        Conferences = 2
    }

    public enum ExpenseTypeConsts {
        Discount = 5,
        Rounding = 6,
        EmployeeCommissionPOS = 10,
        EmployeeCommissionRES = 11,
        EmployeeCommissionCONF = 12,
        GratuityCheque = 13,
        GratuityCash = 14,
        GratuityEFT = 15,
        GratuityVoucher = 16
    }

    public enum PaymentTypeConsst {
        CreditCards = 2
    }
}
