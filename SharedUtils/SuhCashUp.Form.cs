/*
 * Shows one cash-up in the transaction list, lists the user's cash-ups beside it, exports the
 * displayed cash-up to an Excel workbook, and can close the pending transactions into a new
 * cash-up. The fields mUserID, mCashUpID and mIsConsolidated pick what is shown. The load, cash-up
 * and double-click handlers change them, then call showCashUp so PrintCashUpDisplay reads the new
 * values. Export writes through mExcel and the shared row cursor mRow, which each writer advances
 * and returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ExcelXml;
using SdlBase;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Vars;

namespace SharedUtils {
    public partial class SuhCashUp : FormTemplate {
        private int mUserID;
        private int mCashUpID;
        private bool mIsConsolidated;
        private ExcelSheet mExcel;
        private ListViewItem[] mItems;
        private DisplayData mDisplayItems = new DisplayData();
        private Font mFont;
        private Font mFontBold;
        /// <summary>
        /// Next worksheet row to write; the header, report and commission writers all move it
        /// forward in turn.
        /// </summary>
        private int mRow;
        private DisplayFinalTotal mReportTotals;
        private string mChargesCategoryString = "";
        private bool mAddChargesCategorySQL;
        private List<string> mChargesCategoriesNames = new List<string>();
        private List<string> mChargesPostedCategoriesNames = new List<string>();
        private string mConsCashupWhereStr = "";
        // saved commissions are not counted again
        private string mExcludeEmployeeCommissionStr = " AND ExpenseTypeID NOT IN (" + (int)ExpenseTypeConsts.EmployeeCommissionPOS + ","
                                                       + (int)ExpenseTypeConsts.EmployeeCommissionRES + "," + (int)ExpenseTypeConsts.EmployeeCommissionCONF + ")";

        public SuhCashUp(int pUserID, int pCashUpID, bool pIsConsolidated = false) {
            InitializeComponent();
            mUserID = pUserID;
            mCashUpID = pCashUpID;
            mIsConsolidated = pIsConsolidated;
            mFont = TransactionListView.Font;
            // The bold font is derived from the list view's own font so both faces match in size
            // and family.
            mFontBold = new Font(mFont, FontStyle.Bold);
        }

        #region Cash Up
        private void showCashUp() {
            // Both name lists are emptied before every redisplay, so a display after a cash-up or
            // a double-click starts from empty lists.
            mChargesCategoriesNames.Clear();
            mChargesPostedCategoriesNames.Clear();
            PrintCashUpDisplay(mUserID, mCashUpID, mIsConsolidated);
            // Cashing up is offered only for a single user's pending view, such as a cash-up ID of
            // -1, and never for a consolidated or already closed cash-up.
            CashUpButton.Enabled = !mIsConsolidated && mCashUpID <= 0 && mUserID > 0;
        }

        private void loadUserCashUps() {
            ListView lCashUps = loadPerUserCashUp(mCashUpID, mUserID);
            // The items are copied out and the temporary list cleared first, because WinForms lets
            // a ListViewItem belong to only one ListView and throws when it is added to a second.
            ListViewItem[] lItems = new ListViewItem[lCashUps.Items.Count];
            lCashUps.Items.CopyTo(lItems, 0);
            lCashUps.Items.Clear();
            UserCashUpsListView.Items.Clear();
            UserCashUpsListView.Items.AddRange(lItems);
        }

        // the pending transactions: not cashed up, the user's when one is given; reversals are cancelled ones not yet reversed in a cash-up
        private string getNewCashupString(string pPrefix, string pTable, int pUserID, TranType pTranType = TranType.All) {
            // An empty table name gives unqualified columns; with "WHERE", no table, user 5 and
            // Active the result is " WHERE CashUpNumber IS NULL AND Cancel_TransactionID IS NULL
            // AND UserID=5 ". A user ID of 0 or less adds no user filter.
            string lTable = string.IsNullOrEmpty(pTable) ? "" : pTable + ".";
            string lWhere = " " + pPrefix + " ";
            if (pTranType == TranType.Reversals) {
                lWhere += lTable + "Cancel_TransactionID IS NOT NULL AND " + lTable + "Reversed_CashUpNumber IS NULL";
            } else {
                lWhere += lTable + "CashUpNumber IS NULL";
                if (pTranType == TranType.Active) {
                    lWhere += " AND " + lTable + "Cancel_TransactionID IS NULL";
                }
            }
            if (pUserID > 0) {
                lWhere += " AND " + lTable + "UserID=" + pUserID;
            }
            return lWhere + " ";
        }

        private List<int> getConsCashUpIDs(int pConsCashUpID) {
            // Member cash-up numbers of a consolidated cash-up, in ascending order.
            DataTable lCashUps = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1("SELECT CashUpNumber FROM SXCashUps WHERE ConsolidatedCashUpNumber=" + pConsCashUpID + " ORDER BY CashUpNumber"));
            return lCashUps.Rows.Cast<DataRow>().Select(R => SdlDB.SQLGetId(R[0])).ToList();
        }

        private DateTime getCashUpDate(int pCashUpID, bool pIsConsolidated) {
            string lCashUps = pIsConsolidated ? "SELECT CashUpNumber FROM SXCashUps WHERE ConsolidatedCashUpNumber=" + pCashUpID : pCashUpID.ToString();
            // MAX always returns one row; it holds NULL when no transaction matches, and that case
            // falls back to the current time.
            object lDate = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1("SELECT MAX(DateCashedUp) FROM SdTransactions WHERE CashUpNumber IN (" + lCashUps + ")")).Rows[0][0];
            return lDate == DBNull.Value ? DateTime.Now : SdlDB.SQLGetDateTime(lDate);
        }
        #endregion

        #region Export
        private void printCashupHeader() {
            for (int i = 0; i < TransactionListView.Columns.Count; i++) {
                // Excel cells are 1-based, so list column 0 goes to cell column 1.
                mExcel.setCellValue(mRow, i + 1, TransactionListView.Columns[i].Text);
            }
            mExcel.setRowFontBold(mRow);
            mRow++;
        }

        // writes the cash-up on screen, and a single user's commission, to a new workbook
        public void ExportCashUp(string pFileName) {
            mExcel = new ExcelSheet();
            detailedReportNewView(mUserID, mCashUpID, mIsConsolidated);
            if (!mIsConsolidated) {
                // The commission rows start at the row the report stopped on, and mRow keeps the
                // row returned after them.
                mRow = printEmployeeCommissions(mRow, mUserID, mCashUpID);
            }
            mExcel.save(pFileName);
        }
        #endregion

        #region Form Events
        private void SuhCashUp_Load(object sender, EventArgs e) {
            showCashUp();
            loadUserCashUps();
        }

        private void ExportButton_Click(object sender, EventArgs e) {
            using (SaveFileDialog lDialog = new SaveFileDialog()) {
                lDialog.Filter = "Excel Workbook (*.xlsx)|*.xlsx";
                // The default name carries the cash-up number, so a pending view gives "Cash Up
                // -1.xlsx".
                lDialog.FileName = "Cash Up " + mCashUpID + ".xlsx";
                if (lDialog.ShowDialog(this) == DialogResult.OK) {
                    ExportCashUp(lDialog.FileName);
                }
            }
        }

        private void CashUpButton_Click(object sender, EventArgs e) {
            object lLastCashUp = SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1("SELECT MAX(CashUpNumber) FROM SdTransactions")).Rows[0][0];
            // The next number is one above the highest in use, for example 41 gives 42; Math.Max
            // keeps it at 1 or more when the query finds no number.
            int lCashUpNumber = Math.Max(SdlDB.SQLGetId(lLastCashUp), 0) + 1;
            List<DBParam> lDBParams = new List<DBParam>();
            lDBParams.Add(new DBParam { Name = "@CashUpNumber", DBType = DbType.Int32, Value = lCashUpNumber });
            lDBParams.Add(new DBParam { Name = "@DateCashedUp", DBType = DbType.DateTime, Value = DateTime.Now });
            // Only uncancelled, uncashed transactions of this user are stamped; cancelled ones
            // keep no cash-up number here.
            SdlDB.DBServer.SetDataSet2("UPDATE SdTransactions SET CashUpNumber=@CashUpNumber, DateCashedUp=@DateCashedUp" + getNewCashupString("WHERE", "", mUserID, TranType.Active), lDBParams);
            // Commissions are saved after the stamping and under the same number, so they belong
            // to the new cash-up.
            saveEmpCommTrans(lCashUpNumber, SdlDB.DBServer.LoadUser(mUserID));
            // Setting the new number before redisplaying shows the closed cash-up and turns the
            // button off.
            mCashUpID = lCashUpNumber;
            showCashUp();
            loadUserCashUps();
        }

        private void UserCashUpsListView_DoubleClick(object sender, EventArgs e) {
            if (UserCashUpsListView.SelectedItems.Count != 1) {
                return;
            }
            // Each list entry's Tag holds the cash-up number as Key and its user ID as Value; any
            // other Tag makes this cast throw.
            KeyValuePair<int, int> lCashUp = (KeyValuePair<int, int>)UserCashUpsListView.SelectedItems[0].Tag;
            mCashUpID = lCashUp.Key;
            mUserID = lCashUp.Value;
            // Entries in this list are single cash-ups, so the view leaves consolidated mode; the
            // list itself is not reloaded.
            mIsConsolidated = false;
            showCashUp();
        }
        #endregion
    }
}
