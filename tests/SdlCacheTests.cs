/*
 * Checks the static cache SdlCache against a SQLite test database. Before every test, the database
 * is rebuilt, the app is set to CMS and terminal 2 is made active. Each test then builds the cache
 * through one of its constructors and asserts what it read. The cache's lists are static and
 * outlive a test, so several tests change rows after loading to show which lists are read at once,
 * which only after a reset, reload or being set to null, and which lazily. Private venue fields
 * are read through reflection, and binding is checked on a real shown form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;
using Xunit;

namespace Lordalia.Tests {
    public class SdlCacheTests {
        /// <summary>
        /// xUnit makes a new instance per test, so this runs before each one. It rebuilds the
        /// database but does not itself reset the cache's static lists.
        /// </summary>
        public SdlCacheTests() {
            TestDatabase.Create();
            SdlDB.CurrentApp = ShAppTypes.CMS;
            SdlCache.ActiveTerminal = new SdhTerminal { TerminalNo = 2 };
        }

        /// <summary>
        /// Reads a private static field of SdlCache by name. A renamed field makes GetField return
        /// null and the GetValue call throw, so these names must follow the cache.
        /// </summary>
        private static object venueField(string pName) {
            return typeof(SdlCache).GetField(pName, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void FullCacheLoadsListsVenueAndActiveTerminalRules() {
            // Loaded as POSAdmin, the account types come out as the five IDs asserted below, while
            // the venue-only cache in the next test keeps six.
            SdlDB.CurrentApp = ShAppTypes.POSAdmin;
            new SdlCache(true);

            Assert.Equal(3, SdlCache.Users.Count);
            Assert.Equal(new[] { "Rooms", "Restaurant" }, SdlCache.Budgets.Select(B => B.name));
            Assert.Equal(2, SdlCache.LuLookupTitlesActive.Count);
            Assert.Equal(10, SdlCache.ExpenseTypes.Count);
            Assert.Equal("Acme Ltd", SdlCache.Accounts[0].name);
            Assert.Equal(new[] { 5, 6, 2, 7, 12 }, SdlCache.LuAccountTypes.Select(T => T.AccountTypeID));
            // The expected two rate rules are those of terminal 2, the terminal the constructor
            // made active.
            Assert.Equal(2, SdlCache.PosRateRules.Count);
            Assert.Single(SdlCache.ModifierRules);
            Assert.Equal("Lodge Holdings", SdlCache.ActiveVenueAcctgCompanyName);
            Assert.Equal(2, SdlCache.ActiveVenueForceDayEndDays);
            Assert.Equal("NB-77", SdlCache.ActiveVenueNightsBridgeBBID);
            Assert.True(SdlCache.ActiveVenueAllocateSupervisorPaymentsToWaiter);
            Assert.Equal(12.5m, venueField("mActiveVenueDepositPercentage"));
            Assert.Equal(14, ((DateTime)venueField("mActiveVenueTimeArrive")).Hour);
            // The venue fills the PMS2WEB address and header. The header carries user ID 3 and, as
            // password, the Base64 of the UTF-8 text of that same number.
            Assert.Equal("https://crs.lordalia.example/pms2web.asmx", SdlDB.PMS2WEB.Url);
            Assert.Equal(3, SdlDB.PMS2WEB.AuthenticationHeaderValue.UserID);
            Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("3")), SdlDB.PMS2WEB.AuthenticationHeaderValue.Password);
            // the venue allows SMS, but the module licence checks stay refused
            Assert.False((bool)venueField("mActiveVenueAllowSMSWebservice"));
            Assert.False((bool)venueField("mActiveVenueAllowGOAWebservice"));
            Assert.False((bool)venueField("mActiveVenueAllowEGuest"));
        }

        [Fact]
        public void VenueCacheKeepsTheGivenVenueAndEveryAccountType() {
            // The marker set first shows that loading only venue 4 leaves the address untouched
            // while the header's user ID still changes to 4.
            SdlDB.PMS2WEB.Url = "unchanged";
            new SdlCache(false, 4);

            Assert.Equal(4, SdlDB.PMS2WEB.AuthenticationHeaderValue.UserID);
            Assert.Equal("Bush Camp Trading", SdlCache.ActiveVenueAcctgCompanyName);
            Assert.Equal(5, SdlCache.ActiveVenueForceDayEndDays);
            Assert.Equal("unchanged", SdlDB.PMS2WEB.Url);
            Assert.Equal(6, SdlCache.LuAccountTypes.Count);
        }

        [Fact]
        public void ResetVenueStopsWithoutVenuesAndRethrowsAFailure() {
            // With no venue rows, ResetVenue returns without setting the header, which stays null.
            TestDatabase.Execute("DELETE FROM SdlVenues");
            SdlDB.PMS2WEB.AuthenticationHeaderValue = null;
            SdlCache.ResetVenue();
            Assert.Null(SdlDB.PMS2WEB.AuthenticationHeaderValue);

            // With the table gone the read fails, the exception reaches the caller, and the last
            // line of Lordalia.log beside the program ends with "ResetVenue failed".
            TestDatabase.Execute("DROP TABLE SdlVenues");
            Assert.ThrowsAny<Exception>(() => SdlCache.ResetVenue());
            Assert.EndsWith("ResetVenue failed", File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lordalia.log")).Last());
        }

        [Fact]
        public void StartupCacheLoadsTheListsOfItsApp() {
            SdlCache.ResetAll();
            new SdlCache(ShAppTypes.CMS);
            // The rows are deleted only after the CMS start-up load, so counts that stay as they
            // were prove the constructor read those lists. The account table name also keeps its
            // first value.
            TestDatabase.Execute("DELETE FROM SdlUsers; DELETE FROM LuReservationStatuses; DELETE FROM SdlProducts; DELETE FROM SdlPaymentTypes; UPDATE SdlSystem SET AccountTableName='Gone'");
            Assert.Equal(3, SdlCache.Users.Count);
            Assert.Equal(2, SdlCache.ReservationStatuses.Count);
            Assert.Equal(3, SdlCache.Products.Count);
            Assert.Equal("SdlAccounts", SdlCache.AccountTableName);
            Assert.Empty(SdlCache.Payments);

            // The first half deleted rows, so the database is rebuilt. Under CSS the payment types
            // survive the delete (8), so they were read at start-up, while reservation statuses do
            // not.
            TestDatabase.Create();
            SdlCache.ResetAll();
            new SdlCache(ShAppTypes.CSS);
            TestDatabase.Execute("DELETE FROM SdlPaymentTypes; DELETE FROM LuReservationStatuses");
            Assert.Equal(8, SdlCache.Payments.Count);
            Assert.Empty(SdlCache.ReservationStatuses);
        }

        [Fact]
        public void ResetAllAndResetDataTableReadTheListsAgain() {
            new SdlCache(true);
            // The inserts come after the full load, so Budgets still shows the two cached rows.
            TestDatabase.Execute("INSERT INTO LuBudgets VALUES (3, 'Bar', 3); INSERT INTO SdlUsers (UserID, UserName) VALUES (4, 'dan')");
            Assert.Equal(2, SdlCache.Budgets.Count);

            // ResetDataTable rereads Budgets (now 3) but leaves Users at three; only ResetAll
            // picks up the fourth user.
            SdlCache.ResetDataTable();
            Assert.Equal(3, SdlCache.Budgets.Count);
            Assert.Equal(3, SdlCache.Users.Count);

            SdlCache.ResetAll();
            Assert.Equal(4, SdlCache.Users.Count);
        }

        [Fact]
        public void ReloadsAndLazyListsReadTheDatabase() {
            new SdlCache(true);
            TestDatabase.Execute("INSERT INTO SdlAccounts VALUES (42, 'Beta Bank'); INSERT INTO SdlProductTypes VALUES (4, 'Spa', 1, 0); UPDATE SdlVenues SET NightsBridgeBBID='NB-78';" +
                                 "INSERT INTO SdAutomateEntries VALUES (2); INSERT INTO SdlModifierRules VALUES (3, 1); CREATE TABLE Extra (ID INTEGER)");
            // This count comes from the list cached before the table Extra was created, which is
            // why the lazy reload below finds exactly one table more.
            int lTables = SdlCache.DatabaseTables.Count;

            SdlCache.ReloadAccounts();
            SdlCache.ReloadProductTypes();
            SdlCache.ResetVenue();
            Assert.Equal("Beta Bank", SdlCache.Accounts.Last().name);
            Assert.Equal("Spa", SdlCache.ProductTypes.Last().name);
            Assert.Equal("NB-78", SdlCache.ActiveVenueNightsBridgeBBID);

            // Setting a list to null makes its next read load it afresh. The terminal is switched
            // first, so PosRateRules is reread for terminal 1, which has one rule against two for
            // terminal 2.
            SdlCache.AutomateCorrespondence = null;
            SdlCache.DatabaseTables = null;
            SdlCache.ModifierRules = null;
            SdlCache.PosRateRules = null;
            SdlCache.ActiveTerminal = new SdhTerminal { TerminalNo = 1 };
            Assert.Equal(2, SdlCache.AutomateCorrespondence.Count);
            Assert.Equal(lTables + 1, SdlCache.DatabaseTables.Count);
            // The full load found one modifier rule; the insert above makes two.
            Assert.Equal(2, SdlCache.ModifierRules.Count);
            Assert.Single(SdlCache.PosRateRules);
        }

        [Fact]
        public void LookupsFindSetAndConvert() {
            new SdlCache(true);
            List<SdlLookupElement> lBudgets = SdlCache.Budgets;

            // Search gives the name for a known ID, and an empty string for an unknown ID or a
            // null list. GetValue gives the element itself, or null.
            Assert.Equal("Restaurant", SdlCache.Search(2, lBudgets));
            Assert.Equal("", SdlCache.Search(9, lBudgets));
            Assert.Equal("", SdlCache.Search(1, null));
            Assert.Equal("Rooms", SdlCache.GetValue(1, lBudgets).name);
            Assert.Null(SdlCache.GetValue(9, lBudgets));
            SdlLookupElement lBar = new SdlLookupElement { ID = 3, name = "Bar", val = 3 };
            // SetValue puts the given instance at index 0; Assert.Same checks identity, not equal
            // contents.
            SdlCache.SetValue(lBar, 0, lBudgets);
            Assert.Same(lBar, lBudgets[0]);
            // ToList copies an array into a list, and null gives an empty list rather than null.
            Assert.Equal(new List<int> { 4, 5 }, SdlCache.ToList<int>(new[] { 4, 5 }));
            Assert.Empty(SdlCache.ToList<int>(null));
        }

        /// <summary>
        /// DataBind binds the box's selected value to this public property by the name passed to
        /// it.
        /// </summary>
        public class Guest {
            public int TitleID { get; set; }
        }

        [Fact]
        public void DataBindFillsAComboBoxAndBindsItsValue() {
            new SdlCache(true);
            using (Form lForm = new Form()) {
                ComboBox lBox = new ComboBox();
                lForm.Controls.Add(lBox);
                // The box sits on a shown form so it has a binding context; a ComboBox does not
                // take its items from a data source without one.
                lForm.Show();

                SdlCache.DataBind(lBox, SdlCache.Budgets);
                Assert.Equal(2, lBox.Items.Count);
                Assert.Equal("Rooms", lBox.Text);

                // Bound to a Guest whose TitleID is 2, the box selects value 2, whose name in the
                // titles lookup is Mrs.
                SdlCache.DataBind(lBox, SdlCache.LuLookupTitles, new Guest { TitleID = 2 }, "TitleID");
                Assert.Equal(2, lBox.SelectedValue);
                Assert.Equal("Mrs", lBox.Text);
            }
        }

        [Fact]
        public void UsersAreActivatedCheckedAndNotified() {
            new SdlCache(true);
            SdlUser lAda = SdlCache.Users[0];
            SdlUser lBen = SdlCache.Users[1];

            // ActivateUser returns false for an ID not among the cached users.
            Assert.False(SdlCache.ActivateUser(99));
            Assert.True(SdlCache.ActivateUser(2));
            // User 1 may run app 101; user 2 may run 0 and 100 but not 101. ActiveUserMayExecute
            // follows whichever user was activated last.
            Assert.True(SdlCache.UserMayExecute(lAda, 101));
            Assert.True(SdlCache.UserMayExecute(lBen, 0));
            Assert.True(SdlCache.UserMayExecute(lBen, 100));
            Assert.False(SdlCache.UserMayExecute(lBen, 101));
            Assert.True(SdlCache.ActiveUserMayExecute(100));
            Assert.False(SdlCache.ActiveUserMayExecute(101));
            SdlCache.ActivateUser(1);
            Assert.True(SdlCache.ActiveUserMayExecute(101));

            // Setting the flag for an unknown ID returns false. ResetRateNotified clears the flag
            // set for user 2.
            Assert.True(SdlCache.SetUserRateNotified(2, true));
            Assert.False(SdlCache.SetUserRateNotified(99, true));
            Assert.True(SdlCache.GetUserRateNotified(2));
            Assert.False(SdlCache.GetUserRateNotified(3));
            SdlCache.ResetRateNotified();
            Assert.False(SdlCache.GetUserRateNotified(2));
        }

        /// <summary>
        /// Only the payment type and amount are set; every other field keeps its default.
        /// </summary>
        private static SdhTransaction tran(int pPaymentTypeID, decimal pAmount) {
            return new SdhTransaction { PaymentTypeID = pPaymentTypeID, Amount = pAmount };
        }

        [Fact]
        public void InvoicePaymentsStayWhenTheTotalIsNotNegative() {
            new SdlCache(true);
            // Worked totals: 100 - 60 = 40 keeps both lines, and the lone -50 line stays. 100 -
            // 100.004 = -0.004 also keeps both lines, so the total is judged at cent precision,
            // where it is 0.00.
            List<SdhTransaction> lPaid = new List<SdhTransaction> { tran(-1, 100), tran(1, -60) };
            List<SdhTransaction> lCharges = new List<SdhTransaction> { tran(-1, -50) };
            List<SdhTransaction> lRounded = new List<SdhTransaction> { tran(-1, 100), tran(1, -100.004m) };

            Assert.Equal(2, SdlCache.CheckInvoicePayments(lPaid).Count);
            Assert.Single(SdlCache.CheckInvoicePayments(lCharges));
            Assert.Equal(2, SdlCache.CheckInvoicePayments(lRounded).Count);
        }
    }
}
