-- Lordalia database schema: the tables and columns that Lordalia's SQL and the database server's loaders name.
-- A new database file gets these tables (see stubs/ and README.md).
CREATE TABLE SdTransactions (TransactionID INTEGER PRIMARY KEY AUTOINCREMENT, DateCreated DATETIME, DateEffective DATETIME, BankDate DATETIME, DateCashedUp DATETIME,
    CashUpNumber INTEGER, Reversed_CashUpNumber INTEGER, Cancel_TransactionID INTEGER, UserID INTEGER, ChargedByUserID INTEGER, ReservationID INTEGER, Conf_ReservationID INTEGER,
    AccountID INTEGER, PosTabID INTEGER, ProductID INTEGER, LevyID INTEGER, ExpenseTypeID INTEGER, PaymentTypeID INTEGER, Amount DECIMAL(19,4), Tax1 DECIMAL(19,4) DEFAULT 0,
    ForexCurrencyID INTEGER, ForexAmount DECIMAL(19,4), Comments TEXT);
CREATE TABLE SdPosTabs (PosTabID INTEGER PRIMARY KEY, Name TEXT, ExternalReservationID INTEGER, ExternalAccountID INTEGER);
CREATE TABLE SdlProducts (ProductID INTEGER PRIMARY KEY, Name TEXT, Description TEXT, ProductTypeID INTEGER, CategoryID2 INTEGER, CategoryID3 INTEGER, CategoryID4 INTEGER, CategoryID5 INTEGER);
CREATE TABLE SdlProductTypes (ProductTypeID INTEGER PRIMARY KEY, Name TEXT, IsActive BIT, ProductTypeType INTEGER);
CREATE TABLE SdlExpenseTypes (ExpenseTypeID INTEGER PRIMARY KEY, Name TEXT, IsPayment BIT);
CREATE TABLE SdlPaymentTypes (PaymentTypeID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE SxInvoiceTransaction (InvoiceID INTEGER, TransactionID INTEGER, IsCancelled BIT);
CREATE TABLE SXCashUps (CashUpNumber INTEGER, ConsolidatedCashUpNumber INTEGER, FloatReceived DECIMAL(19,4), Total DECIMAL(19,4));
CREATE TABLE SxUserAppSecurity (UserID INTEGER, AppSecuretyID INTEGER);
CREATE TABLE SdlUsers (UserID INTEGER PRIMARY KEY, UserName TEXT, Firstname TEXT, Surname TEXT, IsSuperUser BIT, CommPercOnPosSales REAL, CommPercOnAccomSales REAL,
    CommPercOnConfSales REAL, CommDeductCCPerc REAL, CommCalculateExclTaxes BIT, CommInclResExtras BIT, CommInclConfExtras BIT);
CREATE TABLE SdlVenues (VenueID INTEGER PRIMARY KEY, AccountID INTEGER, Name TEXT, PayGateCompanyID TEXT, Child1Text TEXT, Child2Text TEXT, Child3Text TEXT,
    ContactText1 TEXT, ContactText2 TEXT, ReservationText1 TEXT, ReservationText2 TEXT, ReservationText3 TEXT, ReservationText4 TEXT, CMSTimeArrive DATETIME,
    CMSTimeDepart DATETIME, TimeArrive DATETIME, TimeDepart DATETIME, AccountingCompanyName TEXT, CurrencySymbol TEXT, CurrencyNumber INTEGER, ActivateForeignCurrency BIT,
    ForeignCurrencyID INTEGER, TentativeText TEXT, DefaultRateNameID INTEGER, DefaultReservationRateNameID INTEGER, DefaultConferenceRateNameID INTEGER,
    ContactDatabaseName TEXT, PromptReason BIT, SurveyActive BIT, SurveyManualControl BIT, ConfDepositPercentage DECIMAL(19,4), DepositPercentage DECIMAL(19,4),
    AccountingSystem INTEGER, ManageByInvoiceControl BIT, BOSinCMS BIT, ServerNo INTEGER, VenueType INTEGER, AllowTransReverseAny BIT, AllowTransEditAny BIT,
    CommAutomate BIT, ActiveOutsInPOS BIT, SingleGroupContact BIT, PayNowID TEXT, IDPrefix TEXT, ReplicateOptionsMaster INTEGER, ReplicateOptionsSlave1 INTEGER,
    ReplicateOptionsSlave2 INTEGER, DefaultCMSCalenderView INTEGER, CalendarDisplay INTEGER, ForceDayEndDays INTEGER, AllowSMSWebservice BIT, InterfaceUserID INTEGER,
    VATRegNo TEXT, AutoCancelReservations BIT, CMSAutomateConfChg BIT, AllocateSupervisorPaymentsToWaiter BIT, NightsBridgeBBID TEXT);
CREATE TABLE SdlCurrencies (CurrencyID INTEGER PRIMARY KEY, Symbol TEXT);
CREATE TABLE SdlContacts (ContactID INTEGER PRIMARY KEY, Title TEXT, Surname TEXT);
CREATE TABLE SdReservations (ReservationID INTEGER PRIMARY KEY, ContactID INTEGER);
CREATE TABLE SdlAccounts (AccountID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE SdlAccountTypes (AccountTypeID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE SdlAppSecurities (AppSecuretyID INTEGER PRIMARY KEY, Name TEXT);
CREATE TABLE SdlInterfaces (CRSAddress TEXT);
CREATE TABLE SdlTerminals (TerminalNo INTEGER PRIMARY KEY);
CREATE TABLE SdlPOSRateRules (RateRuleID INTEGER PRIMARY KEY, TerminalNo INTEGER, IsActive BIT);
CREATE TABLE SdlModifierRules (ModifierRuleID INTEGER PRIMARY KEY, IsActive BIT);
CREATE TABLE SdAutomateEntries (AutomateEntryID INTEGER PRIMARY KEY);
-- the tables in which this database keeps its accounts and contacts
CREATE TABLE SdlSystem (AccountTableName TEXT, ContactTableName TEXT, ShareContactDatabase BIT);
INSERT INTO SdlSystem VALUES ('SdlAccounts', 'SdlContacts', 0);
-- lookup lists
CREATE TABLE LuTitles (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER, IsActive BIT);
CREATE TABLE LuReservationReasons (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuMealCategories (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuResTypes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuContactText1s (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuContactText2s (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuMarketCategories (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuReservationText3s (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuCurrencyCodes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuBudgets (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuPaymentDevices (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuProductStatuses (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuReservationStatuses (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuReferals (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuLevies (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuTaxes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuCountries (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuContactTypes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuRateNames (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuInvoiceLayouts (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuSubCategories (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuStorageAreas (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuPredefinedTables (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuSellingOptions (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuIssueReasons (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuProductVolumes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuProductWeights (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuPOSRevenueIDs (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuCCardTypes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuRelationshipTypes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuLanguages (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuBankAccountTypes (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuEthnicities (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuReligions (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
CREATE TABLE LuStatuses (ID INTEGER PRIMARY KEY, name TEXT, val INTEGER);
