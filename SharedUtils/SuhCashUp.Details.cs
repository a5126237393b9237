/*
 * Loads cashup transaction details from SdTransactions into a DataModel of CashupItem rows with a
 * running total. cashupPayments builds the payment filter from posted state and payment category,
 * then hands a one-column select fragment and the filter to cashupDetails. cashupDetails builds a
 * grouped SELECT, reads each row by column position, and resolves the guest, user names, currency
 * symbol and invoice number. The charges-category fields mChargesCategoryString and
 * mAddChargesCategorySQL are appended to that SELECT and cleared after every successful load, so
 * they apply to one load only.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF.Enums;

namespace SharedUtils
{
    public partial class SuhCashUp : FormTemplate
    {
        /// <summary>
        /// Builds the payment or expense filter and returns cashupDetails with the bank date column
        /// requested. pCashupWhereStr is concatenated straight after the base condition and before
        /// the payment-type condition, so its text must join both cleanly.
        /// </summary>
        private DataModel cashupPayments(string pCashupWhereStr, bool pPosted, paymentTranType pPaymentType)
        {
            string lSelectStr = "";
            string lWhereStr = "";

            // Adds exactly one column, the payment type name or else the expense type name.
            // cashupDetails relies on this single column landing at row index 4.
            lSelectStr = "isnull((SELECT SdlPaymentTypes.Name FROM SdlPaymentTypes WHERE SdlPaymentTypes.PaymentTypeID = SdTransactions.PaymentTypeID), (SELECT SdlExpenseTypes.Name FROM SdlExpenseTypes WHERE SdlExpenseTypes.ExpenseTypeID = SdTransactions.ExpenseTypeID)) AS Payment, ";

            // Always passed on, so row index 16 holds BankDate for payment loads.
            string bankDateString = ",SdTransactions.BankDate";


            if (!pPosted)
            {
                // Unposted: any payment row, or any expense row whose type is in the cached
                // expense-payment list.
                lWhereStr = " (SdTransactions.PaymentTypeID IS NOT NULL OR (SdTransactions.ExpenseTypeID IS NOT NULL AND SdTransactions.ExpenseTypeID IN " + SdlCache.GetExpensePayments() + "))" + pCashupWhereStr;
            }
            else
            {
                // Posted: payment rows tied to a POS tab whose tab has an external reservation or
                // account, or whose transaction has its own reservation or account.
                lWhereStr = "(SdTransactions.PaymentTypeID IS NOT NULL AND SdTransactions.PosTabID IS NOT NULL AND (((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (SdTransactions.ReservationID IS NOT NULL OR SdTransactions.AccountID IS NOT NULL))))" + pCashupWhereStr;
            }

            // Each category adds one more AND clause; a paymentTranType not matched here adds
            // nothing, so every payment that passed the base filter is kept.
            if (pPaymentType == paymentTranType.Cash)
            {
                lWhereStr = lWhereStr + "AND ((SdTransactions.PaymentTypeID=" + Sdm.PaymentType.ID_CASH + "))";
            }
            else if (pPaymentType == paymentTranType.PayoutPayments)
            {
                lWhereStr = lWhereStr + "AND ((SdTransactions.PaymentTypeID IN (" + Sdm.PaymentType.ID_PAY_OUT + ")))";
            }
            else if (pPaymentType == paymentTranType.CreditCard)
            {
                lWhereStr = lWhereStr + "AND ((SdTransactions.PaymentTypeID IN (" + Sdm.PaymentType.ID_CREDIT_CARDS + ",17)))";
            }
            else if (pPaymentType == paymentTranType.Transfer)
            {
                // Transfer also takes in expense rows of the Rounding type, not just payment rows.
                lWhereStr = lWhereStr + "AND ((SdTransactions.PaymentTypeID IN (" + Sdm.PaymentType.ID_CHEQUE + "," + Sdm.PaymentType.ID_BANK_DEPOSIT + "," + Sdm.PaymentType.ID_ELECTRONIC_TRANSFER + ")) OR (SdTransactions.ExpenseTypeID IN (" + (int)ExpenseTypeConsts.Rounding + ")))";
            }
            else if (pPaymentType == paymentTranType.OtherTotalPayments)
            {
                // Excludes every ID used by the other categories above, so these rows do not
                // overlap with them.
                lWhereStr = lWhereStr + "AND (SdTransactions.PaymentTypeID NOT IN (" + Sdm.PaymentType.ID_CASH + "," + Sdm.PaymentType.ID_CREDIT_CARDS + ",17," + Sdm.PaymentType.ID_CHEQUE + "," + Sdm.PaymentType.ID_BANK_DEPOSIT + "," + Sdm.PaymentType.ID_ELECTRONIC_TRANSFER + "," + Sdm.PaymentType.ID_PAY_OUT + "))";
            }

            // Lists every column the SELECT in cashupDetails reads without aggregation, which the
            // SUM columns there need; a new plain column in that SELECT must also be added here.
            lWhereStr += " GROUP BY SdTransactions.DateCreated, SdTransactions.ReservationID, SdTransactions.DateEffective, SdTransactions.AccountID, SdTransactions.Comments, SdTransactions.UserID, SdTransactions.PaymentTypeID, SdTransactions.ExpenseTypeID, SdTransactions.Cancel_TransactionID, SdTransactions.ForexCurrencyID,SdTransactions.PosTabID,SdTransactions.TransactionID,SdTransactions.BankDate,SdTransactions.ChargedByUserID";

            lWhereStr += " ORDER BY SdTransactions.UserID,SdTransactions.PaymentTypeID,SdTransactions.ExpenseTypeID";

            // pIsPayment is true on this path.
            return cashupDetails(lSelectStr, lWhereStr, true, bankDateString);
        }

        /// <summary>
        /// Forwards to the full overload with pIsPayment false and no reversal sign flip.
        /// </summary>
        private DataModel cashupDetails(string pSelectStr, string pWhereStr, string pBankDateStr = "")
        {
            return cashupDetails(pSelectStr, pWhereStr, false, pBankDateStr);
        }

        /// <summary>
        /// pWhereStr holds everything after WHERE, including any GROUP BY and ORDER BY. When
        /// pReversals is true, each amount is negated before it is totalled. Any failure is
        /// rethrown wrapped in a single exception.
        /// </summary>
        private DataModel cashupDetails(string pSelectStr, string pWhereStr, bool pIsPayment, string pBankDateStr, bool pReversals = false)
        {
            string lSQLstr = "";

            int lTrnReservationID = -1;

            string lPaymentOrExpenseStr = "";
            DateTime lCaptureDate = DateTime.Now;
            DateTime lTransEffDate = DateTime.Now;
            string lTransBankDate = "";


            DataModel lDataModel = new DataModel();
            decimal lTotalAmount;
            string lGuest = "";
            string lOriginalUser = string.Empty;
            string lTable = "";
            int lInvoiceID = -1;
            int lExternalReservationID = -1;
            int lChargedByUserID = -1;
            int lTransactionID = -1;
            List<CashupItem> lItems = new List<CashupItem>();
            string lCategory = "";
            try
            {
                lTotalAmount = 0;

                // Column order sets the row indexes read below: 0 created, 1 effective, 2
                // reservation, 3 account, 4 the caller's column, 5 comments, 6 summed amount, 7
                // user, 9 forex currency, 10 summed forex, 11 tab name, 12 first uncancelled
                // invoice, 13 charged-by user, 14 external reservation, 15 transaction, then
                // optional extras from 16.
                lSQLstr = "SELECT SdTransactions.DateCreated,SdTransactions.DateEffective,SdTransactions.ReservationID,SdTransactions.AccountID," + pSelectStr + "SdTransactions.Comments,SUM(SdTransactions.Amount),SdTransactions.UserID,SdTransactions.Cancel_TransactionID,SdTransactions.ForexCurrencyID,SUM(SdTransactions.ForexAmount),(SELECT Name FROM SdPosTabs WHERE SdPosTabs.PosTabID=SdTransactions.PosTabID),(SELECT TOP 1 InvoiceID FROM SxInvoiceTransaction WHERE SxInvoiceTransaction.TransactionID=SdTransactions.TransactionID AND SxInvoiceTransaction.IsCancelled=" + SdlDB.SQLBoolean(false) + "), SdTransactions.ChargedByUserID,(SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID),SdTransactions.TransactionID" + pBankDateStr + mChargesCategoryString + " FROM SdTransactions WHERE " + pWhereStr;

                DataTable lData = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(lSQLstr));

                // Loaded once before the loop so each row's currency lookup uses this list rather
                // than another server call.
                List<SdlBase.LordaliaWCF.SdhCurrency> allCurrencies = SdlDB.DBServer.LoadAllCurrencies();

                foreach (DataRow lRow in lData.Rows)
                {
                    // Reset on every row so a charged-by name does not carry over to a row that
                    // has none.
                    lOriginalUser = string.Empty;
                    CashupItem lItem = new CashupItem();

                    // get values
                    lCaptureDate = SdlDB.SQLGetDateTime(lRow[0]);
                    lTransEffDate = SdlDB.SQLGetDateTime(lRow[1]);
                    lTrnReservationID = SdlDB.SQLGetId(lRow[2]);
                    lItem.AccountID = SdlDB.SQLGetId(lRow[3]);
                    lPaymentOrExpenseStr = SdlDB.SQLGetString(lRow[4]);
                    lTable = SdlDB.SQLGetString(lRow[11]);
                    lInvoiceID = SdlDB.SQLGetId(lRow[12]);
                    lChargedByUserID = SdlDB.SQLGetId(lRow[13]);
                    lExternalReservationID = SdlDB.SQLGetId(lRow[14]);
                    lTransactionID = SdlDB.SQLGetId(lRow[15]);

                    // Bank date is formatted only when the column was requested; otherwise it
                    // stays empty.
                    if (!string.IsNullOrEmpty(pBankDateStr))
                    {
                        lTransBankDate = SdlDB.SQLGetDateTime(lRow[16]).ToString("yyyy/MM/dd");
                    }

                    // Only a positive ID is looked up, so rows with no charged-by user get an
                    // empty OriginalUser.
                    if (lChargedByUserID > 0)
                    {
                        lOriginalUser = SdlCache.DisplayName(lChargedByUserID);
                    }

                    lItem.CaptDate = lCaptureDate.ToString();
                    lItem.EffDate = lTransEffDate.Date.ToLongDateString();
                    lItem.BankDate = lTransBankDate;

                    // A zero or negative reservation ID is shown as blank rather than a number.
                    if (lTrnReservationID <= 0)
                    {
                        lItem.ReservationID = "";
                    }
                    else
                    {
                        lItem.ReservationID = lTrnReservationID.ToString();
                    }
                    lItem.Table = lTable.Trim();
                    lItem.Invoice = (lInvoiceID > 0) ? lInvoiceID.ToString() : "";
                    lItem.ProductName = lPaymentOrExpenseStr.Trim();

                    // Category is read only when both charge fields are set, and an empty value
                    // falls back to "Levies".
                    if (!string.IsNullOrEmpty(mChargesCategoryString) && mAddChargesCategorySQL)
                    {
                        lCategory = SdlDB.SQLGetString(lRow[16]);
                        if (string.IsNullOrEmpty(lCategory))
                        {
                            lCategory = "Levies";
                        }
                    }

                    lItem.Category = lCategory;

                    // copy values
                    lItem.DescriptionComments = SdlDB.SQLGetString(lRow[5]);

                    // Forex fields stay unset when the summed forex amount is zero; an unknown
                    // currency ID gives an empty symbol.
                    if (SdlDB.SQLGetDecimal(lRow[10]) != 0)
                    {
                        SdlBase.LordaliaWCF.SdhCurrency lCurrency = SdlCache.GetCurrency(SdlDB.SQLGetId(lRow[9]), allCurrencies);
                        string lCurrSymbol = (lCurrency != null ? lCurrency.Symbol : "");

                        lItem.ForexCurrSymbol = lCurrSymbol;
                        lItem.ForexAmount = SdlDB.SQLGetDecimal(lRow[10]);
                    }

                    lGuest = string.Empty;
                    // Order matters. Reservation 0, account 0, external 0 gives Casual Sale.
                    // Reservation 12 with external 0 gives the contact's title and surname. Any
                    // positive external reservation gives the POS tab name. Reservation 0 with
                    // account 5 gives the account name.
                    if ((lTrnReservationID <= 0) && (lItem.AccountID <= 0) && (lExternalReservationID <= 0))
                    {
                        lGuest = "Casual Sale";
                    }
                    else if ((lTrnReservationID > 0) && (lExternalReservationID <= 0))
                    {
                        lGuest = SdlDB.DBServer.GetContactTitleSurname(SdlDB.DBServer.GetContactID(lTrnReservationID));
                    }
                    else if (lExternalReservationID > 0)
                    {
                        lGuest = lTable.Trim();
                    }
                    else if (lItem.AccountID > 0)
                    {
                        lGuest = SdlDB.DBServer.GetAccountName(lItem.AccountID);
                    }

                    lItem.Guest = lGuest;

                    // For reversals the sign is flipped, so 150.00 is stored and totalled as
                    // -150.00.
                    lItem.Amount = pReversals ? SdlDB.SQLGetDecimal(lRow[6]) * -1 : SdlDB.SQLGetDecimal(lRow[6]);

                    lItem.UserName = SdlCache.DisplayName(SdlDB.SQLGetId(lRow[7]));

                    lItem.OriginalUser = lOriginalUser;
                    lItem.TransactionID = lTransactionID;

                    // The total is the sum of the stored item amounts, so it carries any reversal
                    // negation.
                    lTotalAmount += lItem.Amount;

                    lItems.Add(lItem);
                }

                lDataModel.TotalAmount = lTotalAmount;
                lDataModel.Item = lItems;
                // Cleared only on success, so one category request applies to one load; if the
                // load throws, the fields stay set.
                mAddChargesCategorySQL = false;
                mChargesCategoryString = "";
            }
            catch (Exception Ex)
            {
                // Any database or lookup error comes out as this single wrapped exception, with
                // the cause kept as the inner exception.
                throw new Exception("Could not load cashup transactions", Ex);
            }

            return lDataModel;
        }
    }
}
