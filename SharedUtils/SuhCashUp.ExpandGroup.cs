/*
 * Rebuilds the cash-up row list from mItems so that one group is expanded or collapsed. The header
 * row is found by an exact match on the Description in its TagStruct tag, and the leading marker
 * in its first column is flipped. A "+" header becomes "-" and is followed by one detail row for
 * each matching entry in mDisplayItems. Any other header text is turned from "-" to "+" and gets
 * no detail rows. Each detail row's Description is "header - TransactionID", so every rebuild
 * drops the group's old child rows by that prefix, while untagged rows and other groups' rows are
 * copied in their original order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Web;
namespace SharedUtils
{
  public partial class SuhCashUp : SdlBase.FormTemplate
  {
    /// <summary>
    /// pItem is the header row of the group to toggle, and its Tag must hold a TagStruct or the
    /// cast below throws. pItems always comes back as a new list in mItems' order: the toggled
    /// group's old child rows are left out, and any new detail rows follow directly after their
    /// header. mItems is not resized, but the header object it shares with pItems has its text
    /// changed. Charge rows are DarkGreen, expense, gratuity and commission rows Orange, and
    /// payment rows Blue.
    /// </summary>
    private void printCashupData(ListViewItem pItem, out List<ListViewItem> pItems)
    {
      // Scratch variable for each detail row built below. Every row is a new ListViewItem, so
      // reusing the variable never makes two rows share an object.
      ListViewItem lItem;
      // An out parameter must be assigned before the method returns, so the list is created first
      // and filled as mItems is walked.
      pItems = new List<ListViewItem>();
      // Set only when the header row itself is reached; the other cases add the mItems row
      // directly.
      ListViewItem itemToAdd = null;
      // The group key. Every comparison below is against itemToAddData.Description and is exact
      // and case-sensitive, so header text and category names must match character for character.
      TagStruct itemToAddData = (TagStruct)pItem.Tag;
      // Single pass over mItems. Each row falls into one of four cases: untagged and copied, the
      // header itself and toggled, a child of this header and dropped, or any other tagged row and
      // copied.
      foreach (ListViewItem item in mItems)
      {
        // Rows without a Tag skip all matching and are appended unchanged by the final else,
        // keeping their position.
        if (item.Tag != null)
        {
          // Every tagged row in mItems is cast to TagStruct, so a Tag of any other type in that
          // list makes this cast throw.
          TagStruct itemData = (TagStruct)item.Tag;
          // Exact equality finds only the header. A child row such as "Sales - 1042" fails this
          // test and is handled by the prefix test in the else-if further down.
          if (itemData.Description == itemToAddData.Description)
          {
            
              // A leading "+" means the group is collapsed and is now being expanded. Any other
              // first-column text, including an empty one, takes the collapse branch.
              if (item.SubItems[0].Text.StartsWith("+"))
              {
                // itemToAdd refers to the same object that mItems holds, not a copy. The marker
                // written below is therefore visible in mItems as well, which is how the next call
                // sees the group as expanded.
                itemToAdd = item;
                
                // Replace swaps every "+" in the text, so "+ Sales" becomes "- Sales". The next
                // call reads the missing leading "+" as expanded and collapses the group.
                itemToAdd.SubItems[0].Text = itemToAdd.SubItems[0].Text.Replace("+", "-");
                
                // The header is added before any detail rows so that they appear directly beneath
                // it.
                pItems.Add(itemToAdd);
                #region Sales
                // Each block below needs its collection to be non-null and non-empty. A group
                // whose collection is empty expands to its header alone, with no error.
                if (mDisplayItems.Sales.Item != null && mDisplayItems.Sales.Item.Count > 0)
                {
                  // The "Sales" header lists every Sales entry whatever its Category, but only
                  // when the header is tagged as a Charge. A "Sales" header with another Type
                  // expands to no details.
                  if (itemToAddData.Description == "Sales")
                  {                    
                    // Rows are added in the collection's order, so the details appear in the order
                    // mDisplayItems supplies them.
                    for (int i = 0; i < mDisplayItems.Sales.Item.Count; i++)//descryption details
                    {
                      //create a new item

                      if (itemToAddData.Type == CashupTranType.Charge)
                      {
                        // The first column is the capture date behind two spaces, which sets the
                        // detail rows in from the "+"/"-" header text above them.
                        lItem = new ListViewItem("  " + (mDisplayItems.Sales.Item[i].CaptDate != "" ? mDisplayItems.Sales.Item[i].CaptDate : string.Empty));
                        //tag and add data we are displaying
                        TagStruct lTagDisplayItem = new TagStruct();
                        // The child Description is the header's Description, then " - ", then the
                        // TransactionID, for example "Sales - 1042". The prefix test at the end of
                        // the loop drops exactly these rows on the next rebuild, so this format
                        // and that test must stay in step.
                        lTagDisplayItem.Description = itemToAddData.Description + " - " +  mDisplayItems.Sales.Item[i].TransactionID;
                        // Type and AccountID are kept on the row's tag next to its Description, so
                        // code reading a detail row's Tag can tell its kind and account.
                        lTagDisplayItem.Type = CashupTranType.Charge;
                        lTagDisplayItem.AccountID = mDisplayItems.Sales.Item[i].AccountID;
                        lItem.Tag = lTagDisplayItem;
                        // Every detail row uses the shared mFont rather than the list's default
                        // font.
                        lItem.Font = mFont;
                        // After the first column the subitems always follow one order: effective
                        // date, bank date, reservation, table, invoice, product, comments, amount,
                        // forex amount, guest, user and original user. That makes 13 columns per
                        // row, and every block below adds them in this same order.
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].EffDate != "" ? mDisplayItems.Sales.Item[i].EffDate : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].BankDate != "" ? mDisplayItems.Sales.Item[i].BankDate : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].ReservationID != "" ? mDisplayItems.Sales.Item[i].ReservationID : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Table != "" ? mDisplayItems.Sales.Item[i].Table : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Invoice != "" ? mDisplayItems.Sales.Item[i].Invoice : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].ProductName);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].DescriptionComments);
                        // The "0.00" format always writes two decimals, so 12.5 prints as "12.50"
                        // and 3 as "3.00". The decimal separator follows the current culture.
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Amount.ToString("0.00"));
                        // The currency symbol is joined to the amount with no space, so a symbol
                        // "$" and an amount of 7 give "$7.00".
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].ForexCurrSymbol + mDisplayItems.Sales.Item[i].ForexAmount.ToString("0.00"));
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Guest);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].UserName);
                        lItem.SubItems.Add(mDisplayItems.Sales.Item[i].OriginalUser);

                        // DarkGreen marks charge rows. The expense-type blocks below use Orange
                        // and the payment-type blocks use Blue.
                        lItem.ForeColor = Color.DarkGreen;
                        // The row is added right after the header, or after the rows added before
                        // it in this pass.
                        pItems.Add(lItem);//add extra row
                      }

                    }
                  }
                 
                 
                  // Category headers work like the "Sales" header but filter by category. A header
                  // whose Description equals a name in mChargesCategoriesNames lists only the
                  // Sales entries whose Category is that same name. For example, a header "Bar"
                  // shows only entries with Category "Bar".
                  foreach (string lCategoryName in mChargesCategoriesNames)
                  {
                    // The null and count checks repeat the guard of the enclosing block. What
                    // actually selects the group is the Description match against this category
                    // name.
                    if (mDisplayItems.Sales.Item != null && mDisplayItems.Sales.Item.Count > 0 && itemToAddData.Description == lCategoryName)
                    {                      
                      // Both the entry's Category and the header's Charge type must match. A
                      // header that carries a category name but another Type gets no detail rows.
                      for (int i = 0; i < mDisplayItems.Sales.Item.Count; i++)//descryption details
                      {
                        //create a new item
                        if (lCategoryName == mDisplayItems.Sales.Item[i].Category && itemToAddData.Type == CashupTranType.Charge) {
                          lItem = new ListViewItem("  " + (mDisplayItems.Sales.Item[i].CaptDate != "" ? mDisplayItems.Sales.Item[i].CaptDate : string.Empty));
                          //tag and add data we are displaying
                          TagStruct lTagDisplayItem = new TagStruct();
                          // The child Description is built from the header's Description, for
                          // example "Bar - 1042", so the prefix test removes it when the "Bar"
                          // group is rebuilt.
                          lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.Sales.Item[i].TransactionID;
                          // These rows are tagged Charge, the same as the plain Sales details.
                          lTagDisplayItem.Type = CashupTranType.Charge;
                          lTagDisplayItem.AccountID = mDisplayItems.Sales.Item[i].AccountID;
                          lItem.Tag = lTagDisplayItem;
                          lItem.Font = mFont;
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].EffDate != "" ? mDisplayItems.Sales.Item[i].EffDate : string.Empty);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].BankDate != "" ? mDisplayItems.Sales.Item[i].BankDate : string.Empty);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].ReservationID != "" ? mDisplayItems.Sales.Item[i].ReservationID : string.Empty);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Table != "" ? mDisplayItems.Sales.Item[i].Table : string.Empty);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Invoice != "" ? mDisplayItems.Sales.Item[i].Invoice : string.Empty);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].ProductName);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].DescriptionComments);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Amount.ToString("0.00"));
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].ForexCurrSymbol + mDisplayItems.Sales.Item[i].ForexAmount.ToString("0.00"));
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].Guest);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].UserName);
                          lItem.SubItems.Add(mDisplayItems.Sales.Item[i].OriginalUser);

                          // Category details use the same DarkGreen as the other charge rows.
                          lItem.ForeColor = Color.DarkGreen;
                          pItems.Add(lItem);//add extra row
                        }

                      }
                    }

                  }
                }
                #endregion Sales
                #region Expenses
                // Expenses are listed in full under a header named exactly "Expenses". There is no
                // category filter and no check on the header's Type.
                if (mDisplayItems.Expenses.Item != null && mDisplayItems.Expenses.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Expenses")
                  {
                    // One row is added for each Expenses entry, in collection order.
                    for (int i = 0; i < mDisplayItems.Expenses.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.Expenses.Item[i].CaptDate != "" ? mDisplayItems.Expenses.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The same "header - TransactionID" form is used, for example "Expenses -
                      // 88", so the prefix test can find these rows.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.Expenses.Item[i].TransactionID;
                      // Each row is tagged Expense, whatever Type the header has.
                      lTagDisplayItem.Type = CashupTranType.Expense;
                      lTagDisplayItem.AccountID = mDisplayItems.Expenses.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].EffDate != "" ? mDisplayItems.Expenses.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].BankDate != "" ? mDisplayItems.Expenses.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].ReservationID != "" ? mDisplayItems.Expenses.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].Table != "" ? mDisplayItems.Expenses.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].Invoice != "" ? mDisplayItems.Expenses.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].ForexCurrSymbol + mDisplayItems.Expenses.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.Expenses.Item[i].OriginalUser);

                      // Orange marks expense-type rows, a colour shared with gratuities,
                      // commissions and their posted forms.
                      lItem.ForeColor = Color.Orange;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Expenses
                #region Gratuities
                // Gratuities are listed in full under a header named exactly "Gratuities".
                if (mDisplayItems.Gratuities.Item != null && mDisplayItems.Gratuities.Item.Count > 0)
                {
                  // Only this exact Description selects the block. A header with different text
                  // leaves the block unused, even when the collection holds entries.
                  if (itemToAddData.Description == "Gratuities")
                  {
                    for (int i = 0; i < mDisplayItems.Gratuities.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.Gratuities.Item[i].CaptDate != "" ? mDisplayItems.Gratuities.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The Description follows the usual "Gratuities - TransactionID" form that
                      // the prefix test relies on.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.Gratuities.Item[i].TransactionID;
                      // Gratuity rows have no Type of their own and are tagged Expense.
                      lTagDisplayItem.Type = CashupTranType.Expense;
                      lTagDisplayItem.AccountID = mDisplayItems.Gratuities.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].EffDate != "" ? mDisplayItems.Gratuities.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].BankDate != "" ? mDisplayItems.Gratuities.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].ReservationID != "" ? mDisplayItems.Gratuities.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].Table != "" ? mDisplayItems.Gratuities.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].Invoice != "" ? mDisplayItems.Gratuities.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].ForexCurrSymbol + mDisplayItems.Gratuities.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.Gratuities.Item[i].OriginalUser);

                      // Gratuity rows are coloured Orange like the other expense-type rows.
                      lItem.ForeColor = Color.Orange;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Gratuities
                #region EmployeeCommissions
                // Employee commissions are listed in full when the header matches.
                if (mDisplayItems.EmployeeCommissions.Item != null && mDisplayItems.EmployeeCommissions.Item.Count > 0)
                {
                  // This literal must equal the header's Description exactly, spelling included. A
                  // header with any other text expands to itself alone.
                  if (itemToAddData.Description == "Employee Comissions")
                  {
                    for (int i = 0; i < mDisplayItems.EmployeeCommissions.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.EmployeeCommissions.Item[i].CaptDate != "" ? mDisplayItems.EmployeeCommissions.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The Description prefix is the header text as spelled here, so the prefix
                      // test finds these rows under the same spelling.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.EmployeeCommissions.Item[i].TransactionID;
                      // Commission rows are also tagged Expense.
                      lTagDisplayItem.Type = CashupTranType.Expense;
                      lTagDisplayItem.AccountID = mDisplayItems.EmployeeCommissions.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].EffDate != "" ? mDisplayItems.EmployeeCommissions.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].BankDate != "" ? mDisplayItems.EmployeeCommissions.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].ReservationID != "" ? mDisplayItems.EmployeeCommissions.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].Table != "" ? mDisplayItems.EmployeeCommissions.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].Invoice != "" ? mDisplayItems.EmployeeCommissions.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].ForexCurrSymbol + mDisplayItems.EmployeeCommissions.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.EmployeeCommissions.Item[i].OriginalUser);

                      // Commission rows are coloured Orange.
                      lItem.ForeColor = Color.Orange;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion EmployeeCommissions
                #region Posted Sales
                // Posted-sales headers are matched against the names in
                // mChargesPostedCategoriesNames. Unlike the Sales category headers, no header Type
                // is checked here.
                foreach (string lCategoryName in mChargesPostedCategoriesNames)
                {
                  // A header with no matching name in the list gets no posted-sales details, and
                  // an empty PostedSales collection skips the block.
                  if (mDisplayItems.PostedSales.Item != null && mDisplayItems.PostedSales.Item.Count > 0 && itemToAddData.Description == lCategoryName)
                  {
                    // Remove(0, 7) drops the first seven characters to get the bare category, so a
                    // name "Posted Food" becomes "Food". That result is compared with each entry's
                    // Category. A matching name shorter than seven characters makes Remove throw
                    // ArgumentOutOfRangeException.
                    string lChrgCat = lCategoryName.Remove(0, 7);                    
                    // Every PostedSales entry is scanned, and only those whose Category equals the
                    // stripped name become rows.
                    for (int i = 0; i < mDisplayItems.PostedSales.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      if (lChrgCat == mDisplayItems.PostedSales.Item[i].Category)
                      {
                        lItem = new ListViewItem("  " + (mDisplayItems.PostedSales.Item[i].CaptDate != "" ? mDisplayItems.PostedSales.Item[i].CaptDate : string.Empty));
                        //tag and add data we are displaying
                        TagStruct lTagDisplayItem = new TagStruct();
                        // The full header name is used here, not the stripped category, giving for
                        // example "Posted Food - 1042". The prefix test compares against the
                        // header's Description, so this must match the header text.
                        lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.PostedSales.Item[i].TransactionID;
                        // Posted sales are tagged Charge and coloured DarkGreen, the same as
                        // unposted sales.
                        lTagDisplayItem.Type = CashupTranType.Charge;
                        lTagDisplayItem.AccountID = mDisplayItems.PostedSales.Item[i].AccountID;
                        lItem.Tag = lTagDisplayItem;
                        lItem.Font = mFont;
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].EffDate != "" ? mDisplayItems.PostedSales.Item[i].EffDate : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].BankDate != "" ? mDisplayItems.PostedSales.Item[i].BankDate : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].ReservationID != "" ? mDisplayItems.PostedSales.Item[i].ReservationID : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].Table != "" ? mDisplayItems.PostedSales.Item[i].Table : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].Invoice != "" ? mDisplayItems.PostedSales.Item[i].Invoice : string.Empty);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].ProductName);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].DescriptionComments);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].Amount.ToString("0.00"));
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].ForexCurrSymbol + mDisplayItems.PostedSales.Item[i].ForexAmount.ToString("0.00"));
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].Guest);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].UserName);
                        lItem.SubItems.Add(mDisplayItems.PostedSales.Item[i].OriginalUser);

                        lItem.ForeColor = Color.DarkGreen;
                        pItems.Add(lItem);//add extra row
                      }

                    }
                  }
                }
                #endregion Posted Sales
                #region Posted Expenses
                // Posted expenses are listed in full under a header named exactly "Posted
                // Expenses", with no category filter.
                if (mDisplayItems.PostedExpenses.Item != null && mDisplayItems.PostedExpenses.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Posted Expenses")
                  {
                    for (int i = 0; i < mDisplayItems.PostedExpenses.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.PostedExpenses.Item[i].CaptDate != "" ? mDisplayItems.PostedExpenses.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The Description is "Posted Expenses - TransactionID", which the prefix
                      // test removes when the group is rebuilt.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.PostedExpenses.Item[i].TransactionID;
                      lTagDisplayItem.AccountID = mDisplayItems.PostedExpenses.Item[i].AccountID;
                      // Posted expense rows are tagged Expense. Setting AccountID before Type here
                      // has no effect on the result.
                      lTagDisplayItem.Type = CashupTranType.Expense;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].EffDate != "" ? mDisplayItems.PostedExpenses.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].BankDate != "" ? mDisplayItems.PostedExpenses.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].ReservationID != "" ? mDisplayItems.PostedExpenses.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].Table != "" ? mDisplayItems.PostedExpenses.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].Invoice != "" ? mDisplayItems.PostedExpenses.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].ForexCurrSymbol + mDisplayItems.PostedExpenses.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.PostedExpenses.Item[i].OriginalUser);

                      // Posted expense rows are coloured Orange.
                      lItem.ForeColor = Color.Orange;
                      pItems.Add(lItem);//add extra row
                    }
                  }
                }
                #endregion Posted Expenses
                #region Posted Payments
                // Posted payments are listed in full under a header named exactly "Posted
                // Payments".
                if (mDisplayItems.PostedPayments.Item != null && mDisplayItems.PostedPayments.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Posted Payments")
                  {
                    for (int i = 0; i < mDisplayItems.PostedPayments.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.PostedPayments.Item[i].CaptDate != "" ? mDisplayItems.PostedPayments.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The Description follows the usual child form, "Posted Payments -
                      // TransactionID".
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.PostedPayments.Item[i].TransactionID;
                      // Posted payment rows are tagged Payment and coloured Blue.
                      lTagDisplayItem.Type = CashupTranType.Payment;
                      lTagDisplayItem.AccountID = mDisplayItems.PostedPayments.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].EffDate != "" ? mDisplayItems.PostedPayments.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].BankDate != "" ? mDisplayItems.PostedPayments.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].ReservationID != "" ? mDisplayItems.PostedPayments.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].Table != "" ? mDisplayItems.PostedPayments.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].Invoice != "" ? mDisplayItems.PostedPayments.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].ForexCurrSymbol + mDisplayItems.PostedPayments.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.PostedPayments.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Blue;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Posted Payments
                #region Posted Gratuities
                // Posted gratuities are listed in full under a header named exactly "Posted
                // Gratuities".
                if (mDisplayItems.PostedGratuities.Item != null && mDisplayItems.PostedGratuities.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Posted Gratuities")
                  {
                    for (int i = 0; i < mDisplayItems.PostedGratuities.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.PostedGratuities.Item[i].CaptDate != "" ? mDisplayItems.PostedGratuities.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The Description prefix is "Posted Gratuities - ". It does not begin with
                      // "Gratuities - ", so toggling the "Gratuities" group does not drop these
                      // rows.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.PostedGratuities.Item[i].TransactionID;
                      // Posted gratuity rows are tagged Expense and coloured Orange, like unposted
                      // gratuities.
                      lTagDisplayItem.Type = CashupTranType.Expense;
                      lTagDisplayItem.AccountID = mDisplayItems.PostedGratuities.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].EffDate != "" ? mDisplayItems.PostedGratuities.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].BankDate != "" ? mDisplayItems.PostedGratuities.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].ReservationID != "" ? mDisplayItems.PostedGratuities.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].Table != "" ? mDisplayItems.PostedGratuities.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].Invoice != "" ? mDisplayItems.PostedGratuities.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].ForexCurrSymbol + mDisplayItems.PostedGratuities.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.PostedGratuities.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Orange;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Posted Gratuities
                #region Cash
                // Cash entries are listed in full under a header named exactly "Cash".
                if (mDisplayItems.Cash.Item != null && mDisplayItems.Cash.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Cash")
                  {
                    for (int i = 0; i < mDisplayItems.Cash.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.Cash.Item[i].CaptDate != "" ? mDisplayItems.Cash.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // The Description prefix is "Cash - ", so only this group's rows match the
                      // prefix test for a "Cash" header.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.Cash.Item[i].TransactionID;
                      // Cash rows are tagged Payment and coloured Blue.
                      lTagDisplayItem.Type = CashupTranType.Payment;
                      lTagDisplayItem.AccountID = mDisplayItems.Cash.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].EffDate != "" ? mDisplayItems.Cash.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].BankDate != "" ? mDisplayItems.Cash.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].ReservationID != "" ? mDisplayItems.Cash.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].Table != "" ? mDisplayItems.Cash.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].Invoice != "" ? mDisplayItems.Cash.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].ForexCurrSymbol + mDisplayItems.Cash.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.Cash.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Blue;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Cash
                #region Payout
                // Payout entries are listed in full under a header named exactly "Payout".
                if (mDisplayItems.Payout.Item != null && mDisplayItems.Payout.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Payout")
                  {
                    for (int i = 0; i < mDisplayItems.Payout.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.Payout.Item[i].CaptDate != "" ? mDisplayItems.Payout.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // Rows use the "Payout - TransactionID" form.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.Payout.Item[i].TransactionID;
                      // Payout rows are tagged Payment and coloured Blue, the same as other
                      // money-out-of-drawer rows.
                      lTagDisplayItem.Type = CashupTranType.Payment;
                      lTagDisplayItem.AccountID = mDisplayItems.Payout.Item[i].AccountID;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].EffDate != "" ? mDisplayItems.Payout.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].BankDate != "" ? mDisplayItems.Payout.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].ReservationID != "" ? mDisplayItems.Payout.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].Table != "" ? mDisplayItems.Payout.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].Invoice != "" ? mDisplayItems.Payout.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].ForexCurrSymbol + mDisplayItems.Payout.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.Payout.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Blue;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Payout
                #region CreditCard
                // The header text is "Credit Card" with a space, so it is the header's Description
                // that must match, not the collection's name.
                if (mDisplayItems.CreditCard.Item != null && mDisplayItems.CreditCard.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Credit Card")
                  {
                    for (int i = 0; i < mDisplayItems.CreditCard.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.CreditCard.Item[i].CaptDate != "" ? mDisplayItems.CreditCard.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // Rows use the "Credit Card - TransactionID" form.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.CreditCard.Item[i].TransactionID;
                      lTagDisplayItem.AccountID = mDisplayItems.CreditCard.Item[i].AccountID;
                      // Credit card rows are tagged Payment and coloured Blue.
                      lTagDisplayItem.Type = CashupTranType.Payment;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].EffDate != "" ? mDisplayItems.CreditCard.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].BankDate != "" ? mDisplayItems.CreditCard.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].ReservationID != "" ? mDisplayItems.CreditCard.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].Table != "" ? mDisplayItems.CreditCard.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].Invoice != "" ? mDisplayItems.CreditCard.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].ForexCurrSymbol + mDisplayItems.CreditCard.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.CreditCard.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Blue;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion CreditCard
                #region Transfer
                // Transfer entries are listed in full under a header named exactly "Transfer".
                if (mDisplayItems.Transfer.Item != null && mDisplayItems.Transfer.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Transfer")
                  {
                    for (int i = 0; i < mDisplayItems.Transfer.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.Transfer.Item[i].CaptDate != "" ? mDisplayItems.Transfer.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // Rows use the "Transfer - TransactionID" form.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.Transfer.Item[i].TransactionID;
                      lTagDisplayItem.AccountID = mDisplayItems.Transfer.Item[i].AccountID;
                      // Transfer rows are tagged Payment and coloured Blue.
                      lTagDisplayItem.Type = CashupTranType.Payment;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].EffDate != "" ? mDisplayItems.Transfer.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].BankDate != "" ? mDisplayItems.Transfer.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].ReservationID != "" ? mDisplayItems.Transfer.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].Table != "" ? mDisplayItems.Transfer.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].Invoice != "" ? mDisplayItems.Transfer.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].ForexCurrSymbol + mDisplayItems.Transfer.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.Transfer.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Blue;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                }
                #endregion Transfer
                #region OtherTotalPayment
                // Other-payment entries are listed under a header named exactly "Other Total
                // Payment", with spaces.
                if (mDisplayItems.OtherTotalPayment.Item != null && mDisplayItems.OtherTotalPayment.Item.Count > 0)
                {
                  if (itemToAddData.Description == "Other Total Payment")
                  {
                    for (int i = 0; i < mDisplayItems.OtherTotalPayment.Item.Count; i++)//descryption details
                    {
                      //create a new item
                      lItem = new ListViewItem("  " + (mDisplayItems.OtherTotalPayment.Item[i].CaptDate != "" ? mDisplayItems.OtherTotalPayment.Item[i].CaptDate : string.Empty));
                      //tag and add data we are displaying
                      TagStruct lTagDisplayItem = new TagStruct();
                      // Rows use the "Other Total Payment - TransactionID" form.
                      lTagDisplayItem.Description = itemToAddData.Description + " - " + mDisplayItems.OtherTotalPayment.Item[i].TransactionID;
                      lTagDisplayItem.AccountID = mDisplayItems.OtherTotalPayment.Item[i].AccountID;
                      // These rows are tagged Payment and coloured Blue.
                      lTagDisplayItem.Type = CashupTranType.Payment;
                      lItem.Tag = lTagDisplayItem;
                      lItem.Font = mFont;
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].EffDate != "" ? mDisplayItems.OtherTotalPayment.Item[i].EffDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].BankDate != "" ? mDisplayItems.OtherTotalPayment.Item[i].BankDate : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].ReservationID != "" ? mDisplayItems.OtherTotalPayment.Item[i].ReservationID : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].Table != "" ? mDisplayItems.OtherTotalPayment.Item[i].Table : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].Invoice != "" ? mDisplayItems.OtherTotalPayment.Item[i].Invoice : string.Empty);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].ProductName);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].DescriptionComments);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].Amount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].ForexCurrSymbol + mDisplayItems.OtherTotalPayment.Item[i].ForexAmount.ToString("0.00"));
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].Guest);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].UserName);
                      lItem.SubItems.Add(mDisplayItems.OtherTotalPayment.Item[i].OriginalUser);

                      lItem.ForeColor = Color.Blue;
                      pItems.Add(lItem);//add extra row

                    }
                  }
                  #endregion OtherTotalPayment
                }
              }
              else
              {
               
                // This is the collapse branch. The header is kept but no detail rows are added,
                // and its old children are dropped by the prefix test, so only the header remains.
                itemToAdd = item;
                // An empty first column is left as it is. Otherwise Replace swaps every "-", so "-
                // Sales" becomes "+ Sales" and the next call expands the group again.
                if (!string.IsNullOrEmpty(itemToAdd.SubItems[0].Text))
                {
                  itemToAdd.SubItems[0].Text = itemToAdd.SubItems[0].Text.Replace("-", "+");
                }
                // The header keeps its place in the list with its updated marker.
                pItems.Add(itemToAdd);
              }

          }
          else if (!itemData.Description.StartsWith(itemToAddData.Description + " - "))
          {
            // Rows of other groups pass through unchanged, including their expanded children, so
            // those groups keep their current state.
            pItems.Add(item);
          }
        }
        else
        {
          // Untagged rows are copied in place. They are never toggled or dropped.
          pItems.Add(item);
        }
      }

     
    }
  }
}
