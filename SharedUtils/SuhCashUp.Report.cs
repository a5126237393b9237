/*
 * Exports the cash-up transaction list to an Excel sheet and builds a per-user, per-cash-up
 * summary list, with the record types the form uses for cash-up data. detailedReportNewView copies
 * TransactionListView's items into mItems and writes one sheet row per item at the shared mRow
 * counter through mExcel, colouring and grouping rows from their Tag and first-column text. It
 * then calls getLastRowsData, which sets the float and short/over fields of mReportTotals, and
 * appends bold footer rows through setLastRowData; each of these writes advances mRow.
 * loadPerUserCashUp runs one aggregate SQL query and turns each cash-up/user group into a
 * ListViewItem. A double-click on a "+" or "-" row rebuilds the list through printCashupData and
 * reselects the matching row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF.Enums;
using ShMSOffice;


namespace SharedUtils
{
    public partial class SuhCashUp : FormTemplate
    {
        #region Declarations and Structures

        #region Display Transaction Type Filter/Nummeration
        /// <summary>
        /// Filter choices with All fixed at 0, so a default-valued field means no filtering; the
        /// rest follow in declaration order (PostedToAccount = 1 … Accounts = 7).
        /// </summary>
        private enum transFilter
        {
            All = 0,
            PostedToAccount,
            PostedToReservation,
            ChargesNotPosted,
            POS,
            Reservations,
            Conference,
            Accounts,
        }

        /// <summary>
        /// All is 0, so an unset value of this type means both active and reversed transactions.
        /// </summary>
        private enum TranType
        {
            All = 0,
            Active,
            Reversals
        }

        /// <summary>
        /// Payment buckets in declaration order from Cash = 0 to AllPayments = 5.
        /// </summary>
        private enum paymentTranType
        {
            Cash = 0,
            CreditCard,
            Transfer,
            OtherTotalPayments,
            PayoutPayments,
            AllPayments
        }

        /// <summary>
        /// Kind of a detail row, kept in TagStruct.Type; the Excel export maps Charge to dark
        /// green, Expense to orange and Payment to blue font.
        /// </summary>
        private enum CashupTranType
        {
            Charge = 0,
            Expense,
            Payment
        }

        /// <summary>
        /// Levies and Expenses share a line but still number in order: Charges 0, Levies 1,
        /// Expenses 2, Gratuities 3, Payments 4, Reversed 5.
        /// </summary>
        private enum summaryReportTransType
        {
            Charges = 0,
            Levies, Expenses,
            Gratuities,
            Payments,
            Reversed
        }

        /// <summary>
        /// Lower-case counterpart numbered charges 0 through forex 4; distinct from TranType above,
        /// because C# names are case-sensitive.
        /// </summary>
        private enum tranType
        {
            charges = 0,
            levies,
            payments,
            expenses,
            forex,
        }

        #endregion

        #region Manual Cashup Display Data

        /// <summary>
        /// Plain decimal accumulator; every field starts at zero in a new or default instance.
        /// </summary>
        public struct Totals
        {
            public decimal TotalSales;
            public decimal TotalExpenses;
            public decimal TotalCash;
            public decimal TotalCreditCard;
            public decimal TotalBankTransfer;
            public decimal TotalCommissionDue;
            public decimal TotalPayOuts;
            public decimal TotalGratuities;
            public decimal Total;
            public decimal TotalOtherPayments;
            public decimal GrandTotal;
            public decimal TotalRevenue;
        }

        /// <summary>
        /// Per-employee commission figures; all fields default to zero.
        /// </summary>
        private struct EmployeeCommStruct
        {
            public decimal Sales;
            public decimal Expenses;
            public decimal Commissionable;
            public decimal Commission;
            public decimal CCFees;
            public decimal CommissionDue;
        }

        /// <summary>
        /// Reference type holding one DataModel per report section; because DataModel is a struct,
        /// each field is a separate value whose Item list is null until assigned.
        /// </summary>
        public class DisplayData
        {
            public DataModel Sales;
            public DataModel Expenses;
            public DataModel Revenue;
            public DataModel PostedSales;
            public DataModel PostedExpenses;
            public DataModel Cash;
            public DataModel CreditCard;
            public DataModel Payout;
            public DataModel Transfer;
            public DataModel OtherTotalPayment;
            public DataModel PostedPayments;
            public DataModel Gratuities;
            public DataModel PostedGratuities;
            public DataModel EmployeeCommissions;
        }

        /// <summary>
        /// Final figures for a cash-up; the export footer reads fields with these names from
        /// mReportTotals and skips any that are zero.
        /// </summary>
        public struct DisplayFinalTotal
        {
            public decimal TotalSales;
            public decimal TotalExpense;
            public decimal TotalRevenue;
            public decimal TotalPostedSales;
            public decimal TotalPostedExpenses;
            public decimal TotalCash;
            public decimal TotalCreditCard;
            public decimal TotalPayout;
            public decimal TotalTransfer;
            public decimal TotalOtherTotalPayment;
            public decimal totalPayment;
            public decimal TotalPostedPayments;
            public decimal TotalGratuities;
            public decimal TotalPostedGratuities;
            public decimal TotalEmployeeCommissions;
            public decimal TotalBalance;
            public decimal FloatReceived;
            public decimal ShortOver;
            public decimal GrandTotal;
        }

        /// <summary>
        /// Pairs a list of cash-up lines with their total; default(DataModel) has a null Item list
        /// and TotalAmount 0.
        /// </summary>
        public struct DataModel
        {
            public List<SuhCashUp.CashupItem> Item { get; set; }
            public decimal TotalAmount { get; set; }
        }

        /// <summary>
        /// One transaction line; the three dates are kept as strings, so sorting them compares text
        /// rather than dates.
        /// </summary>
        public struct CashupItem
        {
            public string CaptDate { get; set; }
            public string EffDate { get; set; }
            public string BankDate { get; set; }
            public string ReservationID { get; set; }
            public int AccountID { get; set; }
            public string Table { get; set; }
            public string ProductName { get; set; }
            public string DescriptionComments { get; set; }
            public decimal Amount { get; set; }
            public string ForexCurrSymbol { get; set; }
            public decimal ForexAmount { get; set; }
            public string Guest { get; set; }
            public string UserName { get; set; }
            public string OriginalUser { get; set; }
            public string Invoice { get; set; }
            public int TransactionID { get; set; }
            public string Category { get; set; }
        }

        #endregion
        /// <summary>
        /// Stored in ListViewItem.Tag for transaction rows; the export casts any non-null tag to
        /// this struct, so a tag of another type throws InvalidCastException, which is logged and
        /// rethrown.
        /// </summary>
        private struct TagStruct
        {
            public CashupTranType Type;
            public int AccountID;
            public string Description;
        }

        #endregion

        #region Methods

        #region Detailed Report
        /// <summary>
        /// Writes the current transaction list to the open mExcel sheet: header, column headings,
        /// one row per list item with colours and outline groups, then a footer of non-zero totals,
        /// and finally collapses both the sheet outline and the list view. pIsConsolidated only
        /// changes the title text, the date lookup and whether the user row is written.
        /// </summary>
        void detailedReportNewView(int pUserID, int pCashUpID, bool pIsConsolidated = false)
        {
            try
            {
                //backup current listview items:
                mItems = new ListViewItem[TransactionListView.Items.Count];
                // Snapshot of the list; the row loop below reads mItems, not the live control.
                TransactionListView.Items.CopyTo(mItems, 0);

                //expend all listview items:
                expandAll(true);

                //write header:
                mRow = 1;
                // if not consolidated print user with cashup number in prev row
                if(!pIsConsolidated)
                    mRow = mExcel.setHeader("Cash Up " + pCashUpID + " - " + getCashUpDate(pCashUpID, false).ToShortDateString() + " - " + SdlCache.DisplayName(pUserID));
                // if consolidated print cashup with consildidated for users cashup prev row
                else
                    mRow = mExcel.setHeader("Consolidated Cash Up " + pCashUpID + " - " + getCashUpDate(pCashUpID, true).ToShortDateString() + " - " + SdlCache.DisplayName(pUserID));
                // Only the Premiere layout of a single user's cash-up gets an extra "User:" row,
                // which pushes the column headings down one row.
                if (SulExcelApplication1.mReportFormatType == ReportFormatTypes.Premiere && !pIsConsolidated)
                {
                    //print user name:
                    mExcel.setCellValue(mRow, 1, "User: " + SdlCache.GetUserFirstLastName(pUserID));
                    mRow++;
                }

                //write column headings:
                printCashupHeader();

                //write listview items:
                int startRow = -1;
                // Each list item becomes exactly one sheet row at mRow, so sheet rows stay aligned
                // with list order.
                for (int i = 0; i < mItems.Length; i++)
                {
                    object lvTag = mItems[i].Tag;
                    // Non-bold rows are detail lines coloured by their tag's type; bold rows are
                    // section totals whose label and amount cells (columns 8 and 9) get a
                    // background chosen by the tag description.
                    if(mItems[i].Font != mFontBold)
                    {
                            if (lvTag != null)
                            {
                                // Unboxing cast; a detail row whose Tag holds anything other than
                                // TagStruct throws here.
                                TagStruct tag = (TagStruct)lvTag;
                                if (tag.Type == CashupTranType.Charge)
                                    mExcel.setRowFontColor(mRow, Color.DarkGreen);
                                else if (tag.Type == CashupTranType.Expense)
                                    mExcel.setRowFontColor(mRow, Color.Orange);
                                else if (tag.Type == CashupTranType.Payment)
                                    mExcel.setRowFontColor(mRow, Color.Blue);
                            }
                    }
                    else if (lvTag != null)
                    {
                        TagStruct tag = (TagStruct)lvTag;
                        // Exact, case-sensitive text match; a total whose description differs in
                        // any way keeps the default colours.
                        if (tag.Description == "Total Sales" || tag.Description == "Posted Sales")
                        {
                            //Charge Colour
                            mExcel.setCellColor(mRow, 8, Color.Green);
                            mExcel.setCellColor(mRow, 9, Color.Green);
                            mExcel.setCellFontColor(mRow, 8, Color.White);
                            mExcel.setCellFontColor(mRow, 9, Color.White);
                        }
                        else if (tag.Description == "Expenses Total" || tag.Description == "Posted Gratuities" || tag.Description == "Posted Expenses")
                        {
                            //Expense Colour
                            mExcel.setCellColor(mRow, 8, Color.Orange);
                            mExcel.setCellColor(mRow, 9, Color.Orange);
                            mExcel.setCellFontColor(mRow, 8, Color.White);
                            mExcel.setCellFontColor(mRow, 9, Color.White);
                        }
                        else if (tag.Description == "Total Payments" || tag.Description == "Posted Payments")
                        {
                            //Payment Colour
                            mExcel.setCellColor(mRow, 8, Color.Blue);
                            mExcel.setCellColor(mRow, 9, Color.Blue);
                            mExcel.setCellFontColor(mRow, 8, Color.White);
                            mExcel.setCellFontColor(mRow, 9, Color.White);
                        }
                    }

                    // The first matching branch decides the row's role. A blank first column
                    // closes the running group and starts the next one two rows on, skipping the
                    // blank row and the row after it; e.g. a blank row at mRow 10 sets startRow
                    // 12, and a "Total" row at 20 then groups rows 12 to 19 and sets startRow 21.
                    // startRow starts at -1, so nothing is grouped before the first boundary.
                    if (string.IsNullOrEmpty(mItems[i].SubItems[0].Text))
                    {
                        //end of group
                        if (startRow > 0)
                            mExcel.group(startRow, mRow - 1);
                        //start of new group
                        startRow = mRow + 2;
                    }
                    else if (mItems[i].SubItems[0].Text.ToLower().StartsWith("total"))
                    {
                        //end of group
                        if (startRow > 0)
                            mExcel.group(startRow, mRow - 1);
                        //start of new group
                        startRow = mRow + 1;
                        // The "total" check is case-insensitive because of ToLower, and total rows
                        // get bold but no size change.
                        mExcel.setRowFontBold(mRow);
                    }
                    else if (mItems[i].Font == mFontBold)
                    {
                        // Other bold rows get the bold font size too, but do not close a group;
                        // because this branch comes before the "-" test, a bold row starting with
                        // "-" is treated as bold only.
                        mExcel.setRowFontBold(mRow);
                        mExcel.setRowFontSize(mRow, (int)mFontBold.Size);
                    }
                    else if (mItems[i].SubItems[0].Text.StartsWith("-"))
                    {
                        //end of group
                        if (startRow > 0)
                            mExcel.group(startRow, mRow - 1);
                        //start of new group
                        startRow = mRow + 1;
                        // A "-" row marks an expanded section header: the previous group ends
                        // above it and a new group starts on the next row.
                        mExcel.setRowFontBold(mRow);
                    }

                    //fill the cells:
                    for (int j = 0; j < mItems[i].SubItems.Count; j++)
                        mExcel.setCellValue(mRow, j + 1, mItems[i].SubItems[j].Text);

                    // Advanced after every item, including blank ones, so blank list rows stay as
                    // empty sheet rows.
                    mRow++;
                }

                // Leaves one empty row before the footer. The footer only has the float and
                // short/over values from getLastRowsData; the other totals are whatever
                // mReportTotals already holds. Each total is written only when non-zero, and
                // posted sales are written negated, e.g. posted sales of 150.00 show as -150.00
                // under "Total Posting".
                mRow++;
                //fetch data for our footer section in the Export excel
                getLastRowsData(pUserID, pCashUpID);
                
                //Float Received
                if (mReportTotals.FloatReceived != 0)
                    setLastRowData("Float Received", mReportTotals.FloatReceived);
                
                //ShorttOver
                if (mReportTotals.ShortOver != 0)
                    setLastRowData("Short/Over:", mReportTotals.ShortOver);
                
                //TotalSales
                if (mReportTotals.TotalSales != 0)
                    setLastRowData("Total Sales", mReportTotals.TotalSales);
                
                //Total Posting
                if (mReportTotals.TotalPostedSales != 0)
                    setLastRowData("Total Posting", -mReportTotals.TotalPostedSales);
                
                //Total Expenses
                if (mReportTotals.TotalExpense != 0)
                    setLastRowData("Total Expenses", mReportTotals.TotalExpense);
                
                //posted expenses
                if (mReportTotals.TotalPostedExpenses != 0)
                    setLastRowData("Total Posted Expenses", mReportTotals.TotalPostedExpenses);
                
                //Revenue
                if (mReportTotals.TotalRevenue != 0)
                    setLastRowData("Total Revenue", mReportTotals.TotalRevenue);
                
                //Total Cash
                if (mReportTotals.TotalCash != 0)
                    setLastRowData("Total Cash", mReportTotals.TotalCash);
                
                //Totalcredit card
                if (mReportTotals.TotalCreditCard != 0)
                    setLastRowData("Total Credit Card", mReportTotals.TotalCreditCard);
                
                //Total transfer
                if (mReportTotals.TotalOtherTotalPayment != 0)
                    setLastRowData("Other Total Payments", mReportTotals.TotalOtherTotalPayment);
                // Bank transfer follows "Other Total Payments" and comes before the overall
                // payments total.
                if (mReportTotals.TotalTransfer != 0)
                    setLastRowData("Total Bank Transfer", mReportTotals.TotalTransfer);
                // totalPayment is the lower-case field of the same name read from mReportTotals.
                if (mReportTotals.totalPayment != 0)
                    setLastRowData("Total Payments", mReportTotals.totalPayment);
                
                //posted payments
                if (mReportTotals.TotalPostedPayments != 0)
                    setLastRowData("Total Posted Payments", mReportTotals.TotalPostedPayments);

                //Total PayOuts
                if (mReportTotals.TotalPayout != 0)
                    setLastRowData("Total Payouts", mReportTotals.TotalPayout);

                //Total Gratuities
                if (mReportTotals.TotalGratuities != 0)
                    setLastRowData("Total Gratuities", mReportTotals.TotalGratuities);
                
                //posted gratuities
                if (mReportTotals.TotalPostedGratuities != 0)
                    setLastRowData("Total Posted Gratuities", mReportTotals.TotalPostedGratuities);
                
                //Total Employee Comm
                if (mReportTotals.TotalEmployeeCommissions != 0)
                    setLastRowData("Total Commission Due", mReportTotals.TotalEmployeeCommissions);
                
                //final total
                if (mReportTotals.GrandTotal != 0)
                    setLastRowData("Grand Total", mReportTotals.GrandTotal);

                //collapse rows:
                mExcel.collapseRows();

                //collapse all listview items:
                expandAll(false);
            }
            catch (Exception ex)
            {
                // Logs and rethrows; on failure the collapse steps at the end are skipped, so the
                // sheet outline and the list view stay expanded.
                SdlDB.WriteLog(ex);
                throw;
            }
        }
        #endregion

        #region Footer Data
        /// <summary>
        /// Loads float received and short/over for the footer into mReportTotals. With a positive
        /// cash-up number it filters on that number; otherwise the clause comes from
        /// getNewCashupString for the user and alias T. Rows are grouped by cash-up and user and
        /// ordered by cash-up number, and each row overwrites the two fields, so after the loop
        /// they hold the values of the last row returned. If no rows come back, the fields keep
        /// their previous values.
        /// </summary>
        void getLastRowsData(int pUserID, int pCashUpID)
        {
            // Starts empty and is always replaced by one of the two branches below.
            string cashupWhereStr = "";
            if (pCashUpID > 0)
                cashupWhereStr = " T.CashUpNumber=" + pCashUpID;
            else
                cashupWhereStr = getNewCashupString("", "T", pUserID);

            //float received and cashup total per cashup
            string query = "SELECT UserID,CashUpNumber," +
                "(SELECT SUM(CAST(FloatReceived AS DECIMAL(19,4))) FROM SXCashUps (NOLOCK) WHERE CashUpNumber=T.CashUpNumber)," +
                "(SELECT SUM(CAST(Total AS DECIMAL(19,4))) FROM SXCashUps (NOLOCK) WHERE CashUpNumber=T.CashUpNumber)" +
                " FROM SdTransactions T WHERE " + cashupWhereStr + " GROUP BY CashUpNumber, UserID ORDER BY CashUpNumber";

            // Column 2 is the summed FloatReceived and column 3 the summed Total from SXCashUps
            // for that cash-up number, across all its SXCashUps rows.
            DataTable dt = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(query));
            foreach (DataRow dr in dt.Rows)
            {
                decimal floatReceived = SdlDB.SQLGetDecimal(dr[2]);
                decimal cashUpTotal = SdlDB.SQLGetDecimal(dr[3]);

                mReportTotals.FloatReceived = floatReceived;
                // Short/over is float minus cash-up total, e.g. float 500.00 and total 480.00 give
                // 20.00.
                mReportTotals.ShortOver = floatReceived - cashUpTotal;
            }
        }
        #endregion

        #region loadPerUserCashUp
        /// <summary>
        /// Builds a detached ListView with one item per (CashUpNumber, UserID) group. It holds 22
        /// columns: the user's name as item text plus 21 sub-items of time and amounts. The Tag
        /// holds the cash-up number as key and the user ID as value. Each amount comes from a
        /// correlated subquery that sums SdTransactions.Amount for the same cash-up number only, so
        /// the sums cover every user's transactions in that cash-up, not just the grouped user's.
        /// </summary>
        ListView loadPerUserCashUp(int pCashUpID, int pUserID)
        {
            ListView cashUpList = new ListView();
            string cashupWhereStr = "";

            // With both IDs the query is limited to one user's rows of one cash-up; with only a
            // cash-up number it takes all users of it; otherwise it takes every transaction of the
            // user, including those with a NULL cash-up number, which SQL GROUP BY gathers into
            // one group.
            if (pCashUpID > 0 && pUserID > 0)
                cashupWhereStr += "CashUpNumber IS NOT NULL AND T.CashUpNumber=" + pCashUpID + " AND T.UserID=" + pUserID;
            else if (pCashUpID > 0)
                cashupWhereStr += "CashUpNumber IS NOT NULL AND T.CashUpNumber=" + pCashUpID;
            else
                cashupWhereStr += "T.UserID="+ pUserID;

            DataTable dt;
            string query = "";

            // The wait cursor is set here and not restored within this method.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            //Get data from database:
            string columnToSelect = ",(SELECT SUM(CAST(Amount AS DECIMAL(19,4))) FROM SdTransactions TT WHERE TT.CashUpNumber=T.CashUpNumber";

            //Get data from database:
            //Cashup temporary and saved data
            query = "SELECT UserID,CashUpNumber,(SELECT TOP 1 DateCashedUp FROM SdTransactions TT WHERE TT.CashUpNumber=T.CashUpNumber)" + columnToSelect +
            //total cashed up sales
            " AND (TT.ProductID IS NOT NULL OR TT.LevyID IS NOT NULL) AND " +
            //not posted to a reservation
            " (TT.PosTabID IS NULL OR TT.ReservationID IS NULL) AND " +
            //not posted to an account
            "(TT.PosTabID IS NULL OR TT.AccountID IS NULL) AND " +
            //not posted to a temp reserrvation
            "((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NULL) AND " +
            //not posted to a temp account
            "((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NULL)) AS CashedUpSales" +
            columnToSelect + " AND (TT.ProductID IS NOT NULL OR TT.LevyID IS NOT NULL) AND TT.PosTabID IS NOT NULL AND " +
            //not posted to a normal accounts or reservations or temp
            "(((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR " +
            //external and cash invoices
            "(((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR (TT.ReservationID IS NOT NULL OR TT.AccountID IS NOT NULL)))) AS postings" + columnToSelect + 
            //Cashup per expense
            " AND TT.ExpenseTypeID IS NOT NULL AND TT.ExpenseTypeID NOT IN (" + ((int)ExpenseTypeConsts.Rounding).ToString() + "," + Sdm.ExpenseType.ID_COMMISSION_GROSS_PLUS_TAX.ToString() + "," + Sdm.ExpenseType.ID_COMMISSION_GROSS_LESS_TAX.ToString() + "," +
            Sdm.ExpenseType.ID_COMMISSION_NETT_PLUS_TAX.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CASH_RAND.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_AMEX.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_MASTER.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_VISA.ToString() + ")" +
            ") AS Expenses" + //Cashup per cash
            columnToSelect + " AND ((TT.PaymentTypeID=" + Sdm.PaymentType.ID_CASH.ToString() + "))) AS Cash" +     //Cashup per credit card
            columnToSelect + " AND ((TT.PaymentTypeID IN (" + Sdm.PaymentType.ID_CREDIT_CARDS.ToString() + ",17)))) AS CreditCard" + //Cashup per bank transfer
            columnToSelect + " AND ((TT.PaymentTypeID IN (" + Sdm.PaymentType.ID_CHEQUE.ToString() + "," + Sdm.PaymentType.ID_BANK_DEPOSIT.ToString() + "," + Sdm.PaymentType.ID_ELECTRONIC_TRANSFER.ToString() + ")) OR (TT.ExpenseTypeID IN (" + ((int)ExpenseTypeConsts.Rounding).ToString() + ")))) AS Transfer" + 
            //other total payments
            columnToSelect + " AND TT.PaymentTypeID IS NOT NULL AND TT.PaymentTypeID NOT IN (" + Sdm.PaymentType.ID_CASH.ToString() + "," + Sdm.PaymentType.ID_CREDIT_CARDS.ToString() + "," + 
            "17," + Sdm.PaymentType.ID_CHEQUE.ToString() + "," + Sdm.PaymentType.ID_BANK_DEPOSIT.ToString() + "," +
            Sdm.PaymentType.ID_ELECTRONIC_TRANSFER.ToString() + "," + Sdm.PaymentType.ID_PAY_OUT.ToString() + ")) AS OtherPayments" + 
            //payout payments
            columnToSelect + " AND ((TT.PaymentTypeID IN (" + Sdm.PaymentType.ID_PAY_OUT.ToString() + ")))) AS PayoutPayments " +
            columnToSelect + " AND ((TT.ExpenseTypeID IN (" + Sdm.ExpenseType.ID_GRATUITIES_CASH_RAND.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_AMEX.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_MASTER.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_VISA.ToString() + ")))) AS Gratuities " +
            //employee commissions
            columnToSelect + " AND ((TT.ExpenseTypeID  IN (" + Sdm.ExpenseType.ID_COMMISSION_GROSS_PLUS_TAX.ToString() + "," + Sdm.ExpenseType.ID_COMMISSION_NETT_PLUS_TAX.ToString() + "," + Sdm.ExpenseType.ID_COMMISSION_GROSS_LESS_TAX.ToString() + ")))) AS EmployeeComissions " +

            //,FloatReceived from SXCashUps
            ",(SELECT SUM(CAST(FloatReceived AS DECIMAL(19,4))) FROM SXCashUps (NOLOCK) WHERE CashUpNumber=T.CashUpNumber)," +
            //,Total from SXCashUps
            "(SELECT SUM(CAST(Total AS DECIMAL(19,4))) FROM SXCashUps (NOLOCK) WHERE CashUpNumber=T.CashUpNumber)" +
            //,Total Post Expenses
            columnToSelect + " AND TT.ExpenseTypeID IS NOT NULL AND TT.ExpenseTypeID NOT IN (" + ((int)ExpenseTypeConsts.Rounding).ToString() + "," + Sdm.ExpenseType.ID_COMMISSION_GROSS_PLUS_TAX.ToString() + "," + Sdm.ExpenseType.ID_COMMISSION_GROSS_LESS_TAX.ToString() + "," +
            Sdm.ExpenseType.ID_COMMISSION_NETT_PLUS_TAX.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CASH_RAND.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_AMEX.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_MASTER.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_VISA.ToString() + ") AND TT.PosTabID IS NOT NULL AND " +
            //not posted to a normal accounts or reservations or temp
            "(((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR " +
            //external and cash invoices
            "(((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR (TT.ReservationID IS NOT NULL OR TT.AccountID IS NOT NULL)))) AS Expensepostings" +
            //,Total Posted Payments
            columnToSelect + " AND TT.PaymentTypeID Is NOT NULL AND TT.PosTabID IS NOT NULL AND " +
            //not posted to a normal accounts or reservations or temp
            "(((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR " +
            //external and cash invoices
            "(((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR (TT.ReservationID IS NOT NULL OR TT.AccountID IS NOT NULL)))) AS Paymentpostings" +
            //,Gratuties Postings
            columnToSelect + " AND TT.ExpenseTypeID IS NOT NULL AND ((TT.ExpenseTypeID IN (" + Sdm.ExpenseType.ID_GRATUITIES_CASH_RAND.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_AMEX.ToString() + "," +
            Sdm.ExpenseType.ID_GRATUITIES_CREDIT_MASTER.ToString() + "," + Sdm.ExpenseType.ID_GRATUITIES_CREDIT_VISA.ToString() + "))) AND TT.PosTabID IS NOT NULL AND " +
            //not posted to a normal accounts or reservations or temp
            "(((SELECT SdPosTabs.ExternalReservationID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR " +
            //external and cash invoices
            "(((SELECT SdPosTabs.ExternalAccountID FROM SdPosTabs WHERE SdPosTabs.PosTabID = TT.PosTabID) IS NOT NULL) OR (TT.ReservationID IS NOT NULL OR TT.AccountID IS NOT NULL)))) AS GratuitiesPosting " +
            //latter part of query
            " FROM SdTransactions T WHERE " + cashupWhereStr + " GROUP BY CashUpNumber, UserID ORDER BY CashUpNumber";

            // Columns are read by position, so the SELECT order is binding: 0 UserID, 1
            // CashUpNumber, 2 cash-up time, 3 sales, 4 sales postings, 5 expenses, 6 cash, 7
            // credit card, 8 transfer, 9 other payments, 10 payouts, 11 gratuities, 12 employee
            // commissions, 13 float, 14 SXCashUps total, 15 expense postings, 16 payment postings,
            // 17 gratuity postings. Adding or moving a subquery shifts every later index.
            dt = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(query));

            // One ListViewItem per result row, in ascending cash-up number order.
            foreach (DataRow dr in dt.Rows)
            {
                int cashUpNumber = SdlDB.SQLGetId(dr[1]);
                decimal totalsales = SdlDB.SQLGetDecimal(dr[3]);
                decimal totalsalespostings = SdlDB.SQLGetDecimal(dr[4]);
                decimal totalexpenses = SdlDB.SQLGetDecimal(dr[5]);
                decimal totalcash = SdlDB.SQLGetDecimal(dr[6]);
                decimal totalcreditcard = SdlDB.SQLGetDecimal(dr[7]);
                decimal totaltransfer = SdlDB.SQLGetDecimal(dr[8]);
                decimal totalotherpayment = SdlDB.SQLGetDecimal(dr[9]);
                decimal totalpayouts = SdlDB.SQLGetDecimal(dr[10]);
                decimal totalgratuity = SdlDB.SQLGetDecimal(dr[11]);
                decimal totalemployeecomm = SdlDB.SQLGetDecimal(dr[12]);
                decimal totalfloat = SdlDB.SQLGetDecimal(dr[13]);
                decimal total = SdlDB.SQLGetDecimal(dr[14]);
                decimal totalexpensepostings = SdlDB.SQLGetDecimal(dr[15]);
                decimal totalpaymentspostings = SdlDB.SQLGetDecimal(dr[16]);
                decimal totalgratuitiespostings = SdlDB.SQLGetDecimal(dr[17]);

                // Revenue is cashed-up sales plus posted sales, e.g. 1000.00 + 200.00 = 1200.00.
                decimal totalcashuprevenue = totalsales + totalsalespostings; //total sales since they are added under revenue
                // Despite the name, this adds expenses to revenue: with 1200.00 revenue and 50.00
                // expenses it gives 1250.00.
                decimal totalcashupexpenses = totalcashuprevenue + totalexpenses; //total expenses and sales
                // Abs makes the cash sum positive whatever its stored sign before payouts are
                // subtracted, e.g. cash -300.00 and payouts 40.00 give 260.00.
                decimal totalcashupcash = Math.Abs(totalcash) - totalpayouts; //cash less payouts

                ListViewItem cashUpItem = new ListViewItem(SdlCache.GetUserFirstLastName(SdlDB.SQLGetId(dr[0])));
                cashUpItem.SubItems.Add(cashUpNumber.ToString("0"));  //cashuo no.
                cashUpItem.SubItems.Add(SdlDB.SQLGetDateTime(dr[2]).ToString("HH:mm:ss"));   //cashup time
                cashUpItem.SubItems.Add(totalcashuprevenue.ToString("0.00"));    //total revenue
                cashUpItem.SubItems.Add(totalexpenses.ToString("0.00"));   //total expenses
                cashUpItem.SubItems.Add(totalcashupexpenses.ToString("0.00"));   //total expenses plus revenue
                cashUpItem.SubItems.Add(totalsalespostings.ToString("0.00"));    //posted sales
                cashUpItem.SubItems.Add(totalexpensepostings.ToString("0.00"));  //posted expenses
                cashUpItem.SubItems.Add(totalcash.ToString("0.00"));     //total pos cash
                cashUpItem.SubItems.Add(totalpayouts.ToString("0.00"));  //total pos payout
                cashUpItem.SubItems.Add(totalcashupcash.ToString("0.00"));     //total cash for pos
                cashUpItem.SubItems.Add(totalcreditcard.ToString("0.00"));   //total pos creditcard
                cashUpItem.SubItems.Add(totaltransfer.ToString("0.00"));   //total pos transfer
                cashUpItem.SubItems.Add(totalotherpayment.ToString("0.00"));   //other payments
                // Payments total for the list is the sum of other payments, cash, credit card and
                // transfer, with payouts left out.
                cashUpItem.SubItems.Add((totalotherpayment + totalcash + totalcreditcard + totaltransfer).ToString("0.00"));    //total pos amount
                cashUpItem.SubItems.Add(totalpaymentspostings.ToString("0.00"));  //posted payments
                cashUpItem.SubItems.Add(totalgratuity.ToString("0.00"));  //total gratuity
                cashUpItem.SubItems.Add(totalgratuitiespostings.ToString("0.00"));  //posted gratuities
                // Balance: revenue plus expenses, plus the four payment sums, payouts and
                // gratuities, less all four posting sums; e.g. 1250 + 1000 + 40 + 0 - 200 = 2090.
                cashUpItem.SubItems.Add((totalcashupexpenses + (totalotherpayment + totalcash + totalcreditcard + totaltransfer) + totalpayouts + totalgratuity - (totalsalespostings + totalexpensepostings + totalpaymentspostings + totalgratuitiespostings)).ToString("0.00"));
                cashUpItem.SubItems.Add(totalemployeecomm.ToString("0.00"));    //commission due
                cashUpItem.SubItems.Add(totalfloat.ToString("0.00"));     //float recieved
                // Same short/over rule as getLastRowsData: float minus the SXCashUps total.
                cashUpItem.SubItems.Add((totalfloat - total).ToString("0.00"));     //short/over
                // The Tag is read again from the raw columns rather than from cashUpNumber, so
                // both key (cash-up) and value (user) go through SQLGetId.
                cashUpItem.Tag = new KeyValuePair<int, int>(SdlDB.SQLGetId(dr[1]), SdlDB.SQLGetId(dr[0]));

                cashUpList.Items.Add(cashUpItem);
            }
            // The list is returned without being shown; callers read its Items.
            cashUpList.EndUpdate();
            return cashUpList;
        }
        #endregion

        #region load/View CashUp Items
        /// <summary>
        /// Replaces every item of TransactionListView with pItems; BeginUpdate/EndUpdate keep the
        /// control from redrawing between the clear and the add.
        /// </summary>
        private void transactionListView(ListViewItem[] pItems)
        {
            TransactionListView.BeginUpdate();
            TransactionListView.Items.Clear();
            TransactionListView.Items.AddRange(pItems);
            TransactionListView.EndUpdate();
        }
        #endregion

        #region Write Excel Values
        /// <summary>
        /// Appends one bold footer row at mRow and advances it. The label goes in column 8 and the
        /// amount, formatted with two decimals under the sheet's currency format, in column 9,
        /// matching the cells coloured for section totals. Columns 1 to 7 and 10 to 13 are written
        /// empty so the row holds only the label and amount.
        /// </summary>
        void setLastRowData(string pDesc, decimal pAmount)
        {
            mExcel.setRowFontBold(mRow);
            mExcel.setRowFontSize(mRow, (int)mFontBold.Size);
            mExcel.setCellValue(mRow, 1, "");
            mExcel.setCellValue(mRow, 2, "");
            mExcel.setCellValue(mRow, 3, "");
            mExcel.setCellValue(mRow, 4, "");
            mExcel.setCellValue(mRow, 5, "");
            mExcel.setCellValue(mRow, 6, "");
            mExcel.setCellValue(mRow, 7, "");
            mExcel.setCellValue(mRow, 8, pDesc);
            mExcel.setCellFormat(mRow, 9, mExcel.getCurrencyFormat());
            mExcel.setCellValue(mRow, 9, pAmount.ToString("0.00"));
            mExcel.setCellValue(mRow, 10, "");
            mExcel.setCellValue(mRow, 11, "");
            mExcel.setCellValue(mRow, 12, "");
            mExcel.setCellValue(mRow, 13, "");

            mRow++;
        }

        #endregion

        #region Events
        /// <summary>
        /// Toggles a section: only a single selected row with a Tag and a first-column text
        /// starting with "+" or "-" is acted on; every other double-click returns without change.
        /// </summary>
        private void TransactionListView_DoubleClick(object sender, EventArgs e)
        {
            // Multiple or no selection is ignored, so the lookup below always uses index 0.
            if (TransactionListView.SelectedItems == null || TransactionListView.SelectedItems.Count != 1)
                return;
            if (TransactionListView.SelectedItems[0].Tag == null)
                return;
            if (string.IsNullOrEmpty(TransactionListView.SelectedItems[0].SubItems[0].Text))
                return;
            if (TransactionListView.SelectedItems[0].SubItems[0].Text.StartsWith("+")
                || TransactionListView.SelectedItems[0].SubItems[0].Text.StartsWith("-"))
            {
                // Cloned because the list is rebuilt below and the selected item leaves the
                // control.
                ListViewItem selItem = (ListViewItem)TransactionListView.SelectedItems[0].Clone();

                //backup current listview items:
                mItems = new ListViewItem[TransactionListView.Items.Count];
                TransactionListView.Items.CopyTo(mItems, 0);

                List<ListViewItem> items;
                // printCashupData builds the replacement item list from the clicked row.
                printCashupData(selItem, out items);

                ListViewItem itemToSelect = null;
                for (int i = 0; i < items.Count; i++)
                {
                    // Tag is compared with == on object, which is reference identity; the text
                    // must equal the clicked text with its sign flipped or left as is, e.g. "+
                    // Sales" matches "- Sales" or "+ Sales".
                    if (items[i].Tag == selItem.Tag)
                        if (items[i].SubItems[0].Text == selItem.SubItems[0].Text.Replace("+", "-") || items[i].SubItems[0].Text == selItem.SubItems[0].Text.Replace("-", "+"))
                        {
                            itemToSelect = items[i];
                            break;
                        }
                }

                // The new items replace the list before selection, since the matching item must be
                // in the control to be scrolled to and selected.
                transactionListView(items.ToArray());

                // When no row matches, the rebuilt list is shown with nothing selected.
                if (itemToSelect != null)
                {
                    itemToSelect.EnsureVisible();
                    itemToSelect.Selected = true;
                    itemToSelect.Focused = true;
                }
            }

        }
        #endregion

        #endregion
    }
}
