using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using SdlBase;

namespace SharedUtils
{
    public partial class SuhCashUp : FormTemplate
    {
        private DataModel cashupPayments(string pCashupWhereStr, bool pPosted, paymentTranType pPaymentType)
        {
            string mSelectStr = "";
            string mWhereStr = "";

            mSelectStr = "isnull((SELECT SdlPaymentTypes.Name FROM SdlPaymentTypes WHERE SdlPaymentTypes.PaymentTypeID = SdTransactions.PaymentTypeID), (SELECT SdlExpenseTypes.Name FROM SdlExpenseTypes WHERE SdlExpenseTypes.ExpenseTypeID = SdTransactions.ExpenseTypeID)) AS Payment, ";

            string bankDateString = ",SdTransactions.BankDate";


            if (!pPosted)
            {
                mWhereStr = " (SdTransactions.PaymentTypeID IS NOT NULL OR (SdTransactions.ExpenseTypeID IS NOT NULL AND SdTransactions.ExpenseTypeID IN " + SdlCache.GetExpensePayments() + "))" + pCashupWhereStr;
            }
            else
            {
                mWhereStr = "(SdTransactions.PaymentTypeID IS NOT NULL AND SdTransactions.PosTabID IS NOT NULL AND (((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (SdTransactions.ReservationID IS NOT NULL OR SdTransactions.AccountID IS NOT NULL))))" + pCashupWhereStr;
            }

            if (pPaymentType == paymentTranType.Cash)
            {
                mWhereStr = mWhereStr + "AND ((SdTransactions.PaymentTypeID=1))";
            }
            else if (pPaymentType == paymentTranType.PayoutPayments)
            {
                mWhereStr = mWhereStr + "AND ((SdTransactions.PaymentTypeID IN (20)))";
            }
            else if (pPaymentType == paymentTranType.CreditCard)
            {
                mWhereStr = mWhereStr + "AND ((SdTransactions.PaymentTypeID IN (2,17)))";
            }
            else if (pPaymentType == paymentTranType.Transfer)
            {
                mWhereStr = mWhereStr + "AND ((SdTransactions.PaymentTypeID IN (4,8,9)) OR (SdTransactions.ExpenseTypeID IN (6)))";
            }
            else if (pPaymentType == paymentTranType.OtherTotalPayments)
            {
                mWhereStr = mWhereStr + "AND (SdTransactions.PaymentTypeID NOT IN (1,2,17,4,8,9,20))";
            }

            mWhereStr += " GROUP BY SdTransactions.DateCreated, SdTransactions.ReservationID, SdTransactions.DateEffective, SdTransactions.AccountID, SdTransactions.Comments, SdTransactions.UserID, SdTransactions.PaymentTypeID, SdTransactions.ExpenseTypeID, SdTransactions.Cancel_TransactionID, SdTransactions.ForexCurrencyID,SdTransactions.PosTabID,SdTransactions.TransactionID,SdTransactions.BankDate,SdTransactions.ChargedByUserID";

            mWhereStr += " ORDER BY SdTransactions.UserID,SdTransactions.PaymentTypeID,SdTransactions.ExpenseTypeID";

            return cashupDetails(mSelectStr, mWhereStr, true, bankDateString);
        }

        private DataModel cashupDetails(string pSelectStr, string pWhereStr, string pBankDateStr = "")
        {
            return cashupDetails(pSelectStr, pWhereStr, false, pBankDateStr);
        }

