-- Sample data for the example program: a small lodge with a restaurant, run on the database server stand-in.
-- Users: 1 Ada (super user), 2 Ben (10% commission on POS sales, less 2% of card payments), 3 Cara.
-- Cash-up 1 (Ben) and 2 (Cara) are saved, both grouped in consolidated cash-up 100; Ben and Cara have pending transactions.
INSERT INTO SdlVenues (VenueID, AccountID, Name, AccountingCompanyName, CurrencySymbol, CurrencyNumber, ForceDayEndDays, InterfaceUserID, NightsBridgeBBID,
    AllowSMSWebservice, TimeArrive, TimeDepart, DepositPercentage, AllocateSupervisorPaymentsToWaiter, VATRegNo)
    VALUES (3, 40, 'Main Lodge', 'Lodge Holdings', 'R', 710, 2, 1, 'NB-77', 1, '2000-01-01 14:00:00', '2000-01-01 10:00:00', 12.5, 1, '4120001234');
INSERT INTO SdlVenues (VenueID, AccountID, Name, AccountingCompanyName, ForceDayEndDays) VALUES (4, 41, 'Bush Camp', 'Bush Camp Trading', 5);
INSERT INTO SdlInterfaces VALUES ('https://crs.lordalia.example/pms2web.asmx');
INSERT INTO SdlUsers (UserID, UserName, Firstname, Surname, IsSuperUser, CommPercOnPosSales, CommDeductCCPerc, CommCalculateExclTaxes)
    VALUES (1, 'ada', 'Ada', 'Admin', 1, 0, 0, 0), (2, 'ben', 'Ben', 'Botha', 0, 10, 2, 0), (3, 'cara', 'Cara', 'Cele', 0, 0, 0, 0);
INSERT INTO SdlAccountTypes VALUES (1, 'Guest'), (2, 'POS'), (5, 'DRM'), (6, 'CRM'), (7, 'TIME'), (12, 'BDG');
INSERT INTO SdlAppSecurities VALUES (100, 'Cash Up'), (101, 'Reverse Transactions');
INSERT INTO SxUserAppSecurity VALUES (2, 100);
INSERT INTO SdlTerminals VALUES (1), (2);
INSERT INTO SdlPOSRateRules VALUES (1, 1, 1), (2, 2, 1), (3, 2, 1), (4, 2, 0);
INSERT INTO SdlModifierRules VALUES (1, 1), (2, 0);
INSERT INTO SdAutomateEntries VALUES (1);
INSERT INTO SdlCurrencies VALUES (1, '$'), (2, '€');
INSERT INTO LuCountries VALUES (1, 'South Africa', 1), (2, 'Namibia', 2);
INSERT INTO LuBudgets VALUES (1, 'Rooms', 1), (2, 'Restaurant', 2);
INSERT INTO LuTitles VALUES (1, 'Mr', 1, 1), (2, 'Mrs', 2, 1), (3, 'Dr', 3, 0);
INSERT INTO LuLevies VALUES (1, 'Tourism Levy', 1);
INSERT INTO LuReservationStatuses VALUES (1, 'Provisional', 1), (2, 'Confirmed', 2);
INSERT INTO SdlProductTypes VALUES (1, 'Food', 1, 0), (2, 'Drinks', 1, 0), (3, 'Rooms', 1, 1);
INSERT INTO SdlProducts (ProductID, Name, Description, ProductTypeID) VALUES (1, 'Burger', 'Beef', 1), (2, 'Beer', 'Draught', 2), (3, 'Room', 'Double', 3);
INSERT INTO SdlExpenseTypes VALUES (5, 'Discount', 0), (6, 'Rounding', 1), (7, 'Breakages', 0), (10, 'Commission POS', 0), (11, 'Commission Reservations', 0),
    (12, 'Commission Conference', 0), (13, 'Gratuity Cheque', 0), (14, 'Gratuity Cash', 0), (15, 'Gratuity EFT', 0), (16, 'Gratuity Voucher', 0);
INSERT INTO SdlPaymentTypes VALUES (1, 'Cash'), (2, 'Credit Card'), (3, 'Voucher'), (4, 'Cheque'), (8, 'Bank Deposit'), (9, 'EFT'), (17, 'Amex'), (20, 'Pay Out');
INSERT INTO SdlContacts VALUES (600, 'Mrs', 'Smith');
INSERT INTO SdReservations VALUES (500, 600);
INSERT INTO SdlAccounts VALUES (40, 'Acme Ltd'), (41, 'Bush Camp Trading');
INSERT INTO SdPosTabs (PosTabID, Name) VALUES (1, 'Table 1'), (2, 'Room 12'), (3, 'Acme Tab'), (4, 'Table 4'), (5, 'Table 5'), (6, 'Bar');
INSERT INTO SdPosTabs VALUES (7, 'Lodge 7 (booked online)', 9001, NULL);

