/*
 * Groups fixed type IDs in two nested static classes, so SQL-building code can write names such as
 * Sdm.PaymentType.ID_CASH. Because they are const, the values are copied into each caller at
 * compile time, and a change needs those callers rebuilt.
 */
using SdlBase.LordaliaWCF.Enums;

namespace SdlBase {
    // IDs of the expense and payment types that Lordalia's SQL names; each one that an enum also names is taken from it
    public static class Sdm {
        public static class ExpenseType {
            public const int ID_COMMISSION_GROSS_PLUS_TAX = (int)ExpenseTypeConsts.EmployeeCommissionPOS;
            public const int ID_COMMISSION_GROSS_LESS_TAX = (int)ExpenseTypeConsts.EmployeeCommissionRES;
            public const int ID_COMMISSION_NETT_PLUS_TAX = (int)ExpenseTypeConsts.EmployeeCommissionCONF;
            public const int ID_GRATUITIES_CASH_RAND = (int)ExpenseTypeConsts.GratuityCheque;
            public const int ID_GRATUITIES_CREDIT_AMEX = (int)ExpenseTypeConsts.GratuityCash;
            public const int ID_GRATUITIES_CREDIT_MASTER = (int)ExpenseTypeConsts.GratuityEFT;
            public const int ID_GRATUITIES_CREDIT_VISA = (int)ExpenseTypeConsts.GratuityVoucher;
        }

        public static class PaymentType {
            public const int ID_CASH = 1;
            /// <summary>
            /// Only this payment ID comes from the enum. The other payment IDs are literals and do
            /// not follow any change to the enum.
            /// </summary>
            public const int ID_CREDIT_CARDS = (int)PaymentTypeConsst.CreditCards;
            public const int ID_CHEQUE = 4;
            public const int ID_BANK_DEPOSIT = 8;
            public const int ID_ELECTRONIC_TRANSFER = 9;
            public const int ID_PAY_OUT = 20;
        }
    }
}