        private DataModel cashupDetails(string pSelectStr, string pWhereStr, bool pIsPayment, string pBankDateStr, bool pReversals = false)
        {
            string mSQLstr = "";

            int mTrnReservationID = -1;

            string mPaymentOrExpenseStr = "";
            DateTime mCaptureDate = DateTime.Now;
            DateTime mTransEffDate = DateTime.Now;
            string mTransBankDate = "";


            DataModel mDataModel = new DataModel();
            decimal LTotalAmount;
            string mGuest = "";
            string mOriginalUser = string.Empty;
            string mTable = "";
            int mInvoiceID = -1;
            int mExternalReservationID = -1;
            int mChargedByUserID = -1;
            int mTransactionID = -1;
            List<CashupItem> mItems = new List<CashupItem>();
            string mCategory = "";
            try
            {
                LTotalAmount = 0;

                mSQLstr = "SELECT SdTransactions.DateCreated,SdTransactions.DateEffective,SdTransactions.ReservationID,SdTransactions.AccountID," + pSelectStr + "SdTransactions.Comments,SUM(SdTransactions.Amount),SdTransactions.UserID,SdTransactions.Cancel_TransactionID,SdTransactions.ForexCurrencyID,SUM(SdTransactions.ForexAmount),(SELECT Name FROM SdPosTabs WHERE SdPosTabs.PosTabID=SdTransactions.PosTabID),(SELECT TOP 1 InvoiceID FROM SxInvoiceTransaction WHERE SxInvoiceTransaction.TransactionID=SdTransactions.TransactionID AND SxInvoiceTransaction.IsCancelled=" + SdlDB.SQLBoolean(false) + "), SdTransactions.ChargedByUserID,(SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID),SdTransactions.TransactionID" + pBankDateStr + mChargesCategoryString + " FROM SdTransactions WHERE " + pWhereStr;

                DataTable LData = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(mSQLstr));

                List<SdlBase.LordaliaWCF.SdhCurrency> allCurrencies = SdlDB.DBServer.LoadAllCurrencies();

                foreach (DataRow LRow in LData.Rows)
                {
                    mOriginalUser = string.Empty;
                    CashupItem mItem = new CashupItem();

                    // get values
                    mCaptureDate = SdlDB.SQLGetDateTime(LRow[0]);
                    mTransEffDate = SdlDB.SQLGetDateTime(LRow[1]);
                    mTrnReservationID = SdlDB.SQLGetId(LRow[2]);
                    mItem.AccountID = SdlDB.SQLGetId(LRow[3]);
                    mPaymentOrExpenseStr = SdlDB.SQLGetString(LRow[4]);
                    mTable = SdlDB.SQLGetString(LRow[11]);
                    mInvoiceID = SdlDB.SQLGetId(LRow[12]);
                    mChargedByUserID = SdlDB.SQLGetId(LRow[13]);
                    mExternalReservationID = SdlDB.SQLGetId(LRow[14]);
                    mTransactionID = SdlDB.SQLGetId(LRow[15]);

                    if (!string.IsNullOrEmpty(pBankDateStr))
                    {
                        mTransBankDate = SdlDB.SQLGetDateTime(LRow[16]).ToString("yyyy/MM/dd");
                    }

                    if (mChargedByUserID > 0)
                    {
                        mOriginalUser = SdlCache.DisplayName(mChargedByUserID);
                    }

                    mItem.CaptDate = mCaptureDate.ToString();
                    mItem.EffDate = mTransEffDate.Date.ToLongDateString();
                    mItem.BankDate = mTransBankDate;

                    if (mTrnReservationID <= 0)
                    {
                        mItem.ReservationID = "";
                    }
                    else
                    {
                        mItem.ReservationID = mTrnReservationID.ToString();
                    }
                    mItem.Table = mTable.Trim();
                    mItem.Invoice = (mInvoiceID > 0) ? mInvoiceID.ToString() : "";
                    mItem.ProductName = mPaymentOrExpenseStr.Trim();

                    if (!string.IsNullOrEmpty(mChargesCategoryString) && mAddChargesCategorySQL)
                    {
                        mCategory = SdlDB.SQLGetString(LRow[16]);
                        if (string.IsNullOrEmpty(mCategory))
                        {
                            mCategory = "Levies";
                        }
                    }

                    mItem.Category = mCategory;

                    // copy values
                    mItem.DescriptionComments = SdlDB.SQLGetString(LRow[5]);

                    if (SdlDB.SQLGetDecimal(LRow[10]) != 0)
                    {
                        SdlBase.LordaliaWCF.SdhCurrency mCurrency = SdlCache.GetCurrency(SdlDB.SQLGetId(LRow[9]), allCurrencies);
                        string mCurrSymbol = (mCurrency != null ? mCurrency.Symbol : "");

                        mItem.ForexCurrSymbol = mCurrSymbol;
                        mItem.ForexAmount = SdlDB.SQLGetDecimal(LRow[10]);
                    }

                    mGuest = string.Empty;
                    if ((mTrnReservationID <= 0) && (mItem.AccountID <= 0) && (mExternalReservationID <= 0))
                    {
                        mGuest = "Casual Sale";
                    }
                    else if ((mTrnReservationID > 0) && (mExternalReservationID <= 0))
                    {
                        mGuest = SdlDB.DBServer.GetContactTitleSurname(SdlDB.DBServer.GetContactID(mTrnReservationID));
                    }
                    else if (mExternalReservationID > 0)
                    {
                        mGuest = mTable.Trim();
                    }
                    else if (mItem.AccountID > 0)
                    {
                        mGuest = SdlDB.DBServer.GetAccountName(mItem.AccountID);
                    }

                    mItem.Guest = mGuest;

                    mItem.Amount = pReversals ? SdlDB.SQLGetDecimal(LRow[6]) * -1 : SdlDB.SQLGetDecimal(LRow[6]);

                    mItem.UserName = SdlCache.DisplayName(SdlDB.SQLGetId(LRow[7]));

                    mItem.OriginalUser = mOriginalUser;
                    mItem.TransactionID = mTransactionID;

                    LTotalAmount += mItem.Amount;

                    mItems.Add(mItem);
                }

                mDataModel.TotalAmount = LTotalAmount;
                mDataModel.Item = mItems;
                mAddChargesCategorySQL = false;
                mChargesCategoryString = "";
            }
            catch (Exception Ex)
            {
                throw new Exception("Could not load cashup transactions", Ex);
            }

            return mDataModel;
        }
    }
}
