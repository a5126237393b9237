/*
 * Works out employee commission from a cash-up's transactions, writes it to the Excel sheet, saves
 * it as expense transactions and then stamps the cash-up number onto the user's open transactions.
 * It also builds the SQL filters behind the cash-up list view. Each get...ForCashUpView method
 * first picks a scope: one cash-up number, the user's open transactions via getNewCashupString, or
 * a consolidated set. It then adds a posted or unposted condition and passes the text to a builder
 * that adds the type filter, GROUP BY and ORDER BY before calling cashupDetails or cashupPayments.
 * Shared fields such as mExcel, mItems, mConsCashupWhereStr and the charge-category strings carry
 * state between these calls.
 */
using ExcelXml;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;
using SdlBase.LordaliaWCF.Vars;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace SharedUtils {
    public partial class SuhCashUp : SdlBase.FormTemplate {
        /// <summary>
        /// Appends commission blocks to mExcel below pRow and returns the row after the last one
        /// written. Each block skips one row, then writes a bold header and six label/value rows in
        /// columns 1 and 2. For example, pRow 10 puts the POS header on row 11 and its values on
        /// rows 12 to 17, and returns 18. A block is written only when the user's percentage for
        /// that area is positive and getEmployeeCommissions returns true. Money values are written
        /// as "0.00" text with the sheet's currency format.
        /// </summary>
        private int printEmployeeCommissions(int pRow, int pUserID, int pCashUpID) {
            SdlUser lUser = SdlBase.SdlDB.DBServer.LoadUser(pUserID);
            // A user that cannot be loaded leaves the sheet untouched, and the caller gets its own
            // row number back.
            if (lUser == null || lUser.UserID <= 0) { return pRow; }
            if (lUser.CommPercOnPosSales > 0) {
                EmployeeCommStruct lEmpStruct = new EmployeeCommStruct();
                if (getEmployeeCommissions(pCashUpID, lUser, ExpenseTypeConsts.EmployeeCommissionPOS, out lEmpStruct)) {
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Employee Commission - POS");
                    mExcel.setRowFontBold(pRow);
                    pRow += 1;
                    // The label follows CommCalculateExclTaxes, which also decides whether Tax1 is
                    // subtracted from Sales in the query.
                    mExcel.setCellValue(pRow, 1, "Total Sales " + (lUser.CommCalculateExclTaxes ? "(excl.)" : "(incl.)"));
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Sales.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Less Expenses");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Expenses.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Commissionable Amount");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Commissionable.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Commission at " + lUser.CommPercOnPosSales.ToString() + "%");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Commission.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Less Credit Card fees");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.CCFees.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Commission Due");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.CommissionDue.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                }
            }
            if (lUser.CommPercOnAccomSales > 0) {
                EmployeeCommStruct lEmpStruct = new EmployeeCommStruct();
                if (getEmployeeCommissions(pCashUpID, lUser, ExpenseTypeConsts.EmployeeCommissionRES, out lEmpStruct)) {
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Employee Commission - Reservations");
                    mExcel.setRowFontBold(pRow);
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Sales " + (lUser.CommCalculateExclTaxes ? "(excl.)" : "(incl.)"));
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Sales.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Less Expenses");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Expenses.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Commissionable Amount");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Commissionable.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Commission at " + lUser.CommPercOnAccomSales.ToString() + "%");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Commission.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Less Credit Card fees");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.CCFees.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Commission Due");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.CommissionDue.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                }
            }
            if (lUser.CommPercOnConfSales > 0) {
                EmployeeCommStruct lEmpStruct = new EmployeeCommStruct();
                if (getEmployeeCommissions(pCashUpID, lUser, ExpenseTypeConsts.EmployeeCommissionCONF, out lEmpStruct)) {
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Employee Commission - Conference");
                    mExcel.setRowFontBold(pRow);
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Sales " + (lUser.CommCalculateExclTaxes ? "(excl.)" : "(incl.)"));
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Sales.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Less Expenses");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Expenses);
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Commissionable Amount");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Commissionable.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Commission at " + lUser.CommPercOnConfSales.ToString() + "%");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.Commission.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Less Credit Card fees");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.CCFees.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                    mExcel.setCellValue(pRow, 1, "Total Commission Due");
                    mExcel.setCellValue(pRow, 2, lEmpStruct.CommissionDue.ToString("0.00"));
                    mExcel.setCellFormat(pRow, 2, mExcel.getCurrencyFormat());
                    pRow += 1;
                }
            }
            return pRow;
        }
        /// <summary>
        /// Runs one aggregate query over SdTransactions and turns its four sums into the commission
        /// figures, returned through outEmpStruct. outEmpStruct is reset to an empty struct first,
        /// so a false result never leaves the previous call's values in a reused variable. The
        /// scope is CashUpNumber when pCashUpID is positive; otherwise it is the user's active
        /// transactions not yet cashed up.
        /// </summary>
        private bool getEmployeeCommissions(int pCashUpID, SdlUser pUser, ExpenseTypeConsts pExpenseType, out EmployeeCommStruct outEmpStruct) {
            outEmpStruct = new EmployeeCommStruct();
            if (pExpenseType == ExpenseTypeConsts.EmployeeCommissionRES || pExpenseType == ExpenseTypeConsts.EmployeeCommissionCONF) { return false; }
            if (pUser == null) { return false; }
            if (pUser.UserID <= 0) { return false; }
            // Sales sums product and levy lines, less Tax1 when commission is calculated excluding
            // taxes. Discount and Expenses split expense lines on the Discount type, and
            // mExcludeEmployeeCommissionStr is placed inside both conditions. CCPayments sums
            // credit-card payment lines.
            string lDataQuery = "SELECT " +
                                    "SUM(CASE WHEN(ProductID IS NOT NULL OR LevyID IS NOT NULL) THEN Amount" + (pUser.CommCalculateExclTaxes ? " - Tax1" : "") + " ELSE 0 END) as Sales " +
                                    ",SUM(CASE WHEN(ExpenseTypeID IS NOT NULL AND ExpenseTypeID=" + ((int)ExpenseTypeConsts.Discount).ToString() + mExcludeEmployeeCommissionStr + ") THEN Amount ELSE 0 END) as Discount " +
                                    ",SUM(CASE WHEN(ExpenseTypeID IS NOT NULL AND ExpenseTypeID<>" + ((int)ExpenseTypeConsts.Discount).ToString() + mExcludeEmployeeCommissionStr + ") THEN Amount ELSE 0 END) as Expenses " +
                                    ",SUM(CASE WHEN(PaymentTypeID IS NOT NULL AND PaymentTypeID=" + ((int)PaymentTypeConsst.CreditCards).ToString() + ") THEN Amount ELSE 0 END) as CCPayments " +
                                "FROM SdTransactions" +
                                    (pCashUpID > 0 ? " WHERE SdTransactions.CashUpNumber=" + pCashUpID.ToString() : getNewCashupString("WHERE", "SdTransactions", pUser.UserID, TranType.Active));
            // Each clause starts with AND, so the scope text above must already have opened the
            // WHERE clause. For POS, only lines on a POS tab are counted.
            switch (pExpenseType) {
                case ExpenseTypeConsts.EmployeeCommissionPOS: { lDataQuery += " AND PosTabID IS NOT NULL"; break; }
                case ExpenseTypeConsts.EmployeeCommissionRES: {
                        lDataQuery += " AND PosTabID IS NULL AND ReservationID IS NOT NULL AND Conf_ReservationID IS NULL";
                        if (!pUser.CommInclResExtras) { lDataQuery += " AND SdTransactions.ProductID IN (SELECT ProductID FROM SdlProducts WHERE ProductTypeID IN (SELECT ProductTypeID FROM SdlProductTypes WHERE SdlProductTypes.ProductTypeType=" + ((int)ProductTypeTypes.Accommodation).ToString() + "))"; }
                        break;
                    }
                case ExpenseTypeConsts.EmployeeCommissionCONF: {
                        lDataQuery += " AND PosTabID IS NULL AND Conf_ReservationID IS NOT NULL";
                        if (!pUser.CommInclConfExtras) { lDataQuery += " AND SdTransactions.ProductID IN (SELECT ProductID FROM SdlProducts WHERE ProductTypeID IN (SELECT ProductTypeID FROM SdlProductTypes WHERE SdlProductTypes.ProductTypeType=" + ((int)ProductTypeTypes.Conferences).ToString() + "))"; }
                        break;
                    }
            }
            // An aggregate with no GROUP BY returns one row even when nothing matches, so the row
            // is normally present and empty sums reach SQLGetDecimal as NULL values.
            DataTable dt = SdlBase.SdlDB.GetDataSetTable(SdlBase.SdlDB.DBServer.GetDataSet1(lDataQuery));
            if (dt.Rows.Count > 0) {
                decimal lSales = SdlBase.SdlDB.SQLGetDecimal(dt.Rows[0].ItemArray[0]);
                decimal lDiscount = SdlBase.SdlDB.SQLGetDecimal(dt.Rows[0].ItemArray[1]);
                decimal lExpenses = SdlBase.SdlDB.SQLGetDecimal(dt.Rows[0].ItemArray[2]);
                decimal lCCPayments = SdlBase.SdlDB.SQLGetDecimal(dt.Rows[0].ItemArray[3]);
                decimal lTotalExpenses = lDiscount + lExpenses;
                // Math.Abs makes expenses always reduce the total, whatever their stored sign.
                // Sales 1000 with discount -50 and expenses -30 gives a total of -80, and 1000 -
                // 80 = 920 commissionable; expenses stored as +80 give the same 920.
                decimal lCommissionable = lSales - Math.Abs(lTotalExpenses);
                // The rate is the POS percentage: 920 at 10% gives a commission of 92.
                decimal lCommission = lCommissionable * Convert.ToDecimal(pUser.CommPercOnPosSales) / 100;
                decimal lCCFees = 0;
                // Card fees apply only when card payments sum below zero and a deduction
                // percentage is set. Payments of -200 at 2% give -4, and Math.Abs below turns that
                // into a deduction: 92 - 4 = 88 commission due.
                if (lCCPayments < 0 && pUser.CommDeductCCPerc > 0) { lCCFees = lCCPayments * Convert.ToDecimal(pUser.CommDeductCCPerc) / 100; }
                decimal lCommDue = lCommission - Math.Abs(lCCFees);
                outEmpStruct = new EmployeeCommStruct { Sales = lSales, Expenses = lTotalExpenses, Commissionable = lCommissionable, Commission = lCommission, CCFees = lCCFees, CommissionDue = lCommDue };
                return true;
            }
            return false;
        }
        /// <summary>
        /// Saves a positive commission due for each area as a new Expense transaction for the user,
        /// then, in the finally block, stamps the cash-up number onto the user's open transactions.
        /// Because the saves come first, the new commission expenses exist before the UPDATE runs.
        /// The finally block also runs after a logged exception, so the stamping happens even when
        /// the method returns false. The return value reports only the commission step.
        /// </summary>
        private bool saveEmpCommTrans(int pCashUpID, SdlUser pUser) {
            // This check sits outside try, so a missing user returns before the stamping UPDATEs
            // in finally.
            if (pUser == null || pUser.UserID <= 0) { return false; }
            try {
                EmployeeCommStruct lEmpStruct = new EmployeeCommStruct();
                SdhTransaction lTran;
                // The user's display name goes into the Comments of each commission transaction,
                // after the area label.
                string lEmpComm = SdlBase.SdlCache.DisplayName(pUser);
                // Short-circuit evaluation means getEmployeeCommissions is queried only for areas
                // with a positive percentage. A zero or negative amount due creates no
                // transaction.
                if (pUser.CommPercOnPosSales > 0 && getEmployeeCommissions(pCashUpID, pUser, ExpenseTypeConsts.EmployeeCommissionPOS, out lEmpStruct) && lEmpStruct.CommissionDue > 0) {
                    // LoadTransaction supplies a fresh Expense transaction, which gets the amount,
                    // the commission expense type and the user before SaveNewTransaction stores
                    // it.
                    lTran = SdlBase.SdlDB.DBServer.LoadTransaction(TransactionTypes.Expense);
                    lTran.Amount = lEmpStruct.CommissionDue;
                    lTran.ExpenseTypeID = (int)ExpenseTypeConsts.EmployeeCommissionPOS;
                    lTran.Comments = "Employee Commission - POS - " + lEmpComm;
                    lTran.UserID = pUser.UserID;
                    SdlBase.SdlDB.DBServer.SaveNewTransaction(ref lTran, -1, -1, -1, -1, true, pUser.UserID);
                }
                if (pUser.CommPercOnAccomSales > 0 && getEmployeeCommissions(pCashUpID, pUser, ExpenseTypeConsts.EmployeeCommissionRES, out lEmpStruct) && lEmpStruct.CommissionDue > 0) {
                    lTran = SdlBase.SdlDB.DBServer.LoadTransaction(TransactionTypes.Expense);
                    lTran.Amount = lEmpStruct.CommissionDue;
                    lTran.ExpenseTypeID = (int)ExpenseTypeConsts.EmployeeCommissionRES;
                    lTran.Comments = "Employee Commission - Reservations - " + lEmpComm;
                    lTran.UserID = pUser.UserID;
                    SdlBase.SdlDB.DBServer.SaveNewTransaction(ref lTran, -1, -1, -1, -1, true, pUser.UserID);
                }
                if (pUser.CommPercOnConfSales > 0 && getEmployeeCommissions(pCashUpID, pUser, ExpenseTypeConsts.EmployeeCommissionCONF, out lEmpStruct) && lEmpStruct.CommissionDue > 0) {
                    lTran = SdlBase.SdlDB.DBServer.LoadTransaction(TransactionTypes.Expense);
                    lTran.Amount = lEmpStruct.CommissionDue;
                    lTran.ExpenseTypeID = (int)ExpenseTypeConsts.EmployeeCommissionCONF;
                    lTran.Comments = "Employee Commission - Conference - " + lEmpComm;
                    lTran.UserID = pUser.UserID;
                    SdlBase.SdlDB.DBServer.SaveNewTransaction(ref lTran, -1, -1, -1, -1, true, pUser.UserID);
                }
                return true;
            } catch (Exception ex) {
                SdlBase.SdlDB.WriteLog(ex);
                return false;
            } finally {
                // One @CashUpNumber parameter list serves both statements, so the open rows and
                // the reversal rows get the same number.
                List<DBParam> lDBParams = new List<DBParam>();
                DBParam lCashupNoParam = new DBParam();
                lCashupNoParam.Name = "@CashUpNumber";
                lCashupNoParam.DBType = DbType.Int32;
                lCashupNoParam.Value = pCashUpID;
                lDBParams.Add(lCashupNoParam);
                // DateCashedUp is copied from any row that already carries this cash-up number
                // (TOP 1). If no row has it yet, the subquery yields NULL.
                string lCashupStr = "UPDATE SdTransactions SET CashUpNumber=@CashUpNumber, DateCashedUp=(SELECT TOP 1 DateCashedUp FROM SdTransactions WHERE CashUpNumber=@CashUpNumber)" + getNewCashupString("WHERE", "", pUser.UserID);
                SdlBase.SdlDB.DBServer.SetDataSet2(lCashupStr, lDBParams);
                // Reversals are marked separately through Reversed_CashUpNumber, using the
                // TranType.Reversals selection from getNewCashupString.
                lCashupStr = "UPDATE SdTransactions SET Reversed_CashUpNumber=@CashUpNumber" + getNewCashupString("WHERE", "", pUser.UserID, TranType.Reversals);
                SdlBase.SdlDB.DBServer.SetDataSet2(lCashupStr, lDBParams);
            }
        }
        /// <summary>
        /// Toggles every row of the list one at a time until none is left in the wrong state. A "+"
        /// at the start of the first sub-item marks a row that can be expanded and a "-" a row that
        /// can be collapsed. printCashupData returns the whole new item list, and that list
        /// replaces mItems. Because mItems is replaced, the for loop stops at once and the outer
        /// while rescans from the start. Only a pass that finds nothing to toggle ends the loop, so
        /// with n rows to toggle the list is rebuilt n times.
        /// </summary>
        private void expandAll(bool pExpand) {
            bool lLoopItems = true;
            while (lLoopItems) {
                lLoopItems = false;
                for (int i = 0; i < mItems.Length; i++) {
                    if ((pExpand && mItems[i].SubItems[0].Text.StartsWith("+")) || (!pExpand && mItems[i].SubItems[0].Text.StartsWith("-"))) {
                        lLoopItems = true;
                        List<ListViewItem> lNewItems;
                        printCashupData(mItems[i], out lNewItems);
                        mItems = new ListViewItem[lNewItems.Count()];
                        lNewItems.CopyTo(mItems, 0);
                        lNewItems.Clear();
                        break;
                    }
                }
            }
        }
        #region Cashup Data
        /// <summary>
        /// Loads charge lines (product or levy) for the view, split by whether they were posted to
        /// a reservation or account. Scope is one cash-up, the user's open transactions, or, when
        /// consolidated, all cash-ups from getConsCashUpIDs.
        /// </summary>
        private DataModel getChargeDataForCashUpView(int pUserID, int pCashUpID, bool pPosted, bool pIsConsolidated = false) {
            // Sets a category column for cashupDetails to add to its SELECT: the first active
            // product type that matches the product's main type or any of CategoryID2 to
            // CategoryID5. mAddChargesCategorySQL tells cashupDetails to use it, and both fields
            // keep their values after this call.
            mChargesCategoryString = ",(Select Top 1 PT.Name From SdlProductTypes PT INNER JOIN SdlProducts P ON (PT.ProductTypeID = P.ProductTypeID OR " +
                                         " PT.ProductTypeID = P.CategoryID2 OR PT.ProductTypeID = P.CategoryID3 OR PT.ProductTypeID = P.CategoryID4 OR PT.ProductTypeID = P.CategoryID5 ) " +
                      "WHERE SdTransactions.ProductID = P.ProductID AND PT.IsActive = " + SdlBase.SdlDB.SQLBoolean(true) + " ) AS CategoryID";
            mAddChargesCategorySQL = true;
            DataModel cashup = new DataModel();
            try {
                string cashupWhereStr = "";
                string cashupWhereStr2 = "";
                if (!pIsConsolidated) {
                    if (pCashUpID > 0) {
                        cashupWhereStr += " SdTransactions.CashUpNumber= " + pCashUpID;
                    } else {
                        cashupWhereStr += getNewCashupString("", "SdTransactions", pUserID);
                    }
                } else {
                    string lCashupCon = "";
                    List<int> lCashIDs = getConsCashUpIDs(pCashUpID);
                    if (lCashIDs.Count > 0) {
                        for (int i = 0; i < lCashIDs.Count; i++) {
                            // Builds the IN list. IDs 3 and 7 give "3 ,7 ,", and removing the last
                            // character leaves "3 ,7 ".
                            lCashupCon += lCashIDs[i] + " ,";
                        }
                        lCashupCon = lCashupCon.Remove(lCashupCon.Length - 1, 1);
                        cashupWhereStr2 = " SdTransactions.CashUpNumber IN ( " + lCashupCon + " ) ";
                    } else {
                        // When no cash-ups are linked, the filter falls back to open transactions
                        // with user -1 passed to getNewCashupString.
                        cashupWhereStr2 = getNewCashupString("", "SdTransactions", -1);
                    }
                    cashupWhereStr += cashupWhereStr2;
                }
                if (!pPosted) {
                    // Unposted means the transaction is not on a tab that also has a reservation
                    // or account, and its tab (if any) has no external reservation or account.
                    cashup = cashupCharges(cashupWhereStr + "AND (SdTransactions.ProductID IS NOT NULL OR SdTransactions.LevyID IS NOT NULL) AND (SdTransactions.PosTabID IS NULL OR SdTransactions.ReservationID IS NULL) AND (SdTransactions.PosTabID IS NULL OR SdTransactions.AccountID IS NULL) AND((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL)", pPosted);
                } else {
                    // Posted means the transaction is on a tab and either the tab has an external
                    // reservation or account, or the transaction itself has a reservation or
                    // account.
                    cashup = cashupCharges(cashupWhereStr + "AND (SdTransactions.ProductID IS NOT NULL OR SdTransactions.LevyID IS NOT NULL) AND SdTransactions.PosTabID IS NOT NULL AND (((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (SdTransactions.ReservationID IS NOT NULL OR SdTransactions.AccountID IS NOT NULL)))", pPosted);
                }
            } catch (Exception ex) {
                throw ex;
            }
            return cashup;
        }
        /// <summary>
        /// Completes the charge query text and hands it to cashupDetails with a product label
        /// column of the form "Name - Description". The AccProduct text ends in a comma, so
        /// cashupDetails must place more columns after it. Because TransactionID is in the GROUP
        /// BY, each transaction stays in its own group. Rows come out ordered by user, then
        /// product.
        /// </summary>
        private DataModel cashupCharges(string pCashupWhereStr, bool pPosted) {
            string AccProduct = "";
            string WhereStr = "";
            AccProduct = " (SELECT (SdlProducts.Name + ' - ' + SdlProducts.Description) FROM SdlProducts WHERE SdlProducts.ProductID = SdTransactions.ProductID) AS AccProduct , ";
            WhereStr = pCashupWhereStr;
            WhereStr += " GROUP BY SdTransactions.DateCreated, SdTransactions.ReservationID, SdTransactions.DateEffective, SdTransactions.AccountID, "
                        + " SdTransactions.Comments, SdTransactions.UserID, SdTransactions.ProductID, SdTransactions.Cancel_TransactionID,"
                        + " SdTransactions.ForexCurrencyID,SdTransactions.PosTabID,SdTransactions.TransactionID,SdTransactions.ChargedByUserID";
            WhereStr += " ORDER BY SdTransactions.UserID,SdTransactions.ProductID";
            return cashupDetails(AccProduct, WhereStr, "");
        }
        /// <summary>
        /// Loads ordinary expense lines for the view. Here the scope text starts with AND because
        /// cashupExpenses puts the expense-type filter first. The consolidated scope is read from
        /// mConsCashupWhereStr, which this method does not set.
        /// </summary>
        private DataModel getExpenseDataForCashUpView(int pUserID, int pCashUpID, bool pPosted, bool pIsConsolidated = false) {
            DataModel cashup = new DataModel();
            try {
                string cashupWhereStr = "";
                if (!pIsConsolidated) {
                    if (pCashUpID > 0) {
                        cashupWhereStr += " AND SdTransactions.CashUpNumber=" + pCashUpID;
                    } else {
                        cashupWhereStr += getNewCashupString("AND", "SdTransactions", pUserID);
                    }
                } else { cashupWhereStr += mConsCashupWhereStr; }
                if (!pPosted) {
                    // The unposted condition is added here, and the flag passed on is false. In
                    // the posted branch cashupExpenses adds its own posted condition instead.
                    cashup = cashupExpenses(cashupWhereStr + " AND (SdTransactions.PosTabID IS NULL OR (SdTransactions.PosTabID IS NOT NULL AND SdTransactions.ReservationID IS NULL AND ((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND SdTransactions.AccountID IS NULL)))", false);
                } else {
                    cashup = cashupExpenses(cashupWhereStr, pPosted);
                }
            } catch (Exception ex) {
                throw ex;
            }
            return cashup;
        }
        /// <summary>
        /// Lists expense lines except rounding, the three commission types and the four gratuity
        /// types; those are shown by the gratuity and commission queries below. The two branches
        /// differ only in the posted-tab condition. Both add the caller's scope text at the end,
        /// group per transaction, and order by user, then expense type.
        /// </summary>
        private DataModel cashupExpenses(string pCashupWhereStr, bool pPosted) {
            string Expense = "";
            string WhereStr = "";
            Expense = "(SELECT SdlExpenseTypes.Name FROM SdlExpenseTypes WHERE SdlExpenseTypes.ExpenseTypeID = SdTransactions.ExpenseTypeID) As Expense, ";
            if (!pPosted) {
                WhereStr = " SdTransactions.ExpenseTypeID IS NOT NULL AND SdTransactions.ExpenseTypeID NOT IN (" + ((int)ExpenseTypeConsts.Rounding).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionPOS).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionRES).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionCONF).ToString() + "," + ((int)ExpenseTypeConsts.GratuityCheque).ToString() + "," + ((int)ExpenseTypeConsts.GratuityCash).ToString() + "," + ((int)ExpenseTypeConsts.GratuityEFT).ToString() + "," + ((int)ExpenseTypeConsts.GratuityVoucher).ToString() + ")" + pCashupWhereStr;
            } else {
                WhereStr = "SdTransactions.ExpenseTypeID IS NOT NULL AND SdTransactions.ExpenseTypeID NOT IN (" + ((int)ExpenseTypeConsts.Rounding).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionPOS).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionRES).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionCONF).ToString() + "," + ((int)ExpenseTypeConsts.GratuityCheque).ToString() + "," + ((int)ExpenseTypeConsts.GratuityCash).ToString() + "," + ((int)ExpenseTypeConsts.GratuityEFT).ToString() + "," + ((int)ExpenseTypeConsts.GratuityVoucher).ToString() + ") AND SdTransactions.PosTabID IS NOT NULL AND (((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (SdTransactions.ReservationID IS NOT NULL OR SdTransactions.AccountID IS NOT NULL)))" + pCashupWhereStr;
            }
            WhereStr += " GROUP BY SdTransactions.DateCreated, SdTransactions.ReservationID, SdTransactions.DateEffective, SdTransactions.AccountID, SdTransactions.Comments, SdTransactions.UserID, SdTransactions.ExpenseTypeID, SdTransactions.Cancel_TransactionID, SdTransactions.ForexCurrencyID,SdTransactions.PosTabID,SdTransactions.TransactionID,SdTransactions.ChargedByUserID";
            WhereStr += " ORDER BY SdTransactions.UserID,SdTransactions.ExpenseTypeID";
            return cashupDetails(Expense, WhereStr, "");
        }
        /// <summary>
        /// Gratuities follow the same scope and posted or unposted split as expenses. The result
        /// comes from the string overload below, which keeps only the four gratuity expense types.
        /// </summary>
        private DataModel getGratuitiesDataForCashUpView(int pUserID, int pCashUpID, bool pPosted, bool pIsConsolidated = false) {
            DataModel cashup = new DataModel();
            try {
                string cashupWhereStr = "";
                if (!pIsConsolidated) {
                    if (pCashUpID > 0) {
                        cashupWhereStr += " AND SdTransactions.CashUpNumber=" + pCashUpID;
                    } else {
                        cashupWhereStr += getNewCashupString("AND", "SdTransactions", pUserID);
                    }
                } else { cashupWhereStr += mConsCashupWhereStr; }
                if (!pPosted) {
                    cashup = getGratuitiesDataForCashUpView(cashupWhereStr + " AND (SdTransactions.PosTabID IS NULL OR (SdTransactions.PosTabID IS NOT NULL AND SdTransactions.ReservationID IS NULL AND ((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND SdTransactions.AccountID IS NULL)))");
                } else {
                    cashup = getGratuitiesDataForCashUpView(cashupWhereStr + " AND SdTransactions.PosTabID IS NOT NULL AND (((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NOT NULL) OR (SdTransactions.ReservationID IS NOT NULL OR SdTransactions.AccountID IS NOT NULL)))");
                }
            } catch (Exception ex) {
                throw ex;
            }
            return cashup;
        }
        /// <summary>
        /// Builds the gratuity query from the four gratuity expense types, the caller's scope and
        /// the posted or unposted condition. Grouping includes TransactionID, so each transaction
        /// is its own row, and rows are ordered by user, then expense type.
        /// </summary>
        private DataModel getGratuitiesDataForCashUpView(string pCashupWhereStr) {
            string Expense = "";
            string WhereStr = "";
            Expense = "(SELECT SdlExpenseTypes.Name FROM SdlExpenseTypes WHERE SdlExpenseTypes.ExpenseTypeID = SdTransactions.ExpenseTypeID) As Expense, ";
            WhereStr = " SdTransactions.ExpenseTypeID IS NOT NULL AND ((SdTransactions.ExpenseTypeID IN (" + ((int)ExpenseTypeConsts.GratuityCheque).ToString() + "," + ((int)ExpenseTypeConsts.GratuityCash).ToString() + "," + ((int)ExpenseTypeConsts.GratuityEFT).ToString() + "," + ((int)ExpenseTypeConsts.GratuityVoucher).ToString() + ")))" + pCashupWhereStr;
            WhereStr += " GROUP BY SdTransactions.DateCreated, SdTransactions.ReservationID, SdTransactions.DateEffective, SdTransactions.AccountID, SdTransactions.Comments, SdTransactions.UserID, SdTransactions.ExpenseTypeID, SdTransactions.Cancel_TransactionID, SdTransactions.ForexCurrencyID,SdTransactions.PosTabID,SdTransactions.TransactionID,SdTransactions.ChargedByUserID";
            WhereStr += " ORDER BY SdTransactions.UserID,SdTransactions.ExpenseTypeID";
            return cashupDetails(Expense, WhereStr, "");
        }
        /// <summary>
        /// Commission expenses have no posted flag: this method always applies the unposted tab
        /// condition. The result comes from the string overload below, which keeps the POS,
        /// Conference and Reservations commission types.
        /// </summary>
        private DataModel getEmployeeCommissionsDataForCashUpView(int pUserID, int pCashUpID, bool pIsConsolidated = false) {
            DataModel cashup = new DataModel();
            try {
                string cashupWhereStr = "";
                if (!pIsConsolidated) {
                    if (pCashUpID > 0) {
                        cashupWhereStr += " AND SdTransactions.CashUpNumber=" + pCashUpID;
                    } else {
                        cashupWhereStr += getNewCashupString("AND", "SdTransactions", pUserID);
                    }
                } else { cashupWhereStr += mConsCashupWhereStr; }
                cashup = getEmployeeCommissionsDataForCashUpView(cashupWhereStr + " AND (SdTransactions.PosTabID IS NULL OR (SdTransactions.PosTabID IS NOT NULL AND SdTransactions.ReservationID IS NULL AND ((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND (((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = SdTransactions.PosTabID) IS NULL) AND SdTransactions.AccountID IS NULL)))");
            } catch (Exception ex) {
                throw ex;
            }
            return cashup;
        }
        /// <summary>
        /// Selects the expense-type name as the Expense column for the three commission types. It
        /// appends the scope, groups per transaction and orders by user, then expense type,
        /// matching the gratuity query so cashupDetails treats both alike.
        /// </summary>
        private DataModel getEmployeeCommissionsDataForCashUpView(string pCashupWhereStr) {
            string Expense = "";
            string WhereStr = "";
            Expense = "(SELECT SdlExpenseTypes.Name FROM SdlExpenseTypes WHERE SdlExpenseTypes.ExpenseTypeID = SdTransactions.ExpenseTypeID) As Expense, ";
            WhereStr = " SdTransactions.ExpenseTypeID IS NOT NULL AND ((SdTransactions.ExpenseTypeID  IN (" + ((int)ExpenseTypeConsts.EmployeeCommissionPOS).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionCONF).ToString() + "," + ((int)ExpenseTypeConsts.EmployeeCommissionRES).ToString() + ")))" + pCashupWhereStr;
            WhereStr += " GROUP BY SdTransactions.DateCreated, SdTransactions.ReservationID, SdTransactions.DateEffective, SdTransactions.AccountID, SdTransactions.Comments, SdTransactions.UserID, SdTransactions.ExpenseTypeID, SdTransactions.Cancel_TransactionID, SdTransactions.ForexCurrencyID,SdTransactions.PosTabID,SdTransactions.TransactionID,SdTransactions.ChargedByUserID";
            WhereStr += " ORDER BY SdTransactions.UserID,SdTransactions.ExpenseTypeID";
            return cashupDetails(Expense, WhereStr, "");
        }
        /// <summary>
        /// Builds only the scope text (one cash-up, open transactions or consolidated). The posted
        /// flag and payment type go unchanged to cashupPayments, which applies any posted or
        /// payment-type filtering.
        /// </summary>
        private DataModel getPaymentDataForCashUpView(int pUserID, int pCashUpID, bool pPosted, paymentTranType pPaymentType, bool pIsConsolidated = false) {
            DataModel cashup = new DataModel();
            try {
                string cashupWhereStr = "";
                if (!pIsConsolidated) {
                    if (pCashUpID > 0) {
                        cashupWhereStr += " AND SdTransactions.CashUpNumber=" + pCashUpID;
                    } else {
                        cashupWhereStr += getNewCashupString("AND", "SdTransactions", pUserID);
                    }
                } else { cashupWhereStr += mConsCashupWhereStr; }
                cashup = cashupPayments(cashupWhereStr, pPosted, pPaymentType);
            } catch (Exception ex) {
                throw ex;
            }
            return cashup;
        }
        #endregion
    }
}
