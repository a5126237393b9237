/*
 * Keeps one shared, static set of lookup lists, venue settings and user data loaded from
 * SdlDB.DBServer, so each new SdlCache instance refills state that every other caller also sees.
 * The full constructors load nearly every list at once, the startup constructor loads only what
 * one app needs, and the nullable lists behind lazy properties reload themselves on the next read
 * after being cleared. ResetVenue chooses one venue row and copies its settings into the
 * active-venue fields, and ResetAll clears the lists through their properties and then reloads the
 * main venue. The other helpers bind combo boxes, search lookup lists, check user permissions
 * against the database and check invoice payment totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SdImages;
using SdlBase.LordaliaWCF.Structs;
using SdlBase.LordaliaWCF.Enums;
using Newtonsoft.Json;
using SdlBase;
using SdlBase.LordaliaWCF;

namespace SdlBase {
    public partial class SdlCache {
        /// <summary>
        /// Loads only the startup subset for pApp; the -1 venue ID makes ResetVenue take the first
        /// venue returned by the database as the main venue.
        /// </summary>
        public SdlCache(ShAppTypes pApp) {
            initStartupCache(pApp, -1);
        }

        /// <summary>
        /// Full eager load for the main venue (-1); the flag decides whether the country list is
        /// loaded as well.
        /// </summary>
        public SdlCache(bool pLoadCountries) {
            initAll(pLoadCountries, -1);
        }

        /// <summary>
        /// Full eager load for the venue whose VenueID equals pVenueID; if no venue has that ID,
        /// ResetVenue falls back to the first venue row.
        /// </summary>
        public SdlCache(bool pLoadCountries, int pVenueID) {
            initAll(pLoadCountries, pVenueID);
        }

        /// <summary>
        /// Fills the static fields one after another, so a maintainer adding a list must add it
        /// here, and if it should be cleared, also in ResetAll or ResetDataTable. Each call is a
        /// separate database round trip, and an exception from any load stops the sequence, leaving
        /// the later fields as they were.
        /// </summary>
        private void initAll(bool pLoadCountries, int pVenueID) {
            // Venue settings are loaded before the lists, so the active venue fields are already
            // set when the later loads run.
            ResetVenue(pVenueID);
            // The FixRates stored procedure is started through DBServer before anything is read.
            SdlDB.DBServer.SetDataSetStoredProcedure1("FixRates");
            mInterfaces = SdlDB.DBServer.LoadInterfaces();
            mReservationReasons = SdlDB.DBServer.LoadAllReservationReasons();
            mMealCategory = SdlDB.DBServer.LoadAllMealCategory();
            // CMS
            mResTypes = SdlDB.DBServer.LoadAllResTypes();
            mContactText1s = SdlDB.DBServer.LoadAllContactText1s();
            mContactText2s = SdlDB.DBServer.LoadAllContactText2s();
            mMarketCategories = SdlDB.DBServer.LoadAllMarketCategories();
            mReservationText3s = SdlDB.DBServer.LoadAllReservationText3s();
            // POS
            mCurrencyCodes = SdlDB.DBServer.LoadAllCurrencyCodes();
            mBudgets = SdlDB.DBServer.LoadAllBudgets();
            mPaymentDevices = SdlDB.DBServer.LoadAllPaymentDevices();
            mProductTypes = SdlDB.DBServer.LoadAllProductTypes1();
            mProductStatuses = SdlDB.DBServer.LoadAllProductStatuses();
            mExpenseTypes = SdlDB.DBServer.LoadAllExpenseTypes();
            mReservationStatuses = SdlDB.DBServer.LoadAllReservationStatuses();
            mReferals = SdlDB.DBServer.LoadAllReferals1();
            mLevies = SdlDB.DBServer.LoadAllLevies();
            mTaxes = SdlDB.DBServer.LoadAllTaxes();
            mPayments = SdlDB.DBServer.LoadAllPaymentTypes();
            // ALL
            if (pLoadCountries) {
                mCountries = SdlDB.DBServer.LoadAllCountries();
            }
            mProducts = SdlDB.DBServer.LoadAllProducts();
            mUsers = SdlDB.DBServer.LoadAllUsers();
            mAccountTypes = SdlDB.DBServer.LoadAllAccountTypes();
            mContactTypes = SdlDB.DBServer.LoadAllContactTypes();
            // For the POSAdmin app the account types are cut down to five IDs, in the order of the
            // AddRange calls and not the database order; every other ID is dropped. With database
            // rows 2, 5, 9 the result is 5 then 2.
            if (SdlDB.CurrentApp == ShAppTypes.POSAdmin) {
                List<SdlAccountType> lTypes = new List<SdlAccountType>();
                lTypes.AddRange(mAccountTypes.Where(T => T.AccountTypeID == 5).ToList()); // DRM
                lTypes.AddRange(mAccountTypes.Where(T => T.AccountTypeID == 6).ToList()); // CRM
                lTypes.AddRange(mAccountTypes.Where(T => T.AccountTypeID == 2).ToList()); // POS
                lTypes.AddRange(mAccountTypes.Where(T => T.AccountTypeID == 7).ToList()); // TIME
                lTypes.AddRange(mAccountTypes.Where(T => T.AccountTypeID == 12).ToList()); // BDG
                mAccountTypes = lTypes;
            }
            mAccountTableName = SdlDB.DBServer.GetAccountTableName();
            mContactTableName = SdlDB.DBServer.GetContactTableName();
            mRateNames = SdlDB.DBServer.LoadAllRateNames();
            mAccounts = SdlDB.DBServer.LoadAllAccounts();
            // Balance calculation stays off after a full load until something else sets it.
            mMayCalculateBalance = false;
            mImages = new SdImages.SdlImages();
            mAppSecurities = SdlDB.DBServer.LoadAllAppSecurities();
            mInvoiceLayout = SdlDB.DBServer.LoadInvoiceLayout();
            mSubCategories = SdlDB.DBServer.LoadAllSubCategories();
            mStorageAreas = SdlDB.DBServer.LoadAllStorageAreas();
            mPredefinedTables = SdlDB.DBServer.LoadAllPredefinedTables();
            mSellingOptions = SdlDB.DBServer.LoadAllSellingOptions();
            mIssueReasons = SdlDB.DBServer.LoadAllIssueReasons();
            mProductVolumes = SdlDB.DBServer.LoadAllProductVolumes();
            mProductWeights = SdlDB.DBServer.LoadAllProductWeights();
            mAutomateCorrespondence = SdlDB.DBServer.LoadAutomateEntries();
            // combo data
            mLookupTitles = SdlDB.DBServer.GetLookupTitles();
            mLookupTitlesActive = SdlDB.DBServer.GetLookupTitlesActive();
            mLookupPOSRevenueIDs = SdlDB.DBServer.GetLookupPOSRevenueIDs();
            mLookupCCardTypes = SdlDB.DBServer.GetLookupCCardTypes();
            mLookupRelationshipTypes = SdlDB.DBServer.GetLookupRelationshipTypes();
            mLookupLanguages = SdlDB.DBServer.GetLookupLanguages();
            mLookupBankAccountTypes = SdlDB.DBServer.GetLookupBankAccountTypes();
            mLookupEthnicities = SdlDB.DBServer.GetLookupEthnicities();
            mLookupReligions = SdlDB.DBServer.GetLookupReligions();
            mLookupStatus = SdlDB.DBServer.GetLookupStatuses();

            // Terminals must be loaded before the POS rate rules on the next lines, because that
            // load passes ActiveTerminal.TerminalNo.
            Terminals = SdlDB.DBServer.LoadAllTerminals();
            mDatabaseTables = SdlDB.DBServer.LoadAllDatabaseTables();
            mPosRateRules = SdlDB.DBServer.LoadAllPOSRateRules(false, ActiveTerminal.TerminalNo);
            mModifierRules = SdlDB.DBServer.LoadAllModifierRules(false);

        }

        /// <summary>
        /// Countries load on a background thread that is never joined, while the venue and user
        /// loads run on the calling thread. mCountries can therefore still hold its earlier value,
        /// or null, for a while after the constructor returns.
        /// </summary>
        private void initStartupCache(ShAppTypes pApp, int pVenueID) {
            System.Threading.Thread T = new System.Threading.Thread(() => {
                mCountries = SdlDB.DBServer.LoadAllCountries();
            });
            T.Start();
            ResetVenue(pVenueID);
            mUsers = SdlDB.DBServer.LoadAllUsers();
            mAccountTableName = SdlDB.DBServer.GetAccountTableName();
            mContactTableName = SdlDB.DBServer.GetContactTableName();
            // Only CMS and CSS get extra lists here; for any other app value those fields keep
            // whatever they held before, which may be null.
            if (pApp == ShAppTypes.CMS) {
                mReservationStatuses = SdlDB.DBServer.LoadAllReservationStatuses();
                mProductTypes = SdlDB.DBServer.LoadAllProductTypes1();
                mProducts = SdlDB.DBServer.LoadAllProducts();
            } else if (pApp == ShAppTypes.CSS) {
                mPayments = SdlDB.DBServer.LoadAllPaymentTypes();
                mDatabaseTables = SdlDB.DBServer.LoadAllDatabaseTables();
            }
        }

        /// <summary>
        /// Replaces the cached account list with a fresh database read, for use after accounts
        /// change.
        /// </summary>
        public static void ReloadAccounts() {
            mAccounts = SdlDB.DBServer.LoadAllAccounts();
        }
        /// <summary>
        /// Same as ReloadAccounts, but for the product type list.
        /// </summary>
        public static void ReloadProductTypes() {
            mProductTypes = SdlDB.DBServer.LoadAllProductTypes1();
        }

        #region Automate static members

        /// <summary>
        /// Lazy: a read that finds null reloads the entries from the database, so setting null (as
        /// ResetAll does) forces a reload on the next read instead of leaving the list empty.
        /// </summary>
        public static List<SdlBase.LordaliaWCF.Structs.AutomateEntry> AutomateCorrespondence {
            get {
                if (mAutomateCorrespondence == null) {
                    mAutomateCorrespondence = SdlDB.DBServer.LoadAutomateEntries();
                }
                return mAutomateCorrespondence;
            }
            set { mAutomateCorrespondence = value; }
        }
        #endregion

        /// <summary>
        /// Plain auto-property with no lazy reload; after ResetAll it stays null until a
        /// constructor or a caller assigns it again.
        /// </summary>
        public static List<SdlBase.LordaliaWCF.SdhTerminal> Terminals { get; set; }

        /// <summary>
        /// Lazy like AutomateCorrespondence: null means reload on the next read.
        /// </summary>
        public static List<SdlBase.LordaliaWCF.Table> DatabaseTables {
            get {
                if (mDatabaseTables == null) {
                    mDatabaseTables = SdlDB.DBServer.LoadAllDatabaseTables();
                }
                return mDatabaseTables;
            }
            set { mDatabaseTables = value; }
        }

        /// <summary>
        /// The lazy reload uses the terminal number that ActiveTerminal holds at the moment of the
        /// read, so the rules depend on the terminal state at that time.
        /// </summary>
        public static List<SdlBase.LordaliaWCF.SdlPOSRateRules> PosRateRules {
            get {
                if (mPosRateRules == null) {
                    mPosRateRules = SdlDB.DBServer.LoadAllPOSRateRules(false, ActiveTerminal.TerminalNo);
                }
                return mPosRateRules;
            }
            set { mPosRateRules = value; }
        }

        /// <summary>
        /// Lazy like the other rule lists; null forces a database read on the next get.
        /// </summary>
        public static List<SdlBase.LordaliaWCF.SdlModifierRules> ModifierRules {
            get {
                if (mModifierRules == null) {
                    mModifierRules = SdlDB.DBServer.LoadAllModifierRules(false);
                }
                return mModifierRules;
            }
            set { mModifierRules = value; }
        }

        /// <summary>
        /// Plain stored value with no database load in this class.
        /// </summary>
        public static string XeroOrganisation {
            get { return mXeroOrganisation; }
            set { mXeroOrganisation = value; }
        }

        /// <summary>
        /// Plain stored value; it stays at default(DateTime) until something assigns it.
        /// </summary>
        public static DateTime XeroExpire {
            get { return mXeroExpire; }
            set { mXeroExpire = value; }
        }

        /// <summary>
        /// Clears through the public properties, not the fields, so any property with a lazy getter
        /// reloads from the database on its next read, while plain properties such as Terminals
        /// stay null. Several venue values then get fixed defaults, for example interface user 1
        /// and an empty booking ID, and ResetVenue() loads the main venue again.
        /// </summary>
        public static void ResetAll() {
            Interfaces = null;
            ReservationReasons = null;
            MealCategory = null;
            ResTypes = null;
            ContactText1s = null;
            ContactText2s = null;
            MarketCategories = null;
            ReservationText3s = null;
            CurrencyCodes = null;
            Budgets = null;
            PaymentDevices = null;
            ProductTypes = null;
            ProductStatuses = null;
            ExpenseTypes = null;
            ReservationStatuses = null;
            Referals = null;
            Levies = null;
            Taxes = null;
            Payments = null;
            Products = null;
            Users = null;
            LuAccountTypes = null;
            LuContactTypes = null;
            AccountTableName = null;
            ContactTableName = null;
            RateNames = null;
            Accounts = null;
            MayCalculateBalance = false;
            AppSecurities = null;
            InvoiceLayout = null;
            SubCategories = null;
            StorageAreas = null;
            PredefinedTables = null;
            SellingOptions = null;
            IssueReasons = null;
            ProductVolumes = null;
            ProductWeights = null;
            AutomateCorrespondence = null;
            LuLookupTitles = null;
            LuLookupTitlesActive = null;
            LuLookupPOSRevenueIDs = null;
            LuLookupCCardTypes = null;
            LuLookupRelationshipTypes = null;
            LuLookupLanguages = null;
            LuLookupBankAccountTypes = null;
            LuLookupEthnicities = null;
            LuLookupReligions = null;
            LuLookupStatus = null;
            Terminals = null;
            DatabaseTables = null;
            PosRateRules = null;
            ModifierRules = null;
            // venue static members
            ActiveVenueInterfaceUserID = 1;
            ActiveVenuePOSRemoteRes = new SdlBase.LordaliaWCF.Structs.POSRemoteRes();
            ActiveVenueAllocateSupervisorPaymentsToWaiter = false;
            ActiveVenueNightsBridgeBBID = "";

            // Runs last, so the venue fields loaded from the database replace the defaults set
            // just above whenever venues are found.
            SdlCache.ResetVenue();
        }
        /// <summary>
        /// Clears only part of the lists, and sets the fields directly instead of going through the
        /// properties. Users, payments, countries, terminals and the lookup lists are kept. Unlike
        /// ResetAll it does not call ResetVenue, so the four venue defaults below stay in place
        /// until a venue is loaded again.
        /// </summary>
        public static void ResetDataTable() {
            // CMS
            mRateNames = null;
            mAccounts = null;
            mMarketCategories = null;
            mReservationText3s = null;
            mProductTypes = null;
            mResTypes = null;
            mProducts = null;
            mReservationStatuses = null;
            mContactText1s = null;
            mContactText2s = null;
            mReferals = null;
            // POS
            mExpenseTypes = null;
            mLevies = null;
            mReservationReasons = null;
            mMealCategory = null;
            mBudgets = null;
            mPaymentDevices = null;
            mCurrencyCodes = null;
            mTaxes = null;
            mAccountTypes = null;
            // venue static members
            mActiveVenueInterfaceUserID = 1;
            mActiveVenuePOSRemoteRes = new SdlBase.LordaliaWCF.Structs.POSRemoteRes();
            mActiveVenueAllocateSupervisorPaymentsToWaiter = false;
            mActiveVenueNightsBridgeBBID = "";
        }

        #region Static Venue members and methods

        /// <summary>
        /// Public entry that always reloads the main venue, using the -1 that the private overload
        /// treats as main.
        /// </summary>
        public static void ResetVenue() {
            ResetVenue(-1);
        }
        /// <summary>
        /// Reads all venues and copies one row's settings into the active-venue fields. A positive
        /// ID that is found uses that row. A positive ID that is not found keeps that ID as
        /// mActiveVenueID but takes every other setting from the first row. An ID of 0 or less
        /// takes the first row's ID and also points PMS2WEB at Interfaces.CRSAddress.
        /// </summary>
        private static void ResetVenue(int pVenueID) {
            try {
                SdlDB.WriteLog("ResetVenue Starts", SdlDB.LogType.System);

                // load current venue from DB
                List<SdlVenueInfo> lVenues = SdlDB.DBServer.LoadAllVenues();

                // The requested ID is stored before the empty check, so with no venues in the
                // database the ID changes but every other venue field keeps its old value.
                mActiveVenueID = pVenueID;
                if (lVenues == null || lVenues.Count <= 0) {
                    return;
                }

                // the requested venue's settings
                SdlVenueInfo lVenue = lVenues.Find(V => V.VenueID == pVenueID);
                // The match is written into slot 0 of the local list, so all the copies below can
                // read lVenues[0] whichever row was chosen. The list is a fresh load, so cached
                // data is not changed.
                if (lVenue != null) {
                    lVenues[0] = lVenue;
                }

                // main venue
                if (pVenueID <= 0) {
                    SdlDB.PMS2WEB.Url = Interfaces.CRSAddress;
                    mActiveVenueID = lVenues[0].VenueID;
                }
                mActiveVenueAccountID = lVenues[0].AccountID;
                mActiveVenueName = lVenues[0].Name;
                mActiveVenuePayGateCompanyID = lVenues[0].PayGateCompanyID;
                mActiveVenueChild1Text = lVenues[0].Child1Text;
                mActiveVenueChild2Text = lVenues[0].Child2Text;
                mActiveVenueChild3Text = lVenues[0].Child3Text;
                mActiveVenueContactText1 = lVenues[0].ContactText1;
                mActiveVenueContactText2 = lVenues[0].ContactText2;
                mActiveVenueReservationText1 = lVenues[0].ReservationText1;
                mActiveVenueReservationText2 = lVenues[0].ReservationText2;
                mActiveVenueReservationText3 = lVenues[0].ReservationText3;
                mActiveVenueReservationText4 = lVenues[0].ReservationText4;
                mActiveVenueCMSTimeArrive = lVenues[0].CMSTimeArrive;
                mActiveVenueCMSTimeDepart = lVenues[0].CMSTimeDepart;
                mActiveVenueTimeArrive = lVenues[0].TimeArrive;
                mActiveVenueTimeDepart = lVenues[0].TimeDepart;
                ActiveVenueAcctgCompanyName = lVenues[0].AccountingCompanyName;
                mActiveVenueCurrencySymbol = lVenues[0].CurrencySymbol;
                mActiveVenueCurrencyNumber = lVenues[0].CurrencyNumber;
                mActiveVenueActivateForeignCurrency = lVenues[0].ActivateForeignCurrency;
                mActiveVenueForeignCurrencyID = lVenues[0].ForeignCurrencyID;
                mActiveVenueTentativeText = lVenues[0].TentativeText;
                mActiveVenueDefaultRateNameID = lVenues[0].DefaultRateNameID;
                mActiveVenueDefaultReservationRateNameID = lVenues[0].DefaultReservationRateNameID;
                mActiveVenueDefaultConferenceReservationRateNameID = lVenues[0].DefaultConferenceRateNameID;
                mActiveVenueContactDatabaseName = lVenues[0].ContactDatabaseName;
                mActiveVenuePromptReason = lVenues[0].PromptReason;
                mActiveVenueSurveyActive = lVenues[0].SurveyActive;
                mActiveVenueSurveyManualControl = lVenues[0].SurveyManualControl;
                mActiveVenueConfDepositPercentage = lVenues[0].ConfDepositPercentage;
                mActiveVenueDepositPercentage = lVenues[0].DepositPercentage;
                mActiveVenueAccountingSystem = lVenues[0].AccountingSystem;
                mActiveVenueManageByInvoiceControl = lVenues[0].ManageByInvoiceControl;
                mActiveVenueBOSinCMS = lVenues[0].BOSinCMS;
                mActiveVenueServerNo = lVenues[0].ServerNo;
                mActiveVenueVenueType = lVenues[0].VenueType;
                mActiveVenueAllowTransReverseAny = lVenues[0].AllowTransReverseAny;
                mActiveVenueAllowTransEditAny = lVenues[0].AllowTransEditAny;
                mActiveVenueCommAutomate = lVenues[0].CommAutomate;
                mActiveVenueActiveOutsInPOS = lVenues[0].ActiveOutsInPOS;
                mActiveVenueSingleGroupContact = lVenues[0].SingleGroupContact;
                mActiveVenuePayNowID = lVenues[0].PayNowID;
                mActiveVenueIDPrefix = lVenues[0].IDPrefix;
                mActiveVenueReplicateOptionsMaster = lVenues[0].ReplicateOptionsMaster;
                mActiveVenueReplicateOptionsSlave1 = lVenues[0].ReplicateOptionsSlave1;
                mActiveVenueReplicateOptionsSlave2 = lVenues[0].ReplicateOptionsSlave2;
                mActiveVenueDefaultCMSCalenderView = lVenues[0].DefaultCMSCalenderView;
                mActiveVenueCalendarDisplay = lVenues[0].CalendarDisplay;
                ActiveVenueForceDayEndDays = lVenues[0].ForceDayEndDays;

                // SMS needs both the venue flag and the app permission check; GOA and eGuest below
                // depend only on their permission checks.
                if (lVenues[0].AllowSMSWebservice) {
                    mActiveVenueAllowSMSWebservice = SdlDB.DBServer.MayExecuteApp(8199);
                } else {
                    mActiveVenueAllowSMSWebservice = false;
                }
                mActiveVenueAllowGOAWebservice = SdlDB.DBServer.MayExecuteApp(8204);
                mActiveVenueAllowEGuest = SdlDB.DBServer.MayExecuteApp(8220);
                mActiveVenueShareContactDatabase = SdlDB.DBServer.ShareContactDataBase();

                // This overwrites the default of 1 that ResetAll and ResetDataTable set, using the
                // venue's own value.
                mActiveVenueInterfaceUserID = lVenues[0].InterfaceUserID;
                mActiveVenuePOSRemoteRes = lVenues[0].POSRemoteRes;

                mActiveVenueVATRegNo = lVenues[0].VATRegNo;
                mActiveVenueAutoCancelReservations = lVenues[0].AutoCancelReservations;
                mActiveVenueCMSAutomateConfChg = lVenues[0].CMSAutomateConfChg;

                mActiveVenueAllocateSupervisorPaymentsToWaiter = lVenues[0].AllocateSupervisorPaymentsToWaiter;

                mActiveVenueNightsBridgeBBID = lVenues[0].NightsBridgeBBID;

                // The header built here is attached to SdlDB.PMS2WEB, and its user is the active
                // venue ID resolved above.
                SdlBase.PMS2WEB.AuthenticationHeader lHeader = new SdlBase.PMS2WEB.AuthenticationHeader();

                lHeader.UserID = mActiveVenueID;
                lHeader.Password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(mActiveVenueID.ToString()));
                SdlDB.PMS2WEB.AuthenticationHeaderValue = lHeader;
            }
            catch (Exception e) {
                // Fields assigned before the failure keep their new values; the exception goes on
                // to the caller after it is logged.
                SdlDB.WriteLog("ResetVenue failed", SdlDB.LogType.System);
                throw e;
            }
        }

        #endregion

        #region General Static Methods

        /// <summary>
        /// Copies a non-generic Array into a new List&lt;T&gt;; a null array gives an empty list.
        /// The foreach casts each element to T, so an element of another type throws
        /// InvalidCastException.
        /// </summary>
        public static System.Collections.Generic.List<T> ToList<T>(Array vals) {
            System.Collections.Generic.List<T> lList = new System.Collections.Generic.List<T>();
            if (vals != null) {
                foreach (T o in vals) {
                    lList.Add(o);
                }
            }
            return lList;
        }

        /// <summary>
        /// The list's items must expose members named "val" and "name", because the combo reads its
        /// values and text from them. Clearing the bindings removes any earlier SelectedValue
        /// binding.
        /// </summary>
        public static void DataBind(ComboBox cb, object pList) {
            cb.DataSource = pList;
            cb.ValueMember = "val";
            cb.DisplayMember = "name";
            cb.DataBindings.Clear();
        }

        /// <summary>
        /// Same as the two-argument overload, and when ob is not null it also binds the combo's
        /// SelectedValue to ob's bindProp member, so changing the selection writes back to ob.
        /// </summary>
        public static void DataBind(ComboBox cb, object pList, object ob, string bindProp) {
            cb.DataSource = pList;
            cb.ValueMember = "val";
            cb.DisplayMember = "name";
            cb.DataBindings.Clear();
            if (ob != null) {
                cb.DataBindings.Add("SelectedValue", ob, bindProp);
            }
        }

        /// <summary>
        /// Returns the name of the first element whose ID matches. A null list or a missing ID
        /// gives "", so callers cannot tell "not found" apart from an empty name.
        /// </summary>
        public static String Search(int pID, List<SdlLookupElement> pList) {
            if (pList != null) {
                foreach (SdlLookupElement Item in pList) {
                    if (Item.ID == pID) {
                        return Item.name;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the first element with a matching ID, or null when there is none. Unlike Search,
        /// a null list throws here when the foreach starts.
        /// </summary>
        public static SdlLookupElement GetValue(int ID, List<SdlLookupElement> pList) {
            foreach (SdlLookupElement o in pList) {
                if (o.ID == ID) {
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the element at position in place; a position outside 0..Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void SetValue(SdlLookupElement o, int position, List<SdlLookupElement> pList) {
            pList[position] = o;
        }

        #endregion

        #region User Methods
        /// <summary>
        /// Super users and IDs of 0 or less pass without a database call. Otherwise a row in
        /// SxUserAppSecurity grants the right. Example: user 12, ID 8199 builds " WHERE UserID=12
        /// AND AppSecuretyID=8199", and a count of 1 or more returns true.
        /// </summary>
        public static bool UserMayExecute(SdlUser pUser, int securityID) {
            if (pUser.IsSuperUser) {
                return true;
            }
            if (securityID <= 0) {
                return true;
            }
            String lWhere = " WHERE UserID=" + pUser.UserID.ToString() + " AND AppSecuretyID=" + securityID.ToString();
            return SdlDB.DBServer.CountRows("SxUserAppSecurity", lWhere) > 0;
        }

        /// <summary>
        /// Overload with no parent window, so a denied check returns false without showing a
        /// message.
        /// </summary>
        public static bool ActiveUserMayExecute(int securityID) {
            return ActiveUserMayExecute(securityID, null);
        }

        /// <summary>
        /// Uses the row set by ActivateUser as an index into Users, so ActivateUser must have
        /// succeeded first, and Users must not have been reloaded in a different order since then.
        /// The message box is shown only when a parent window is given.
        /// </summary>
        public static bool ActiveUserMayExecute(int securityID, IWin32Window promptParent) {
            if ((securityID <= 0) || (Users[mActiveUserRow].IsSuperUser)) {
                return true;
            }
            if (!UserMayExecute(Users[mActiveUserRow], securityID)) {
                if (promptParent != null) {
                    AppSecurityInfo lFeature = GetAppSecurityInfo(securityID);
                    String lMsg = Users[mActiveUserRow].Firstname
                                        + ", you do not have Security settings to execute '"
                                        + lFeature.mName + "'. (" + lFeature.mAppSecuretyID.ToString() + ")";
                    MessageBox.Show(promptParent, lMsg, "Lordalia", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the flag on every cached user; it needs mUsers to be loaded, or the Count read
        /// throws.
        /// </summary>
        public static void ResetRateNotified() {
            for (int i = 0; i < mUsers.Count; i++) {
                mUsers[i].RateNotified = false;
            }
        }

        /// <summary>
        /// Sets the flag on the first user with the given ID and returns the value just set. A
        /// false result can mean either that the user was not found or that the flag was set to
        /// false.
        /// </summary>
        public static bool SetUserRateNotified(int uID, bool pRateNotified) {
            for (int i = 0; i < mUsers.Count; i++) {
                if (mUsers[i].UserID == uID) {
                    mUsers[i].RateNotified = pRateNotified;
                    return mUsers[i].RateNotified;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false both for an unknown user ID and for a user whose flag is off.
        /// </summary>
        public static bool GetUserRateNotified(int uID) {
            for (int i = 0; i < mUsers.Count; i++) {
                if (mUsers[i].UserID == uID) {
                    return mUsers[i].RateNotified;
                }
            }
            return false;
        }
        /// <summary>
        /// Stores the list index of the first matching user as the active row and tells the server
        /// which user is now active. An unknown ID changes nothing and returns false.
        /// </summary>
        public static bool ActivateUser(int uID) {
            for (int i = 0; i < mUsers.Count; i++) {
                if (mUsers[i].UserID == uID) {
                    mActiveUserRow = i;
                    SdlDB.DBServer.ActivateUser(uID);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Acts only when at least one transaction is a payment (PaymentTypeID &gt; 0); an empty
        /// list or a list of charges only passes through unchanged. Example: a charge of 100 and a
        /// payment of -150 total -50, so the user is asked. Yes removes the payment from the
        /// caller's own list and leaves the 100 charge. No keeps both.
        /// </summary>
        public static List<SdhTransaction> CheckInvoicePayments(List<SdhTransaction> pTrans) {
            if (!pTrans.All(T=>T.PaymentTypeID <= 0)) {
                decimal lInvoiceTotal = pTrans.Sum(T => T.Amount);
                if (lInvoiceTotal < 0) {
                    // A negative total that IsZero accepts as zero does not trigger the prompt.
                    if (!IsZero(lInvoiceTotal)) {
                        if (MessageBox.Show(
                            "This invoice will have a negative balance.\nIt is best to create the invoice without payments and then to allocate the payments to the invoice after it has been created." +
                            "\n\nWould you like to create the invoice without payments ?",
                            "Lordalia",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question)
                            == DialogResult.Yes) {
                            pTrans.RemoveAll(T => T.PaymentTypeID > 0); // only payments are negative
                        }
                    }
                }
            }
            // The same list object that was passed in is returned, changed in place if the
            // payments were removed.
            return pTrans;
        }
        #endregion
    }
}
