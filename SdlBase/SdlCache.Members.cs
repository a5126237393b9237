/*
 * Keeps process-wide reference data in static fields and fills each one on first read: a getter
 * calls its loader on SdlDB.DBServer only while the field is null, stores the result and gives the
 * same instance to every later caller. SdlDB.DBServer therefore has to be assigned before the
 * first read of any such property, or the call fails with a NullReferenceException. A setter
 * replaces the stored value, and assigning null makes the next read load again, which is how one
 * list is refreshed. The helper methods at the end search these cached lists, so their first call
 * can trigger a server load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Structs;

namespace SdlBase {
    public partial class SdlCache {
        #region Cached data

        /// <summary>
        /// A field in this group counts as loaded only when it is not null. If a loader returns
        /// null, nothing is kept and every later read of its property calls the server again. An
        /// empty list, by contrast, is kept.
        /// </summary>
        private static SdlInterface mInterfaces;
        private static List<SdlLookupElement> mReservationReasons;
        private static List<SdlLookupElement> mMealCategory;
        private static List<SdlLookupElement> mResTypes;
        private static List<SdlLookupElement> mContactText1s;
        private static List<SdlLookupElement> mContactText2s;
        private static List<SdlLookupElement> mMarketCategories;
        private static List<SdlLookupElement> mReservationText3s;
        private static List<SdlLookupElement> mCurrencyCodes;
        private static List<SdlLookupElement> mBudgets;
        private static List<SdlLookupElement> mPaymentDevices;
        private static List<SdlLookupElement> mProductTypes;
        private static List<SdlLookupElement> mProductStatuses;
        private static List<SdlExpenseType> mExpenseTypes;
        private static List<SdlLookupElement> mReservationStatuses;
        private static List<SdlLookupElement> mReferals;
        private static List<SdlLookupElement> mLevies;
        private static List<SdlLookupElement> mTaxes;
        private static List<SdlLookupElement> mPayments;
        private static List<SdlLookupElement> mProducts;
        private static List<SdlUser> mUsers;
        private static List<SdlAccountType> mAccountTypes;
        private static List<SdlLookupElement> mContactTypes;
        private static string mAccountTableName;
        private static string mContactTableName;
        private static List<SdlLookupElement> mRateNames;
        private static List<SdlLookupElement> mAccounts;
        /// <summary>
        /// The items are matched by their mAppSecuretyID field in GetAppSecurityInfo.
        /// </summary>
        private static List<AppSecurityInfo> mAppSecurities;
        private static List<SdlLookupElement> mInvoiceLayout;
        private static List<SdlLookupElement> mSubCategories;
        private static List<SdlLookupElement> mStorageAreas;
        private static List<SdlLookupElement> mPredefinedTables;
        private static List<SdlLookupElement> mSellingOptions;
        private static List<SdlLookupElement> mIssueReasons;
        private static List<SdlLookupElement> mProductVolumes;
        private static List<SdlLookupElement> mProductWeights;
        private static List<SdlLookupElement> mLookupTitles;
        private static List<SdlLookupElement> mLookupTitlesActive;
        private static List<SdlLookupElement> mLookupPOSRevenueIDs;
        private static List<SdlLookupElement> mLookupCCardTypes;
        private static List<SdlLookupElement> mLookupRelationshipTypes;
        private static List<SdlLookupElement> mLookupLanguages;
        private static List<SdlLookupElement> mLookupBankAccountTypes;
        private static List<SdlLookupElement> mLookupEthnicities;
        private static List<SdlLookupElement> mLookupReligions;
        private static List<SdlLookupElement> mLookupStatus;
        private static List<SdlLookupElement> mCountries;
        /// <summary>
        /// This flag has no loader: it is false from start-up until MayCalculateBalance is
        /// assigned.
        /// </summary>
        private static bool mMayCalculateBalance;
        private static SdImages.SdlImages mImages;
        private static List<AutomateEntry> mAutomateCorrespondence;
        private static List<Table> mDatabaseTables;
        private static List<SdlPOSRateRules> mPosRateRules;
        private static List<SdlModifierRules> mModifierRules;
        private static string mXeroOrganisation;
        private static DateTime mXeroExpire;
        private static int mActiveUserRow;

        /// <summary>
        /// None of the active venue values is loaded in this file. Each starts at its type's
        /// default (0, null, false or DateTime.MinValue) until something assigns it.
        /// </summary>
        private static int mActiveVenueID;
        private static int mActiveVenueAccountID;
        private static string mActiveVenueName;
        private static string mActiveVenuePayGateCompanyID;
        private static string mActiveVenueChild1Text;
        private static string mActiveVenueChild2Text;
        private static string mActiveVenueChild3Text;
        private static string mActiveVenueContactText1;
        private static string mActiveVenueContactText2;
        private static string mActiveVenueReservationText1;
        private static string mActiveVenueReservationText2;
        private static string mActiveVenueReservationText3;
        private static string mActiveVenueReservationText4;
        private static DateTime mActiveVenueCMSTimeArrive;
        private static DateTime mActiveVenueCMSTimeDepart;
        private static DateTime mActiveVenueTimeArrive;
        private static DateTime mActiveVenueTimeDepart;
        private static string mActiveVenueCurrencySymbol;
        private static int mActiveVenueCurrencyNumber;
        private static bool mActiveVenueActivateForeignCurrency;
        private static int mActiveVenueForeignCurrencyID;
        private static string mActiveVenueTentativeText;
        private static int mActiveVenueDefaultRateNameID;
        private static int mActiveVenueDefaultReservationRateNameID;
        private static int mActiveVenueDefaultConferenceReservationRateNameID;
        private static string mActiveVenueContactDatabaseName;
        private static bool mActiveVenuePromptReason;
        private static bool mActiveVenueSurveyActive;
        private static bool mActiveVenueSurveyManualControl;
        private static decimal mActiveVenueConfDepositPercentage;
        private static decimal mActiveVenueDepositPercentage;
        private static int mActiveVenueAccountingSystem;
        private static bool mActiveVenueManageByInvoiceControl;
        private static bool mActiveVenueBOSinCMS;
        private static int mActiveVenueServerNo;
        private static int mActiveVenueVenueType;
        private static bool mActiveVenueAllowTransReverseAny;
        private static bool mActiveVenueAllowTransEditAny;
        private static bool mActiveVenueCommAutomate;
        private static bool mActiveVenueActiveOutsInPOS;
        private static bool mActiveVenueSingleGroupContact;
        private static string mActiveVenuePayNowID;
        private static string mActiveVenueIDPrefix;
        private static int mActiveVenueReplicateOptionsMaster;
        private static int mActiveVenueReplicateOptionsSlave1;
        private static int mActiveVenueReplicateOptionsSlave2;
        private static int mActiveVenueDefaultCMSCalenderView;
        private static int mActiveVenueCalendarDisplay;
        private static int mActiveVenueInterfaceUserID;
        private static POSRemoteRes mActiveVenuePOSRemoteRes;
        private static string mActiveVenueVATRegNo;
        private static bool mActiveVenueAutoCancelReservations;
        private static bool mActiveVenueCMSAutomateConfChg;
        private static bool mActiveVenueAllocateSupervisorPaymentsToWaiter;
        private static string mActiveVenueNightsBridgeBBID;
        private static bool mActiveVenueAllowSMSWebservice;
        private static bool mActiveVenueAllowGOAWebservice;
        private static bool mActiveVenueAllowEGuest;
        private static bool mActiveVenueShareContactDatabase;

        /// <summary>
        /// Initialised with a new SdhTerminal, so reading it before any assignment returns an
        /// object rather than null. The two auto-properties after it start as null and 0.
        /// </summary>
        public static SdhTerminal ActiveTerminal { get; set; } = new SdhTerminal();
        public static string ActiveVenueAcctgCompanyName { get; set; }
        public static int ActiveVenueForceDayEndDays { get; set; }

        /// <summary>
        /// This property and the next four pass straight through to their fields, with no loading
        /// or checks, so each returns whatever was last assigned.
        /// </summary>
        public static int ActiveVenueInterfaceUserID {
            get { return mActiveVenueInterfaceUserID; }
            set { mActiveVenueInterfaceUserID = value; }
        }

        public static POSRemoteRes ActiveVenuePOSRemoteRes {
            get { return mActiveVenuePOSRemoteRes; }
            set { mActiveVenuePOSRemoteRes = value; }
        }

        public static bool ActiveVenueAllocateSupervisorPaymentsToWaiter {
            get { return mActiveVenueAllocateSupervisorPaymentsToWaiter; }
            set { mActiveVenueAllocateSupervisorPaymentsToWaiter = value; }
        }

        public static string ActiveVenueNightsBridgeBBID {
            get { return mActiveVenueNightsBridgeBBID; }
            set { mActiveVenueNightsBridgeBBID = value; }
        }

        public static bool MayCalculateBalance {
            get { return mMayCalculateBalance; }
            set { mMayCalculateBalance = value; }
        }

        /// <summary>
        /// Holds one SdlInterface object rather than a list. Every reader gets that same object, so
        /// a change made to its members through one reader is seen by all.
        /// </summary>
        public static SdlInterface Interfaces {
            get {
                if (mInterfaces == null) {
                    mInterfaces = SdlDB.DBServer.LoadInterfaces();
                }
                return mInterfaces;
            }
            set { mInterfaces = value; }
        }

        /// <summary>
        /// The getter returns the cached list itself, not a copy. A caller that adds, removes or
        /// sorts its items changes what every later reader sees, and the same holds for each list
        /// property here.
        /// </summary>
        public static List<SdlLookupElement> ReservationReasons {
            get {
                if (mReservationReasons == null) {
                    mReservationReasons = SdlDB.DBServer.LoadAllReservationReasons();
                }
                return mReservationReasons;
            }
            // Assigning a list here skips the server entirely. The getter then returns that list,
            // even an empty one, until it is replaced.
            set { mReservationReasons = value; }
        }

        public static List<SdlLookupElement> MealCategory {
            get {
                if (mMealCategory == null) {
                    mMealCategory = SdlDB.DBServer.LoadAllMealCategory();
                }
                return mMealCategory;
            }
            set { mMealCategory = value; }
        }

        public static List<SdlLookupElement> ResTypes {
            get {
                if (mResTypes == null) {
                    mResTypes = SdlDB.DBServer.LoadAllResTypes();
                }
                return mResTypes;
            }
            set { mResTypes = value; }
        }

        /// <summary>
        /// ContactText1s and ContactText2s use separate fields and loaders, so setting one to null
        /// reloads only that one.
        /// </summary>
        public static List<SdlLookupElement> ContactText1s {
            get {
                if (mContactText1s == null) {
                    mContactText1s = SdlDB.DBServer.LoadAllContactText1s();
                }
                return mContactText1s;
            }
            set { mContactText1s = value; }
        }

        public static List<SdlLookupElement> ContactText2s {
            get {
                if (mContactText2s == null) {
                    mContactText2s = SdlDB.DBServer.LoadAllContactText2s();
                }
                return mContactText2s;
            }
            set { mContactText2s = value; }
        }

        public static List<SdlLookupElement> MarketCategories {
            get {
                if (mMarketCategories == null) {
                    mMarketCategories = SdlDB.DBServer.LoadAllMarketCategories();
                }
                return mMarketCategories;
            }
            set { mMarketCategories = value; }
        }

        public static List<SdlLookupElement> ReservationText3s {
            get {
                if (mReservationText3s == null) {
                    mReservationText3s = SdlDB.DBServer.LoadAllReservationText3s();
                }
                return mReservationText3s;
            }
            set { mReservationText3s = value; }
        }

        /// <summary>
        /// GetCurrency below does not read this list; it searches a list the caller passes in.
        /// </summary>
        public static List<SdlLookupElement> CurrencyCodes {
            get {
                if (mCurrencyCodes == null) {
                    mCurrencyCodes = SdlDB.DBServer.LoadAllCurrencyCodes();
                }
                return mCurrencyCodes;
            }
            set { mCurrencyCodes = value; }
        }

        public static List<SdlLookupElement> Budgets {
            get {
                if (mBudgets == null) {
                    mBudgets = SdlDB.DBServer.LoadAllBudgets();
                }
                return mBudgets;
            }
            set { mBudgets = value; }
        }

        public static List<SdlLookupElement> PaymentDevices {
            get {
                if (mPaymentDevices == null) {
                    mPaymentDevices = SdlDB.DBServer.LoadAllPaymentDevices();
                }
                return mPaymentDevices;
            }
            set { mPaymentDevices = value; }
        }

        /// <summary>
        /// Filled by LoadAllProductTypes1; the property name drops the trailing 1, as Referals does
        /// with LoadAllReferals1.
        /// </summary>
        public static List<SdlLookupElement> ProductTypes {
            get {
                if (mProductTypes == null) {
                    mProductTypes = SdlDB.DBServer.LoadAllProductTypes1();
                }
                return mProductTypes;
            }
            set { mProductTypes = value; }
        }

        public static List<SdlLookupElement> ProductStatuses {
            get {
                if (mProductStatuses == null) {
                    mProductStatuses = SdlDB.DBServer.LoadAllProductStatuses();
                }
                return mProductStatuses;
            }
            set { mProductStatuses = value; }
        }

        /// <summary>
        /// GetExpensePayments filters this list by IsPayment on each call, so replacing the list
        /// changes at once the IDs that method writes into SQL.
        /// </summary>
        public static List<SdlExpenseType> ExpenseTypes {
            get {
                if (mExpenseTypes == null) {
                    mExpenseTypes = SdlDB.DBServer.LoadAllExpenseTypes();
                }
                return mExpenseTypes;
            }
            set { mExpenseTypes = value; }
        }

        public static List<SdlLookupElement> ReservationStatuses {
            get {
                if (mReservationStatuses == null) {
                    mReservationStatuses = SdlDB.DBServer.LoadAllReservationStatuses();
                }
                return mReservationStatuses;
            }
            set { mReservationStatuses = value; }
        }

        public static List<SdlLookupElement> Referals {
            get {
                if (mReferals == null) {
                    mReferals = SdlDB.DBServer.LoadAllReferals1();
                }
                return mReferals;
            }
            set { mReferals = value; }
        }

        public static List<SdlLookupElement> Levies {
            get {
                if (mLevies == null) {
                    mLevies = SdlDB.DBServer.LoadAllLevies();
                }
                return mLevies;
            }
            set { mLevies = value; }
        }

        public static List<SdlLookupElement> Taxes {
            get {
                if (mTaxes == null) {
                    mTaxes = SdlDB.DBServer.LoadAllTaxes();
                }
                return mTaxes;
            }
            set { mTaxes = value; }
        }

        /// <summary>
        /// Loaded by LoadAllPaymentTypes. The Sdm.PaymentType IDs are compile-time constants and
        /// are not taken from this list.
        /// </summary>
        public static List<SdlLookupElement> Payments {
            get {
                if (mPayments == null) {
                    mPayments = SdlDB.DBServer.LoadAllPaymentTypes();
                }
                return mPayments;
            }
            set { mPayments = value; }
        }

        public static List<SdlLookupElement> Products {
            get {
                if (mProducts == null) {
                    mProducts = SdlDB.DBServer.LoadAllProducts();
                }
                return mProducts;
            }
            set { mProducts = value; }
        }

        /// <summary>
        /// DisplayName and GetUserFirstLastName both search this list by UserID, so the first call
        /// to either loads all users.
        /// </summary>
        public static List<SdlUser> Users {
            get {
                if (mUsers == null) {
                    mUsers = SdlDB.DBServer.LoadAllUsers();
                }
                return mUsers;
            }
            set { mUsers = value; }
        }

        /// <summary>
        /// The Lu prefix is on the property only. The field is mAccountTypes, and the items are
        /// SdlAccountType rather than lookup elements.
        /// </summary>
        public static List<SdlAccountType> LuAccountTypes {
            get {
                if (mAccountTypes == null) {
                    mAccountTypes = SdlDB.DBServer.LoadAllAccountTypes();
                }
                return mAccountTypes;
            }
            set { mAccountTypes = value; }
        }

        public static List<SdlLookupElement> LuContactTypes {
            get {
                if (mContactTypes == null) {
                    mContactTypes = SdlDB.DBServer.LoadAllContactTypes();
                }
                return mContactTypes;
            }
            set { mContactTypes = value; }
        }

        /// <summary>
        /// Because this caches a string, an empty name from GetAccountTableName is kept for good,
        /// while a null name makes every read call the server again. ContactTableName follows the
        /// same rule.
        /// </summary>
        public static string AccountTableName {
            get {
                if (mAccountTableName == null) {
                    mAccountTableName = SdlDB.DBServer.GetAccountTableName();
                }
                return mAccountTableName;
            }
            set { mAccountTableName = value; }
        }

        public static string ContactTableName {
            get {
                if (mContactTableName == null) {
                    mContactTableName = SdlDB.DBServer.GetContactTableName();
                }
                return mContactTableName;
            }
            set { mContactTableName = value; }
        }

        /// <summary>
        /// Rate names are cached in full. The active venue's default rate name IDs are separate int
        /// fields and are not checked against this list here.
        /// </summary>
        public static List<SdlLookupElement> RateNames {
            get {
                if (mRateNames == null) {
                    mRateNames = SdlDB.DBServer.LoadAllRateNames();
                }
                return mRateNames;
            }
            set { mRateNames = value; }
        }

        /// <summary>
        /// Loaded once like the others, so accounts added after the first read do not appear until
        /// this field is set to null or replaced.
        /// </summary>
        public static List<SdlLookupElement> Accounts {
            get {
                if (mAccounts == null) {
                    mAccounts = SdlDB.DBServer.LoadAllAccounts();
                }
                return mAccounts;
            }
            set { mAccounts = value; }
        }

        /// <summary>
        /// GetAppSecurityInfo reads this list. A security ID added on the server is found only
        /// after this cache is set to null and reloaded; until then a lookup gets the blank
        /// fallback entry.
        /// </summary>
        public static List<AppSecurityInfo> AppSecurities {
            get {
                if (mAppSecurities == null) {
                    mAppSecurities = SdlDB.DBServer.LoadAllAppSecurities();
                }
                return mAppSecurities;
            }
            set { mAppSecurities = value; }
        }

        /// <summary>
        /// Loaded by LoadInvoiceLayout; the property name is singular, but it holds a list.
        /// </summary>
        public static List<SdlLookupElement> InvoiceLayout {
            get {
                if (mInvoiceLayout == null) {
                    mInvoiceLayout = SdlDB.DBServer.LoadInvoiceLayout();
                }
                return mInvoiceLayout;
            }
            set { mInvoiceLayout = value; }
        }

        public static List<SdlLookupElement> SubCategories {
            get {
                if (mSubCategories == null) {
                    mSubCategories = SdlDB.DBServer.LoadAllSubCategories();
                }
                return mSubCategories;
            }
            set { mSubCategories = value; }
        }

        public static List<SdlLookupElement> StorageAreas {
            get {
                if (mStorageAreas == null) {
                    mStorageAreas = SdlDB.DBServer.LoadAllStorageAreas();
                }
                return mStorageAreas;
            }
            set { mStorageAreas = value; }
        }

        public static List<SdlLookupElement> PredefinedTables {
            get {
                if (mPredefinedTables == null) {
                    mPredefinedTables = SdlDB.DBServer.LoadAllPredefinedTables();
                }
                return mPredefinedTables;
            }
            set { mPredefinedTables = value; }
        }

        public static List<SdlLookupElement> SellingOptions {
            get {
                if (mSellingOptions == null) {
                    mSellingOptions = SdlDB.DBServer.LoadAllSellingOptions();
                }
                return mSellingOptions;
            }
            set { mSellingOptions = value; }
        }

        public static List<SdlLookupElement> IssueReasons {
            get {
                if (mIssueReasons == null) {
                    mIssueReasons = SdlDB.DBServer.LoadAllIssueReasons();
                }
                return mIssueReasons;
            }
            set { mIssueReasons = value; }
        }

        /// <summary>
        /// ProductVolumes and ProductWeights are separate caches with separate loaders, so each is
        /// reset on its own.
        /// </summary>
        public static List<SdlLookupElement> ProductVolumes {
            get {
                if (mProductVolumes == null) {
                    mProductVolumes = SdlDB.DBServer.LoadAllProductVolumes();
                }
                return mProductVolumes;
            }
            set { mProductVolumes = value; }
        }

        public static List<SdlLookupElement> ProductWeights {
            get {
                if (mProductWeights == null) {
                    mProductWeights = SdlDB.DBServer.LoadAllProductWeights();
                }
                return mProductWeights;
            }
            set { mProductWeights = value; }
        }

        /// <summary>
        /// The Lu lookup properties from here on use Get... loaders instead of LoadAll..., but they
        /// cache in the same way.
        /// </summary>
        public static List<SdlLookupElement> LuLookupTitles {
            get {
                if (mLookupTitles == null) {
                    mLookupTitles = SdlDB.DBServer.GetLookupTitles();
                }
                return mLookupTitles;
            }
            set { mLookupTitles = value; }
        }

        /// <summary>
        /// A separate cache from LuLookupTitles, with its own loader, so resetting one title list
        /// leaves the other as it was.
        /// </summary>
        public static List<SdlLookupElement> LuLookupTitlesActive {
            get {
                if (mLookupTitlesActive == null) {
                    mLookupTitlesActive = SdlDB.DBServer.GetLookupTitlesActive();
                }
                return mLookupTitlesActive;
            }
            set { mLookupTitlesActive = value; }
        }

        public static List<SdlLookupElement> LuLookupPOSRevenueIDs {
            get {
                if (mLookupPOSRevenueIDs == null) {
                    mLookupPOSRevenueIDs = SdlDB.DBServer.GetLookupPOSRevenueIDs();
                }
                return mLookupPOSRevenueIDs;
            }
            set { mLookupPOSRevenueIDs = value; }
        }

        public static List<SdlLookupElement> LuLookupCCardTypes {
            get {
                if (mLookupCCardTypes == null) {
                    mLookupCCardTypes = SdlDB.DBServer.GetLookupCCardTypes();
                }
                return mLookupCCardTypes;
            }
            set { mLookupCCardTypes = value; }
        }

        public static List<SdlLookupElement> LuLookupRelationshipTypes {
            get {
                if (mLookupRelationshipTypes == null) {
                    mLookupRelationshipTypes = SdlDB.DBServer.GetLookupRelationshipTypes();
                }
                return mLookupRelationshipTypes;
            }
            set { mLookupRelationshipTypes = value; }
        }

        public static List<SdlLookupElement> LuLookupLanguages {
            get {
                if (mLookupLanguages == null) {
                    mLookupLanguages = SdlDB.DBServer.GetLookupLanguages();
                }
                return mLookupLanguages;
            }
            set { mLookupLanguages = value; }
        }

        public static List<SdlLookupElement> LuLookupBankAccountTypes {
            get {
                if (mLookupBankAccountTypes == null) {
                    mLookupBankAccountTypes = SdlDB.DBServer.GetLookupBankAccountTypes();
                }
                return mLookupBankAccountTypes;
            }
            set { mLookupBankAccountTypes = value; }
        }

        public static List<SdlLookupElement> LuLookupEthnicities {
            get {
                if (mLookupEthnicities == null) {
                    mLookupEthnicities = SdlDB.DBServer.GetLookupEthnicities();
                }
                return mLookupEthnicities;
            }
            set { mLookupEthnicities = value; }
        }

        public static List<SdlLookupElement> LuLookupReligions {
            get {
                if (mLookupReligions == null) {
                    mLookupReligions = SdlDB.DBServer.GetLookupReligions();
                }
                return mLookupReligions;
            }
            set { mLookupReligions = value; }
        }

        /// <summary>
        /// The field mLookupStatus, the loader GetLookupStatuses and this property all refer to
        /// this one cache, despite the singular and plural names.
        /// </summary>
        public static List<SdlLookupElement> LuLookupStatus {
            get {
                if (mLookupStatus == null) {
                    mLookupStatus = SdlDB.DBServer.GetLookupStatuses();
                }
                return mLookupStatus;
            }
            set { mLookupStatus = value; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Math.Round with two digits rounds a midpoint to even. So 0.004 and 0.005 both round to
        /// 0.00 and count as zero, while 0.006 and 0.015 round to 0.01 and 0.02 and do not.
        /// Negatives mirror this, so -0.005 is zero.
        /// </summary>
        public static bool IsZero(decimal pAmount) {
            return Math.Round(pAmount, 2) == 0;
        }

        /// <summary>
        /// Never returns null. When no cached entry has the ID, it builds a new AppSecurityInfo
        /// with that ID and an empty name, and this object is not stored. Two misses for the same
        /// ID therefore give two different objects.
        /// </summary>
        public static AppSecurityInfo GetAppSecurityInfo(int pSecurityID) {
            return AppSecurities.FirstOrDefault(A => A.mAppSecuretyID == pSecurityID) ?? new AppSecurityInfo { mAppSecuretyID = pSecurityID, mName = "" };
        }

        /// <summary>
        /// Looks the user up in the cached Users list and passes the match, or null when no user
        /// has that ID, to the overload below.
        /// </summary>
        public static string DisplayName(int pUserID) {
            return DisplayName(Users.FirstOrDefault(U => U.UserID == pUserID));
        }

        /// <summary>
        /// Returns UserName, or an empty string for a null user, so an unknown ID shows as blank
        /// text rather than failing.
        /// </summary>
        public static string DisplayName(SdlUser pUser) {
            return pUser == null ? "" : pUser.UserName;
        }

        /// <summary>
        /// Joins first name and surname with one space and trims the result, so a missing part
        /// leaves no stray space. Firstname "Ann" with an empty Surname gives "Ann", and a null
        /// Firstname with Surname "Smith" gives "Smith". An unknown ID gives an empty string.
        /// </summary>
        public static string GetUserFirstLastName(int pUserID) {
            SdlUser lUser = Users.FirstOrDefault(U => U.UserID == pUserID);
            return lUser == null ? "" : (lUser.Firstname + " " + lUser.Surname).Trim();
        }

        // the expense types that are paid like payments, for an SQL IN clause
        public static string GetExpensePayments() {
            // Collects the IDs of expense types flagged IsPayment, in list order.
            List<int> lIDs = ExpenseTypes.Where(T => T.IsPayment).Select(T => T.ExpenseTypeID).ToList();
            // Example: payment IDs 5 and 12 give "(5,12)". With none, the text is "(-1)", because
            // an empty "()" would make the IN clause invalid SQL; -1 is the same no-ID value that
            // SQLGetId returns.
            return "(" + (lIDs.Count > 0 ? string.Join(",", lIDs) : "-1") + ")";
        }

        /// <summary>
        /// Searches only the list passed in, not any cache here, and returns null when no currency
        /// has the ID. A null list makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        public static SdhCurrency GetCurrency(int pCurrencyID, List<SdhCurrency> pCurrencies) {
            return pCurrencies.FirstOrDefault(C => C.CurrencyID == pCurrencyID);
        }

        #endregion
    }
}
