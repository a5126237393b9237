/*
 * Builds the cash-up report rows for a list view, for one cash-up or for a consolidated group of
 * cash-ups. Sales, expenses, payments, gratuities and employee commissions are fetched through the
 * get...DataForCashUpView helpers, and each becomes a bold header row showing its total; sales
 * also get one row per category. Unposted and posted figures are fetched separately. They are
 * merged for the section totals and then shown again as their own posted rows. Derived figures
 * (revenue, cash on hand, total payments, balance, grand total) are worked out from those totals
 * and gathered in a DisplayFinalTotal. The fetched data is kept in mDisplayItems and the totals in
 * mReportTotals, and the finished rows are handed to transactionListView in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SdlBase;
namespace SharedUtils
{
    public partial class SuhCashUp : FormTemplate
    {
        /// <summary>
        /// Rows are appended to reportList strictly in display order, so moving a block of code
        /// moves that block on screen. Every filled row carries 13 sub-items after its text, 14
        /// columns in all. The amount sits in column 8 and, on total rows, a caption in column 7.
        /// When pIsConsolidated is false, mConsCashupWhereStr is not touched here and pUserID and
        /// pCashUpID go straight to the data helpers.
        /// </summary>
        public void PrintCashUpDisplay(int pUserID, int pCashUpID, bool pIsConsolidated = false)
        {
            // In consolidated mode a SQL filter on SdTransactions.CashUpNumber is built first and
            // stored in mConsCashupWhereStr before any data is fetched.
            if (pIsConsolidated)
            {
                string conCashupIds = "";
                // getConsCashUpIDs supplies the cash-up ids grouped under pCashUpID; they are
                // joined into a comma list for an IN clause.
                List<int> cashupIDs = getConsCashUpIDs(pCashUpID);
                // An IN clause with no ids would be empty, so the else branch builds the filter
                // another way when the list has no entries.
                if (cashupIDs.Count>0)
                {
                    for (int i = 0; i < cashupIDs.Count; i++)
                    {
                        // Each id is followed by " ,", so ids 12 and 15 give "12 ,15 ,".
                        conCashupIds = conCashupIds + cashupIDs[i] + " ,";
                    }
                    // Removing the last character drops the trailing comma: "12 ,15 ," becomes "12
                    // ,15 ", and the leftover space is harmless inside IN ( ... ).
                    conCashupIds = conCashupIds.Remove(conCashupIds.Length - 1, 1);
                    // The fragment begins with AND so it can be appended to an existing WHERE
                    // clause; the ids are integers, so it holds only digits, spaces and commas.
                    mConsCashupWhereStr = " AND SdTransactions.CashUpNumber IN ( " + conCashupIds + " ) ";
                }
                else
                {
                    // With no grouped ids, the filter comes from getNewCashupString called with -1
                    // and TranType.Active instead of an id list.
                    mConsCashupWhereStr = getNewCashupString("AND", "SdTransactions", -1, TranType.Active);
                }
            }
            // reportList collects the rows in display order, while displayFinalTotal gathers the
            // section totals that are stored in mReportTotals at the end.
            List<ListViewItem> reportList = new List<ListViewItem>();
            DisplayFinalTotal displayFinalTotal = new DisplayFinalTotal();
            // An empty-text row serves as a spacer between sections throughout the report.
            reportList.Add(new ListViewItem(String.Empty)); 

            // ****************************************
            //          "Sales"
            // ****************************************
            var lvSales = new ListViewItem("Sales");
            // The Tag pairs a description with a CashupTranType, so a selected row can be traced
            // to its section. Total rows further down set only Description.
            TagStruct TSSales = new TagStruct
            {
                Description = "Sales",
                Type = CashupTranType.Charge
            };
            lvSales.Tag = TSSales;
            // Green marks sales headers, orange marks expense-type headers (expenses, gratuities,
            // commissions) and blue marks payment headers. Category and total rows keep the
            // default colors.
            lvSales.Font = mFontBold;
            lvSales.ForeColor = Color.White;
            lvSales.BackColor = Color.Green;
            // Unposted (false) and posted (true) charges come from two calls to the same helper
            // with the same user, cash-up and consolidation arguments.
            DataModel Sales = getChargeDataForCashUpView(pUserID, pCashUpID, false, pIsConsolidated);
            mDisplayItems.Sales = Sales;
            DataModel PostSales = getChargeDataForCashUpView(pUserID, pCashUpID, true, pIsConsolidated);
            mDisplayItems.PostedSales = PostSales;
            // Posted items and their total are folded into mDisplayItems.Sales, so the Sales
            // header shows both: unposted 100.00 plus posted 30.00 shows 130.00, while
            // TotalPostedSales keeps 30.00 alone. This merge has to come before salesDictionary is
            // built, or the category sums would leave out posted items.
            mDisplayItems.Sales.Item.AddRange(PostSales.Item);
            mDisplayItems.Sales.TotalAmount = mDisplayItems.Sales.TotalAmount + PostSales.TotalAmount;
            displayFinalTotal.TotalPostedSales = PostSales.TotalAmount;
            displayFinalTotal.TotalSales = mDisplayItems.Sales.TotalAmount;
            // Seven empty columns come before the amount to place it in column 8; five more after
            // it fill the row out to 14 columns.
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            // The amount is formatted with two decimals, so 130 shows as 130.00.
            lvSales.SubItems.Add(mDisplayItems.Sales.TotalAmount.ToString("0.00"));
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            lvSales.SubItems.Add(string.Empty);
            reportList.Add(lvSales);
            // Sums Amount per Category over the merged items. For example, items Food 10, Food 5
            // and Drinks 4 give Food 15 and Drinks 4.
            var salesDictionary = mDisplayItems.Sales.Item.GroupBy(i => i.Category).ToDictionary(i => i.Key, i => i.Sum(categories => categories.Amount)); 

            // Adds one sub-row per distinct category, in the order each category's first item
            // appears. mChargesCategoriesNames records the categories that already have a row, so
            // later items of the same category add nothing.
            foreach (var i in mDisplayItems.Sales.Item)
            {
                // Named categories other than Levies take this branch; items whose category is
                // Levies, null or empty take the else branch.
                if(!String.IsNullOrEmpty(i.Category)&&i.Category!="Levies")
                {
                    if (!mChargesCategoriesNames.Contains(i.Category))
                    {
                        // Dictionary keys are unique, so at most one pair matches, and Single
                        // returns that category's summed amount.
                        decimal GroupAmount = salesDictionary.Where(g => g.Key == i.Category).Select(g => g.Value).Single();
                        // The "+" prefix sets the category row apart from the section header above
                        // it.
                        lvSales = new ListViewItem("+" + i.Category);
                        TSSales = new TagStruct
                        {
                            Description = i.Category,
                            Type = CashupTranType.Charge
                        };
                        lvSales.Tag = TSSales;
                        lvSales.Font = mFontBold;
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        // The category sum goes in the same amount column as the header total, so
                        // a category's figure lines up under its section total.
                        lvSales.SubItems.Add(GroupAmount.ToString("0.00"));
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        reportList.Add(lvSales);
                        // Recording the name here is what prevents a second row for the same
                        // category. The list is a field, so names added before this call also
                        // count as present.
                        mChargesCategoriesNames.Add(i.Category);
                    }
                }
                else
                {
                    if (!mChargesCategoriesNames.Contains(i.Category))
                    {
                        // In this branch the amount shown is always the Levies group sum and the
                        // label is always +Levies, whatever the item's own category is.
                        decimal GroupAmount = salesDictionary.Where(g => g.Key == "Levies").Select(g => g.Value).Single();
                        lvSales = new ListViewItem("+Levies");
                        TSSales = new TagStruct
                        {
                            Description = i.Category,
                            Type = CashupTranType.Charge
                        };
                        lvSales.Tag = TSSales;
                        lvSales.Font = mFontBold;
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(GroupAmount.ToString("0.00"));
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        reportList.Add(lvSales);
                        // The item's own category is recorded here, not the literal Levies.
                        mChargesCategoriesNames.Add(i.Category);
                    }
                }
            }
            reportList.Add(new ListViewItem(String.Empty));

            // ****************************************
            //          "Sales"
            // ****************************************

            // ****************************************
            //          "Expense"
            // ****************************************

            var lvExpense = new ListViewItem("+ Expenses");
            // Expenses get a single header row with no per-category breakdown.
            TagStruct TSExpense = new TagStruct
            {
                Description = "Expenses",
                Type = CashupTranType.Expense
            };
            lvExpense.Tag = TSExpense;
            lvExpense.Font = mFontBold;
            lvExpense.ForeColor = Color.White;
            lvExpense.BackColor = Color.Orange;
            // As with sales, unposted and posted expenses come from two calls that differ only in
            // the posted flag.
            DataModel Expenses = getExpenseDataForCashUpView(pUserID, pCashUpID, false, pIsConsolidated);
            mDisplayItems.Expenses = Expenses;
            DataModel PostExpenses = getExpenseDataForCashUpView(pUserID, pCashUpID, true, pIsConsolidated);
            mDisplayItems.PostedExpenses = PostExpenses;
            // Posted expenses are merged into mDisplayItems.Expenses, so TotalExpense includes
            // them and TotalPostedExpenses holds the posted part alone.
            mDisplayItems.Expenses.Item.AddRange(PostExpenses.Item);
            mDisplayItems.Expenses.TotalAmount = mDisplayItems.Expenses.TotalAmount + PostExpenses.TotalAmount;
            displayFinalTotal.TotalExpense = mDisplayItems.Expenses.TotalAmount;
            displayFinalTotal.TotalPostedExpenses = PostExpenses.TotalAmount;
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(mDisplayItems.Expenses.TotalAmount.ToString("0.00"));
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            lvExpense.SubItems.Add(string.Empty);
            reportList.Add(lvExpense);
            reportList.Add(new ListViewItem(String.Empty));

            // ****************************************
            //          "Expense"
            // ****************************************

            // ****************************************
            //          "Revenue"
            // ****************************************
            decimal tRevenue = mDisplayItems.Sales.TotalAmount + mDisplayItems.Expenses.TotalAmount;
            // tRevenue adds the merged sales and expense totals, so expenses count with whatever
            // sign the helper returns. For example, sales 130.00 and expenses -20.00 give 110.00.
            displayFinalTotal.TotalRevenue = tRevenue;
            var lvRevenue = new ListViewItem("Revenue");
            // Total rows leave Type unset and have no colors; they show a caption in column 7
            // beside the amount in column 8.
            TagStruct TSRevenue = new TagStruct
            {
                Description = "Revenue"
            };
            lvRevenue.Tag = TSRevenue;
            lvRevenue.Font = mFontBold;
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add("Total Revenue");
            lvRevenue.SubItems.Add(tRevenue.ToString("0.00"));
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            lvRevenue.SubItems.Add(string.Empty);
            reportList.Add(lvRevenue);
            // ********************************************
            //          "Posted Sales"
            // ********************************************
            reportList.Add(new ListViewItem(String.Empty)); 

            // Posted sales are shown again as a row of their own, using PostSales.TotalAmount,
            // which the merge above did not change.
            var lvPostedSales = new ListViewItem("Posted Sales");
            TagStruct TSPostedSales = new TagStruct {Type = CashupTranType.Charge, Description = "Posted Sales"};
            lvPostedSales.Tag = TSPostedSales;
            lvPostedSales.Font = mFontBold;
            lvPostedSales.ForeColor = Color.White;
            lvPostedSales.BackColor = Color.Green;
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add("Posted Sales");
            lvPostedSales.SubItems.Add(PostSales.TotalAmount.ToString("0.00"));
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            lvPostedSales.SubItems.Add(string.Empty);
            reportList.Add(lvPostedSales);


            // Grouped from mDisplayItems.PostedSales only, so these sums cover posted items alone.
            var postedSalesDictionary = mDisplayItems.PostedSales.Item.GroupBy(i => i.Category).ToDictionary(i => i.Key, i => i.Sum(categories => categories.Amount));

            foreach (var i in mDisplayItems.PostedSales.Item)
            {
                if (!String.IsNullOrEmpty(i.Category) && i.Category != "Levies")
                {
                    // Posted category rows are tracked in the separate
                    // mChargesPostedCategoriesNames list under "Posted " plus the category. A
                    // category that already has a Sales row still gets a posted row.
                    if (!mChargesPostedCategoriesNames.Contains("Posted " + i.Category))
                    {
                        decimal GroupAmount = postedSalesDictionary.Where(g => g.Key == i.Category).Select(g => g.Value).Single();
                        // The row text matches the unposted category row; only the Tag
                        // description, with its "Posted " prefix, tells the two apart.
                        lvSales = new ListViewItem("+" + i.Category);
                        TSSales = new TagStruct
                        {
                            Description = "Posted " + i.Category,
                            Type = CashupTranType.Charge
                        };
                        lvSales.Tag = TSSales;
                        lvSales.Font = mFontBold;
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(GroupAmount.ToString("0.00"));
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        reportList.Add(lvSales);
                        // The prefixed name is recorded, matching the key checked above, so each
                        // posted category appears once.
                        mChargesPostedCategoriesNames.Add("Posted " + i.Category);
                    }
                }
                else
                {
                    if (!mChargesPostedCategoriesNames.Contains("Posted " + i.Category))
                    {
                        // Unlike the unposted branch, the lookup here uses the item's own
                        // category, so the amount is that category's posted sum while the label
                        // reads +Levies.
                        decimal GroupAmount = postedSalesDictionary.Where(g => g.Key == i.Category).Select(g => g.Value).Single();
                        lvSales = new ListViewItem("+Levies");
                        TSSales = new TagStruct
                        {
                            Description = "Posted " + i.Category,
                            Type = CashupTranType.Charge
                        };
                        lvSales.Tag = TSSales;
                        lvSales.Font = mFontBold;
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(GroupAmount.ToString("0.00"));
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        lvSales.SubItems.Add(string.Empty);
                        reportList.Add(lvSales);
                        mChargesPostedCategoriesNames.Add("Posted " + i.Category);
                    }
                }
            }
            reportList.Add(new ListViewItem(String.Empty));

            // Posted expenses show only a total row taken from PostExpenses, with no category
            // rows.
            var lvPostedExpense = new ListViewItem("+ Posted Expenses");
            TagStruct TSPostedExpense = new TagStruct
            {
                Description = "Posted Expenses",
                Type = CashupTranType.Expense
            };
            lvPostedExpense.Tag = TSPostedExpense;
            lvPostedExpense.Font = mFontBold;
            lvPostedExpense.ForeColor = Color.White;
            lvPostedExpense.BackColor = Color.Orange;
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add("Posted Expenses");
            lvPostedExpense.SubItems.Add(PostExpenses.TotalAmount.ToString("0.00"));
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            lvPostedExpense.SubItems.Add(string.Empty);
            reportList.Add(lvPostedExpense);

            reportList.Add(new ListViewItem(String.Empty));
            //--------------------------------------
            // Cash
            //--------------------------------------
            var lvCash = new ListViewItem("+ Cash");
            TagStruct TSCash = new TagStruct
            {
                Description = "Cash",
                Type = CashupTranType.Payment
            };
            lvCash.Tag = TSCash;
            lvCash.Font = mFontBold;
            lvCash.ForeColor = Color.White;
            lvCash.BackColor = Color.Blue;
            // Each payment block calls the same helper with posted set to false and a different
            // paymentTranType, so it holds unposted payments of one kind.
            DataModel Cash = getPaymentDataForCashUpView(pUserID, pCashUpID, false, paymentTranType.Cash, pIsConsolidated);
            mDisplayItems.Cash = Cash;
            // Payment totals are stored as fetched; there is no posted merge for them, since
            // posted payments are fetched once further down.
            displayFinalTotal.TotalCash = Cash.TotalAmount;
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(Cash.TotalAmount.ToString("0.00"));
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            lvCash.SubItems.Add(string.Empty);
            reportList.Add(lvCash);
            reportList.Add(new ListViewItem(String.Empty));
            //--------------------------------------
            // Payout
            //--------------------------------------
            var lvPayout = new ListViewItem("+ Payout");
            TagStruct TSPayout = new TagStruct
            {
                Description = "Payout",
                Type = CashupTranType.Payment
            };
            lvPayout.Tag = TSPayout;
            lvPayout.Font = mFontBold;
            lvPayout.ForeColor = Color.White;
            lvPayout.BackColor = Color.Blue;
            // Payouts use the same helper with PayoutPayments. They stay out of tPayment but feed
            // cash on hand and the balance.
            DataModel Payout = getPaymentDataForCashUpView(pUserID, pCashUpID, false, paymentTranType.PayoutPayments, pIsConsolidated);
            mDisplayItems.Payout = Payout;
            displayFinalTotal.TotalPayout = Payout.TotalAmount;
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(Payout.TotalAmount.ToString("0.00"));
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            lvPayout.SubItems.Add(string.Empty);
            reportList.Add(lvPayout);
            reportList.Add(new ListViewItem(String.Empty));
            //---------------------------------------
            // Cash On Hand
            //---------------------------------------
            var lvCashOnHand = new ListViewItem("Cash On Hand");
            // Cash On Hand is a computed row: its Tag has only a description and it reads no data
            // of its own.
            TagStruct TSCashOnHand = new TagStruct
            {
                Description = "Cash On Hand"
            };
            lvCashOnHand.Tag = TSCashOnHand;
            lvCashOnHand.Font = mFontBold;
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add("Total Cash On Hand");
            // Takes the absolute cash total and subtracts payouts: cash -150.00 and payout 20.00
            // give 150.00 - 20.00 = 130.00. The figure is only displayed and is not stored in
            // displayFinalTotal.
            lvCashOnHand.SubItems.Add((Math.Abs(Cash.TotalAmount) - Payout.TotalAmount).ToString("0.00"));
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            lvCashOnHand.SubItems.Add(string.Empty);
            reportList.Add(lvCashOnHand);
            reportList.Add(new ListViewItem(String.Empty));

            //--------------------------------------
            // Credit Card
            //--------------------------------------
            var lvCreditCard = new ListViewItem("+ Credit Card");
            TagStruct TSCreditCard = new TagStruct
            {
                Description = "Credit Card",
                Type = CashupTranType.Payment
            };
            lvCreditCard.Tag = TSCreditCard;
            lvCreditCard.Font = mFontBold;
            lvCreditCard.ForeColor = Color.White;
            lvCreditCard.BackColor = Color.Blue;
            // Credit card, transfer and other payments follow the same pattern as cash, each with
            // its own paymentTranType.
            DataModel CreditCard = getPaymentDataForCashUpView(pUserID, pCashUpID, false, paymentTranType.CreditCard, pIsConsolidated);
            mDisplayItems.CreditCard = CreditCard;
            displayFinalTotal.TotalCreditCard = CreditCard.TotalAmount;
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(CreditCard.TotalAmount.ToString("0.00"));
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            lvCreditCard.SubItems.Add(string.Empty);
            reportList.Add(lvCreditCard);
            reportList.Add(new ListViewItem(String.Empty));

            //--------------------------------------
            // Transfer
            //--------------------------------------
            var lvTransfer = new ListViewItem("+ Transfer");
            TagStruct TSTransfer = new TagStruct
            {
                Description = "Transfer",
                Type = CashupTranType.Payment
            };
            lvTransfer.Tag = TSTransfer;
            lvTransfer.Font = mFontBold;
            lvTransfer.ForeColor = Color.White;
            lvTransfer.BackColor = Color.Blue;
            DataModel Transfer = getPaymentDataForCashUpView(pUserID, pCashUpID, false, paymentTranType.Transfer, pIsConsolidated);
            mDisplayItems.Transfer = Transfer;
            displayFinalTotal.TotalTransfer = Transfer.TotalAmount;
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(Transfer.TotalAmount.ToString("0.00"));
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            lvTransfer.SubItems.Add(string.Empty);
            reportList.Add(lvTransfer);
            reportList.Add(new ListViewItem(String.Empty));
            //--------------------------------------
            // Other Total Payment
            //--------------------------------------
            var lvOthTotalPayment = new ListViewItem("+ Other Total Payment");
            TagStruct TSOthTotalPayment = new TagStruct
            {
                Description = "Other Total Payment",
                Type = CashupTranType.Payment
            };
            lvOthTotalPayment.Tag = TSOthTotalPayment;
            lvOthTotalPayment.Font = mFontBold;
            lvOthTotalPayment.ForeColor = Color.White;
            lvOthTotalPayment.BackColor = Color.Blue;
            DataModel OtherTotalPayment = getPaymentDataForCashUpView(pUserID, pCashUpID, false,paymentTranType.OtherTotalPayments, pIsConsolidated);
            mDisplayItems.OtherTotalPayment = OtherTotalPayment;
            displayFinalTotal.TotalOtherTotalPayment = OtherTotalPayment.TotalAmount;
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(OtherTotalPayment.TotalAmount.ToString("0.00"));
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            lvOthTotalPayment.SubItems.Add(string.Empty);
            reportList.Add(lvOthTotalPayment);
            reportList.Add(new ListViewItem(String.Empty));
            
            // Total payments adds other, cash, credit card and transfer totals. Payouts are left
            // out here and are added to the balance separately.
            decimal tPayment = OtherTotalPayment.TotalAmount + Cash.TotalAmount + CreditCard.TotalAmount + Transfer.TotalAmount;
            // totalPayment, with a lower-case t, is the member read back below for the grand
            // total.
            displayFinalTotal.totalPayment = tPayment;
            var lvPayment = new ListViewItem("Total");
            TagStruct TSPayment = new TagStruct
            {
                Description = "Total Payments"
            };
            lvPayment.Tag = TSPayment;
            lvPayment.Font = mFontBold;
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add("Total Payments");
            lvPayment.SubItems.Add(tPayment.ToString("0.00"));
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            lvPayment.SubItems.Add(string.Empty);
            reportList.Add(lvPayment);
            reportList.Add(new ListViewItem(String.Empty));
            //---------------------------------------
            // Posted Payment
            //---------------------------------------
            var lvPostedPayments = new ListViewItem("+ Posted Payments");
            TagStruct TSPostedPayments = new TagStruct
            {
                Description = "Posted Payments",
                Type = CashupTranType.Payment
            };
            lvPostedPayments.Tag = TSPostedPayments;
            lvPostedPayments.Font = mFontBold;
            lvPostedPayments.ForeColor = Color.White;
            lvPostedPayments.BackColor = Color.Blue;
            // Posted payments of every kind come from one call with posted set to true and
            // AllPayments, giving one total row with no split by kind.
            DataModel PostedPayments = getPaymentDataForCashUpView(pUserID, pCashUpID, true, paymentTranType.AllPayments, pIsConsolidated);
            mDisplayItems.PostedPayments = PostedPayments;
            displayFinalTotal.TotalPostedPayments = PostedPayments.TotalAmount;
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add("Posted Payments");
            lvPostedPayments.SubItems.Add(PostedPayments.TotalAmount.ToString("0.00"));
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            lvPostedPayments.SubItems.Add(string.Empty);
            reportList.Add(lvPostedPayments);
            reportList.Add(new ListViewItem(String.Empty));
            //========================================================
            // Gratuities
            //========================================================
            var lvGratuities = new ListViewItem("+ Gratuities");
            TagStruct TSGratuities = new TagStruct
            {
                Description = "Gratuities",
                Type = CashupTranType.Expense
            };
            lvGratuities.Tag = TSGratuities;
            lvGratuities.Font = mFontBold;
            lvGratuities.ForeColor = Color.White;
            lvGratuities.BackColor = Color.Orange;
            // Gratuities are fetched unposted and posted, like sales and expenses.
            DataModel Gratuities = getGratuitiesDataForCashUpView(pUserID, pCashUpID, false, pIsConsolidated);
            mDisplayItems.Gratuities = Gratuities;
            DataModel PostGratuities = getGratuitiesDataForCashUpView(pUserID, pCashUpID, true, pIsConsolidated);
            mDisplayItems.PostedGratuities = PostGratuities;
            // TotalPostedGratuities is taken from the posted fetch before the merge. The posted
            // items are then appended, so TotalGratuities covers both.
            displayFinalTotal.TotalPostedGratuities = PostGratuities.TotalAmount;
            mDisplayItems.Gratuities.Item.AddRange(PostGratuities.Item);
            mDisplayItems.Gratuities.TotalAmount = mDisplayItems.Gratuities.TotalAmount + PostGratuities.TotalAmount;
            displayFinalTotal.TotalGratuities = mDisplayItems.Gratuities.TotalAmount;
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(mDisplayItems.Gratuities.TotalAmount.ToString("0.00"));
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            lvGratuities.SubItems.Add(string.Empty);
            reportList.Add(lvGratuities);
            reportList.Add(new ListViewItem(String.Empty));
           //========================================================
           // Posted Gratuities
           //========================================================
            var lvPostedGratuities = new ListViewItem("+ Posted Gratuities");
            // This row repeats the posted part that is already counted inside the Gratuities
            // header total.
            TagStruct TSPostedGratuities = new TagStruct
            {
                Description = "Posted Gratuities",
                Type = CashupTranType.Expense
            };
            lvPostedGratuities.Tag = TSPostedGratuities;
            lvPostedGratuities.Font = mFontBold;
            lvPostedGratuities.ForeColor = Color.White;
            lvPostedGratuities.BackColor = Color.Orange;
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add("Posted Gratuities");
            lvPostedGratuities.SubItems.Add(PostGratuities.TotalAmount.ToString("0.00"));
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            lvPostedGratuities.SubItems.Add(string.Empty);
            reportList.Add(lvPostedGratuities);

            reportList.Add(new ListViewItem(String.Empty));
            // Balance adds revenue, total payments, payouts and the merged gratuities, then
            // subtracts the posted sales, expenses, payments and gratuities totals. For example,
            // revenue 110.00, payments -100.00, payout 0, gratuities 5.00 and posted sums 30.00,
            // 0, 0, 0 give 110.00 - 100.00 + 0 + 5.00 - 30.00 = -15.00.
            decimal tBalance = tRevenue + tPayment + Payout.TotalAmount + mDisplayItems.Gratuities.TotalAmount - ( PostSales.TotalAmount + PostExpenses.TotalAmount + PostedPayments.TotalAmount + PostGratuities.TotalAmount);
            displayFinalTotal.TotalBalance = tBalance;
            var lvBalance = new ListViewItem("Balance");
            TagStruct TSBalance = new TagStruct
            {
                Description = "Balance"
            };
            lvBalance.Tag = TSBalance;
            lvBalance.Font = mFontBold;
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add("Total Balance");
            lvBalance.SubItems.Add(tBalance.ToString("0.00"));
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            lvBalance.SubItems.Add(string.Empty);
            reportList.Add(lvBalance);
            reportList.Add(new ListViewItem(String.Empty));

            // ****************************************
            //          "Employee Commissions"
            // ****************************************

            var lvEmpCommissions = new ListViewItem("+ Employee Comissions");
            // Employee commissions get a single total row. The helper takes no posted flag, and
            // the figure feeds the grand total but not the balance.
            TagStruct TSEmpCommissions = new TagStruct
            {
                Description = "Employee Comissions",
                Type = CashupTranType.Expense
            };
            lvEmpCommissions.Tag = TSEmpCommissions;
            lvEmpCommissions.Font = mFontBold;
            lvEmpCommissions.ForeColor = Color.White;
            lvEmpCommissions.BackColor = Color.Orange;
            DataModel EmpCommissions = getEmployeeCommissionsDataForCashUpView(pUserID, pCashUpID, pIsConsolidated);
            mDisplayItems.EmployeeCommissions = EmpCommissions;
            // The commissions total is read back from displayFinalTotal, not from EmpCommissions,
            // when the grand total is formed.
            displayFinalTotal.TotalEmployeeCommissions = EmpCommissions.TotalAmount;
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(EmpCommissions.TotalAmount.ToString("0.00"));
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            lvEmpCommissions.SubItems.Add(string.Empty);
            reportList.Add(lvEmpCommissions);

            // Grand total adds revenue, total payments and commissions, leaving out payouts and
            // gratuities. For example, 110.00 + (-100.00) + 12.00 gives 22.00.
            displayFinalTotal.GrandTotal = tRevenue + displayFinalTotal.totalPayment + displayFinalTotal.TotalEmployeeCommissions;
            // mReportTotals is replaced as a whole on each call, so it holds the figures of the
            // report built last.
            mReportTotals = displayFinalTotal;
            // The rows are handed over as an array in the order they were appended, spacer rows
            // included.
            transactionListView(reportList.ToArray());
        }
    }
}