-- cash-up 1: Ben
INSERT INTO SdTransactions (TransactionID, DateCreated, DateEffective, DateCashedUp, CashUpNumber, UserID, PosTabID, ProductID, LevyID, ExpenseTypeID, PaymentTypeID, Amount, Comments) VALUES
    (1, '2026-12-01 12:00:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, 1, NULL, NULL, NULL, 150, 'Lunch'),
    (2, '2026-12-01 12:05:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, 2, NULL, NULL, NULL, 40, ''),
    (3, '2026-12-01 12:05:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, 1, NULL, NULL, 5, ''),
    (4, '2026-12-01 12:10:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 2, 3, NULL, NULL, NULL, 900, 'Room 12'),
    (5, '2026-12-01 12:15:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 3, 2, NULL, NULL, NULL, 60, 'Staff party'),
    (6, '2026-12-01 12:20:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, 5, NULL, -15, 'Loyalty'),
    (7, '2026-12-01 12:25:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, NULL, 1, -100, ''),
    (8, '2026-12-01 12:25:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, NULL, 2, -50, ''),
    (9, '2026-12-01 12:25:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, NULL, 17, -20, ''),
    (10, '2026-12-01 12:25:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, NULL, 9, -10, ''),
    (11, '2026-12-01 12:25:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, 6, NULL, -5, ''),
    (12, '2026-12-01 12:25:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, NULL, 3, -15, ''),
    (13, '2026-12-01 13:00:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, NULL, NULL, NULL, NULL, 20, 30, 'Ice'),
    (14, '2026-12-01 13:05:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 1, NULL, NULL, 14, NULL, 12, 'Tip'),
    (15, '2026-12-01 13:10:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 2, NULL, NULL, NULL, 2, -900, 'Room 12'),
    (16, '2026-12-01 13:15:00', '2026-12-01 00:00:00', '2026-12-01 18:00:00', 1, 2, 7, 1, NULL, NULL, NULL, 80, '');
UPDATE SdTransactions SET Tax1 = 19.5 WHERE TransactionID = 1;
UPDATE SdTransactions SET ChargedByUserID = 3 WHERE TransactionID = 2;
UPDATE SdTransactions SET ReservationID = 500 WHERE TransactionID IN (4, 15);
UPDATE SdTransactions SET AccountID = 40 WHERE TransactionID = 5;
UPDATE SdTransactions SET ForexCurrencyID = 1, ForexAmount = -5.5 WHERE TransactionID = 7;
UPDATE SdTransactions SET BankDate = '2026-12-02 00:00:00' WHERE TransactionID = 10;
INSERT INTO SxInvoiceTransaction VALUES (7001, 1, 0), (7000, 2, 1);

-- cash-up 2: Cara
INSERT INTO SdTransactions (TransactionID, DateCreated, DateEffective, DateCashedUp, CashUpNumber, UserID, PosTabID, ProductID, PaymentTypeID, Amount, Comments) VALUES
    (20, '2026-12-01 14:00:00', '2026-12-01 00:00:00', '2026-12-01 18:30:00', 2, 3, 4, 1, NULL, 100, ''),
    (21, '2026-12-01 14:10:00', '2026-12-01 00:00:00', '2026-12-01 18:30:00', 2, 3, 4, NULL, 1, -100, '');
INSERT INTO SXCashUps VALUES (1, 100, 500, 510), (2, 100, 200, 190);

-- pending: Ben, with a beer that was reversed
INSERT INTO SdTransactions (TransactionID, DateCreated, DateEffective, UserID, PosTabID, ProductID, LevyID, ExpenseTypeID, PaymentTypeID, Amount, Cancel_TransactionID, Comments) VALUES
    (30, '2026-12-02 12:00:00', '2026-12-02 00:00:00', 2, 5, 1, NULL, NULL, NULL, 200, NULL, ''),
    (31, '2026-12-02 12:00:00', '2026-12-02 00:00:00', 2, 5, 2, NULL, NULL, NULL, 50, NULL, ''),
    (32, '2026-12-02 12:00:00', '2026-12-02 00:00:00', 2, 5, NULL, 1, NULL, NULL, 10, NULL, ''),
    (33, '2026-12-02 12:05:00', '2026-12-02 00:00:00', 2, 5, NULL, NULL, 5, NULL, -20, NULL, ''),
    (34, '2026-12-02 12:05:00', '2026-12-02 00:00:00', 2, 5, NULL, NULL, 7, NULL, -10, NULL, 'Broken glass'),
    (35, '2026-12-02 12:10:00', '2026-12-02 00:00:00', 2, 5, NULL, NULL, NULL, 1, -140, NULL, ''),
    (36, '2026-12-02 12:10:00', '2026-12-02 00:00:00', 2, 5, NULL, NULL, NULL, 2, -100, NULL, ''),
    (37, '2026-12-02 12:20:00', '2026-12-02 00:00:00', 2, 5, 2, NULL, NULL, NULL, 30, 38, 'Wrong table'),
    (38, '2026-12-02 12:21:00', '2026-12-02 00:00:00', 2, 5, 2, NULL, NULL, NULL, -30, 37, 'Wrong table');
UPDATE SdTransactions SET Tax1 = 26 WHERE TransactionID = 30;

-- pending: Cara
INSERT INTO SdTransactions (TransactionID, DateCreated, DateEffective, UserID, PosTabID, ProductID, PaymentTypeID, Amount, Comments) VALUES
    (40, '2026-12-02 13:00:00', '2026-12-02 00:00:00', 3, 6, 2, NULL, 20, ''),
    (41, '2026-12-02 13:00:00', '2026-12-02 00:00:00', 3, 6, NULL, 1, -20, '');
