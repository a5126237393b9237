/*
 * Drives the cash-up form SuhCashUp against a freshly built SQLite database. Each test opens the
 * form for a user and cash-up ID and reads TransactionListView, where group rows carry a label
 * signed "+" when collapsed or "-" when expanded and a total in column 8, and detail rows are
 * indented by two spaces. Double-clicks and button clicks are simulated on the live controls.
 * Exports are written through ExportCashUp and read back with ClosedXML, and cash-ups are checked
 * through what SdlDB finds in SdTransactions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using SdlBase;
using SdlBase.LordaliaWCF.Enums;
using SharedUtils;
using ShMSOffice;
using Xunit;

namespace Lordalia.Tests {
    public class SuhCashUpTests : IDisposable {
        private SuhCashUp mForm;

        /// <summary>
        /// Runs before each test: the full cache is loaded as POSAdmin with user 2 active. The
        /// static report format is set back to Standard because one test switches it to Premiere.
        /// </summary>
        public SuhCashUpTests() {
            TestDatabase.Create();
            SdlDB.CurrentApp = ShAppTypes.POSAdmin;
            new SdlCache(true);
            SdlCache.ActivateUser(2);
            SulExcelApplication1.mReportFormatType = ReportFormatTypes.Standard;
        }

        /// <summary>
        /// xUnit calls this after each test, but only the form last opened is in mForm, so a test
        /// that opens a second form disposes the first itself.
        /// </summary>
        public void Dispose() {
            if (mForm != null) {
                mForm.Dispose();
            }
        }

        // the form as the host opens it
        private ListView open(int pUserID, int pCashUpID, bool pIsConsolidated = false) {
            // Showing the form raises its Load, so whatever it does on loading has happened before
            // the list is read.
            mForm = new SuhCashUp(pUserID, pCashUpID, pIsConsolidated);
            mForm.Show();
            return list("TransactionListView");
        }

        private ListView list(string pName) {
            // Find searches child controls at any depth and the first match is taken; an unknown
            // name throws on the empty array.
            return (ListView)mForm.Controls.Find(pName, true)[0];
        }

        // each group row with its total
        private static List<string> groups(ListView pList) {
            // Rows with empty text and the indented detail rows are skipped, giving entries like
            // "Sales 1235.00".
            return pList.Items.Cast<ListViewItem>().Where(I => I.Text != "" && !I.Text.StartsWith("  ")).Select(I => I.Text + " " + I.SubItems[8].Text).ToList();
        }

        private static List<string[]> details(ListView pList) {
            // Every sub-item text of each detail row, so checks can address columns by position.
            return pList.Items.Cast<ListViewItem>().Where(I => I.Text.StartsWith("  ")).Select(I => I.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(S => S.Text).ToArray()).ToList();
        }

        private static void doubleClick(ListView pList, string pText) {
            // Matches the whole label, sign included, so "+ Expenses" finds the group only while
            // it is collapsed.
            doubleClick(pList, pList.Items.Cast<ListViewItem>().First(I => I.Text == pText).Index);
        }

        private static void doubleClick(ListView pList, int pIndex) {
            // The selection is cleared so the handler sees only the wanted row. OnDoubleClick is
            // protected, so reflection calls it to raise DoubleClick without mouse input.
            pList.SelectedItems.Clear();
            pList.Items[pIndex].Selected = true;
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pList, new object[] { EventArgs.Empty });
        }

        private static DataTable query(string pSql) {
            // With the SQLite client, integer columns come back as long, hence the 3L values in
            // the checks.
            return SdlDB.GetDataSetTable(SdlDB.DBServer.GetDataSet1(pSql));
        }

        /// <summary>
        /// Collapsed groups of saved cash-up 1 for user 2. The figures add up: Sales 1235 = 5 + 230
        /// + 100 + 900, Revenue 1220 = 1235 - 15, Posted Sales 1040 = 80 + 60 + 900, Cash On Hand
        /// 70 = 100 less the 30 payout, and Total -1100 = -100 - 970 - 15 - 15.
        /// </summary>
        private static readonly string[] mCashUp1 = {
            "Sales 1235.00", "+Levies 5.00", "+Food 230.00", "+Drinks 100.00", "+Rooms 900.00", "+ Expenses -15.00", "Revenue 1220.00",
            "Posted Sales 1040.00", "+Food 80.00", "+Drinks 60.00", "+Rooms 900.00", "+ Posted Expenses 0.00", "+ Cash -100.00", "+ Payout 30.00",
            "Cash On Hand 70.00", "+ Credit Card -970.00", "+ Transfer -15.00", "+ Other Total Payment -15.00", "Total -1100.00",
            "+ Posted Payments -900.00", "+ Gratuities 12.00", "+ Posted Gratuities 0.00", "Balance 22.00", "+ Employee Comissions 0.00" };

        [Fact]
        public void ShowsASavedCashUpByGroup() {
            Assert.Equal(mCashUp1, groups(open(2, 1)));
        }

        [Fact]
        public void ShowsAUsersPendingTransactions() {
            // ID -1 shows user 2's transactions not yet cashed up. Here Balance -10 equals Revenue
            // 230 plus Total -240.
            Assert.Equal(new[] {
                "Sales 260.00", "+Levies 10.00", "+Food 200.00", "+Drinks 50.00", "+ Expenses -30.00", "Revenue 230.00", "Posted Sales 0.00",
                "+ Posted Expenses 0.00", "+ Cash -140.00", "+ Payout 0.00", "Cash On Hand 140.00", "+ Credit Card -100.00", "+ Transfer 0.00",
                "+ Other Total Payment 0.00", "Total -240.00", "+ Posted Payments 0.00", "+ Gratuities 0.00", "+ Posted Gratuities 0.00",
                "Balance -10.00", "+ Employee Comissions 0.00" }, groups(open(2, -1)));
        }

        [Fact]
        public void ConsolidatedCashUpShowsItsCashUpsOrEveryonesPending() {
            // User 0 with the consolidated flag shows consolidated cash-up 100.
            List<string> lGroups = groups(open(0, 100, true));
            Assert.Contains("Sales 1335.00", lGroups);
            Assert.Contains("+ Cash -200.00", lGroups);
            // The form is disposed here because open replaces mForm and Dispose would close only
            // the second form.
            mForm.Dispose();

            // ID 999 is expected to give larger totals than user 2's pending view alone: Sales 280
            // against 260, Cash -160 against -140.
            lGroups = groups(open(0, 999, true));
            Assert.Contains("Sales 280.00", lGroups);
            Assert.Contains("+ Cash -160.00", lGroups);
        }

        [Fact]
        public void GroupsExpandAndCollapseOnDoubleClick() {
            ListView lList = open(2, 1);

            // Expanding flips the sign to "-" and puts the group's detail rows right after it;
            // Expenses has one.
            doubleClick(lList, "+ Expenses");
            List<string> lTexts = lList.Items.Cast<ListViewItem>().Select(I => I.Text).ToList();
            Assert.StartsWith("  ", lTexts[lTexts.IndexOf("- Expenses") + 1]);
            Assert.Single(details(lList));

            // Details come in list order: rows 0 and 1 are food lines (150 + 80 = the Food total
            // of 230), row 2 is the expense, and row 3 is the cash payment with its forex amount.
            doubleClick(lList, "+Food");
            doubleClick(lList, "+ Cash");
            List<string[]> lRows = details(lList);
            Assert.Equal(4, lRows.Count);
            // captured, effective, bank date, reservation, table, invoice, product, comments, amount, forex, guest, user, original user
            Assert.Equal(new[] { "", "Table 1", "7001", "Burger - Beef", "Lunch", "150.00", "0.00", "Casual Sale", "ben", "" }, lRows[0].Skip(3));
            Assert.Equal(new[] { "Lodge 7 (booked online)", "80.00", "Lodge 7 (booked online)" }, new[] { lRows[1][4], lRows[1][8], lRows[1][10] });
            Assert.Equal(new[] { "Discount", "Loyalty", "-15.00" }, lRows[2].Skip(6).Take(3));
            Assert.Equal(new[] { "-100.00", "$-5.50" }, lRows[3].Skip(8).Take(2));

            // Collapsing every group removes all detail rows and restores the original group rows
            // exactly.
            doubleClick(lList, "- Expenses");
            doubleClick(lList, "-Food");
            doubleClick(lList, "- Cash");
            Assert.Empty(details(lList));
            Assert.Equal(mCashUp1, groups(lList));
        }

        [Fact]
        public void PostedDetailsNameTheirReservationOrAccount() {
            ListView lList = open(2, 1);
            doubleClick(lList, "+Drinks");
            doubleClick(lList, "+Rooms");

            // Drinks come first (40 + 60 = 100) and then the room line. A drink on an account tab
            // shows the account name as guest; the room line shows its reservation number, room
            // and titled guest.
            List<string[]> lRows = details(lList);
            Assert.Equal(new[] { "Beer - Draught", "40.00", "Casual Sale", "ben", "cara" }, new[] { lRows[0][6], lRows[0][8], lRows[0][10], lRows[0][11], lRows[0][12] });
            Assert.Equal(new[] { "Acme Tab", "Acme Ltd" }, new[] { lRows[1][4], lRows[1][10] });
            Assert.Equal(new[] { "500", "Room 12", "Mrs Smith" }, new[] { lRows[2][3], lRows[2][4], lRows[2][10] });
        }

        private static List<string> column(IXLWorksheet pSheet, int pColumn, int pFromRow) {
            // One column as strings, from the given row to the last used row; empty cells read as
            // "".
            return pSheet.Rows(pFromRow, pSheet.LastRowUsed().RowNumber()).Select(R => R.Cell(pColumn).GetString()).ToList();
        }

        [Fact]
        public void ExportWritesTheWholeCashUpWithTotalsAndCommission() {
            SulExcelApplication1.mReportFormatType = ReportFormatTypes.Premiere;
            ListView lList = open(2, 1);
            string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            mForm.ExportCashUp(lFile);

            using (XLWorkbook lBook = new XLWorkbook(lFile)) {
                IXLWorksheet lSheet = lBook.Worksheet(1);
                // The title joins the cash-up number, its date in the current culture's short form
                // and the user name, so the check formats the date the same way.
                Assert.Equal("Cash Up 1 - " + new DateTime(2026, 12, 1).ToShortDateString() + " - ben", lSheet.Cell(1, 1).GetString());
                Assert.Equal("User: Ben Botha", lSheet.Cell(2, 1).GetString());
                Assert.Equal("Captured", lSheet.Cell(3, 1).GetString());
                Assert.True(lSheet.Row(3).Style.Font.Bold);

                // Detail rows are exported at outline level 1 and collapsed, so both the group row
                // and its details are hidden.
                IXLRow lFood = lSheet.RowsUsed().First(R => R.Cell(1).GetString() == "-Food");
                IXLRow lLunch = lSheet.RowsUsed().First(R => R.Cell(8).GetString() == "Lunch");
                Assert.Equal(150, lLunch.Cell(9).GetDouble());
                Assert.Equal(XLColor.FromColor(System.Drawing.Color.DarkGreen), lLunch.Style.Font.FontColor);
                Assert.Equal(1, lLunch.OutlineLevel);
                Assert.True(lLunch.IsHidden);
                Assert.True(lFood.IsHidden);
                IXLRow lPayments = lSheet.RowsUsed().First(R => R.Cell(8).GetString() == "Total Payments");
                Assert.Equal(XLColor.FromColor(System.Drawing.Color.Blue), lPayments.Cell(9).Style.Fill.BackgroundColor);

                // Labels from Float Received downward, with blank cells dropped.
                List<string> lLabels = column(lSheet, 8, lSheet.RowsUsed().First(R => R.Cell(8).GetString() == "Float Received").RowNumber());
                Assert.Equal(new[] { "Float Received", "Short/Over:", "Total Sales", "Total Posting", "Total Expenses", "Total Revenue", "Total Cash",
                                     "Total Credit Card", "Other Total Payments", "Total Bank Transfer", "Total Payments", "Total Posted Payments",
                                     "Total Payouts", "Total Gratuities", "Grand Total" }, lLabels.Where(L => L != ""));
                IXLRow lShortOver = lSheet.RowsUsed().First(R => R.Cell(8).GetString() == "Short/Over:");
                Assert.Equal(-10, lShortOver.Cell(9).GetDouble());
                Assert.Equal("#,##0.00", lShortOver.Cell(9).Style.NumberFormat.Format);

                // Commission worked through: 1235 - 8 = 1227 commissionable, 10% of that is 122.7,
                // and less 19 in card fees leaves 103.7.
                List<string> lCommission = column(lSheet, 1, lSheet.RowsUsed().First(R => R.Cell(1).GetString() == "Employee Commission - POS").RowNumber());
                List<string> lAmounts = column(lSheet, 2, lSheet.RowsUsed().First(R => R.Cell(1).GetString() == "Employee Commission - POS").RowNumber());
                Assert.Equal(new[] { "Total Sales (incl.)", "Less Expenses", "Total Commissionable Amount", "Commission at 10%", "Less Credit Card fees", "Total Commission Due" }, lCommission.Skip(1));
                Assert.Equal(new[] { "1235", "-8", "1227", "122.7", "-19", "103.7" }, lAmounts.Skip(1));
            }
            // Exporting leaves the on-screen view unchanged.
            Assert.Equal(mCashUp1, groups(lList));
        }

        [Fact]
        public void ExportOfPendingAndConsolidatedCashUps() {
            open(2, -1);
            string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            mForm.ExportCashUp(lFile);
            using (XLWorkbook lBook = new XLWorkbook(lFile)) {
                IXLWorksheet lSheet = lBook.Worksheet(1);
                Assert.StartsWith("Cash Up -1 - ", lSheet.Cell(1, 1).GetString());
                Assert.Equal(260, lSheet.RowsUsed().First(R => R.Cell(8).GetString() == "Total Sales").Cell(9).GetDouble());
                Assert.True(lSheet.RowsUsed().First(R => R.Cell(1).GetString() == "-Food").IsHidden);
            }
            mForm.Dispose();

            open(0, 100, true);
            // The same file is overwritten. The consolidated export has no commission block.
            mForm.ExportCashUp(lFile);
            using (XLWorkbook lBook = new XLWorkbook(lFile)) {
                IXLWorksheet lSheet = lBook.Worksheet(1);
                Assert.StartsWith("Consolidated Cash Up 100 - " + new DateTime(2026, 12, 1).ToShortDateString(), lSheet.Cell(1, 1).GetString());
                Assert.Equal(1335, lSheet.RowsUsed().First(R => R.Cell(8).GetString() == "Total Sales").Cell(9).GetDouble());
                Assert.DoesNotContain(lSheet.RowsUsed(), R => R.Cell(1).GetString().StartsWith("Employee Commission"));
            }
        }

        [Fact]
        public void CommissionRuleTakesExcludedTaxesAndNoCardFee() {
            // With taxes excluded and no card fee, sales count as 234 rather than 260: 234 - 30 =
            // 204, 10% is 20.4, and nothing is deducted.
            TestDatabase.Execute("UPDATE SdlUsers SET CommCalculateExclTaxes=1, CommDeductCCPerc=0 WHERE UserID=2");
            open(2, -1);
            string lFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            mForm.ExportCashUp(lFile);
            using (XLWorkbook lBook = new XLWorkbook(lFile)) {
                IXLWorksheet lSheet = lBook.Worksheet(1);
                int lRow = lSheet.RowsUsed().First(R => R.Cell(1).GetString() == "Employee Commission - POS").RowNumber();
                Assert.Equal(new[] { "Total Sales (excl.)", "Less Expenses", "Total Commissionable Amount", "Commission at 10%", "Less Credit Card fees", "Total Commission Due" }, column(lSheet, 1, lRow + 1));
                Assert.Equal(new[] { "234", "-30", "204", "20.4", "0", "20.4" }, column(lSheet, 2, lRow + 1));
            }
        }

        [Fact]
        public void CashUpStampsPendingTransactionsAndSavesTheCommission() {
            ListView lList = open(2, -1);
            Button lCashUp = (Button)mForm.Controls.Find("CashUpButton", true)[0];
            lCashUp.PerformClick();

            // After the click, all ten rows from ID 30 share cash-up number 3 and one
            // DateCashedUp, and 37 and 38 also get 3 as Reversed_CashUpNumber.
            DataTable lBen = query("SELECT TransactionID, CashUpNumber, Reversed_CashUpNumber, ExpenseTypeID, Amount, DateCashedUp FROM SdTransactions WHERE UserID=2 AND TransactionID >= 30 ORDER BY TransactionID");
            Assert.Equal(10, lBen.Rows.Count);
            Assert.All(lBen.Rows.Cast<DataRow>(), R => Assert.Equal(3L, R[1]));
            Assert.Single(lBen.Rows.Cast<DataRow>().Select(R => R[5]).Distinct());
            Assert.Equal(new object[] { 3L, 3L }, lBen.Rows.Cast<DataRow>().Where(R => (long)R[0] == 37 || (long)R[0] == 38).Select(R => R[2]));
            // The highest ID is the commission row written by the cash-up, with expense type 10
            // and 21.00, against 20.4 under the changed rule of the previous test.
            DataRow lCommission = lBen.Rows[9];
            Assert.Equal(new object[] { 10L, 21m }, new[] { lCommission[3], lCommission[4] });
            // User 3's two pending transactions stay unstamped.
            Assert.Equal(2, query("SELECT * FROM SdTransactions WHERE CashUpNumber IS NULL AND UserID=3").Rows.Count);

            // The view now shows the saved result, the button is disabled, and the user's list
            // holds cash-up 3 alone.
            Assert.Contains("+ Employee Comissions 21.00", groups(lList));
            Assert.Contains("Sales 260.00", groups(lList));
            Assert.False(lCashUp.Enabled);
            Assert.Equal("3", list("UserCashUpsListView").Items.Cast<ListViewItem>().Single().SubItems[1].Text);
        }

        [Fact]
        public void CashUpOfAUserNoLongerOnFileStampsOnlyTheirTransactions() {
            // Even with user 3 deleted, the cash-up runs and stamps only that user's two
            // transactions; user 2's nine pending rows stay null.
            TestDatabase.Execute("DELETE FROM SdlUsers WHERE UserID=3");
            open(3, -1);
            ((Button)mForm.Controls.Find("CashUpButton", true)[0]).PerformClick();

            Assert.Equal(new object[] { 3L, 3L }, query("SELECT CashUpNumber FROM SdTransactions WHERE UserID=3 AND TransactionID >= 40").Rows.Cast<DataRow>().Select(R => R[0]));
            Assert.Equal(9, query("SELECT * FROM SdTransactions WHERE CashUpNumber IS NULL AND UserID=2").Rows.Count);
        }

        [Fact]
        public void UsersCashUpsAreListedAndShownOnDoubleClick() {
            ListView lList = open(2, -1);
            ListView lCashUps = list("UserCashUpsListView");

            // The pending view lists -1 and cash-up 1. Cash-up 1's row holds the user's name,
            // number, time, the mCashUp1 figures in order, then float 500 and short/over -10, the
            // same -10 as the export.
            Assert.Equal(new[] { "-1", "1" }, lCashUps.Items.Cast<ListViewItem>().Select(I => I.SubItems[1].Text));
            Assert.Equal(new[] { "Ben Botha", "1", "18:00:00", "1235.00", "-15.00", "1220.00", "1040.00", "0.00", "-100.00", "30.00", "70.00", "-970.00",
                                 "-15.00", "-15.00", "-1100.00", "-900.00", "12.00", "0.00", "22.00", "0.00", "500.00", "-10.00" },
                         lCashUps.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(S => S.Text));

            // Double-clicking the saved cash-up switches the view to it.
            doubleClick(lCashUps, 1);
            Assert.Equal(mCashUp1, groups(lList));
        }

        [Fact]
        public void PaymentGroupsFollowThePaymentLikeExpenseTypes() {
            // The constructor cached expense types before this update, hence ResetAll. With no
            // type marked as payment, Transfer drops from -15 to -10 while Credit Card stays -970.
            TestDatabase.Execute("UPDATE SdlExpenseTypes SET IsPayment=0");
            SdlCache.ResetAll();
            List<string> lGroups = groups(open(2, 1));

            Assert.Contains("+ Transfer -10.00", lGroups);
            Assert.Contains("+ Credit Card -970.00", lGroups);
        }
    }
}
