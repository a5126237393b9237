// Stand-in for the client of the LordaliaWCF service, which runs the product's SQL Server database.
// Neither can be had here: this class keeps the data in one SQLite file and does each call's work with SQL on it
// (see README.md). It holds only the members that Lordalia's code calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;
using SdlBase.LordaliaWCF.Vars;

namespace SdlBase.LordaliaWCF {
    public class LordaliaWCFClient {
        public const string SchemaFileName = "LordaliaSchema.sql";
        private string mConnectionString;

        // a database file that does not exist yet gets its tables from the schema file beside the program
        public LordaliaWCFClient(string pDatabaseFile) {
            bool lIsNew = !File.Exists(pDatabaseFile);
            mConnectionString = "Data Source=" + pDatabaseFile + ";Version=3;Default Timeout=30";
            if (lIsNew) {
                SetDataSet2(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SchemaFileName)), null);
            }
        }

        #region SQL

        public DataSet GetDataSet1(string pSql) {
            DataSet lSet = new DataSet();
            lSet.Tables.Add(query(pSql, null));
            return lSet;
        }

        public void SetDataSet2(string pSql, List<DBParam> pParams) {
            using (SqliteConnection lConn = open())
            using (SqliteCommand lCmd = command(lConn, pSql, pParams)) {
                lCmd.ExecuteNonQuery();
            }
        }

        public int CountRows(string pTable, string pWhere) {
            return Convert.ToInt32(scalar("SELECT COUNT(*) FROM " + pTable + " " + pWhere));
        }

        // a server-side procedure that repairs rates; the stand-in keeps no rates to repair
        public void SetDataSetStoredProcedure1(string pProcedure) {
        }

        #endregion

        #region Typed loaders

        public SdlInterface LoadInterfaces() {
            return load<SdlInterface>("SELECT * FROM SdlInterfaces").FirstOrDefault() ?? new SdlInterface();
        }
        public List<SdlVenueInfo> LoadAllVenues() { return load<SdlVenueInfo>("SELECT * FROM SdlVenues ORDER BY VenueID"); }
        public List<SdlUser> LoadAllUsers() { return load<SdlUser>("SELECT * FROM SdlUsers ORDER BY UserID"); }
        public SdlUser LoadUser(int pUserID) {
            return load<SdlUser>("SELECT * FROM SdlUsers WHERE UserID=" + pUserID).FirstOrDefault();
        }
        public List<SdlExpenseType> LoadAllExpenseTypes() { return load<SdlExpenseType>("SELECT * FROM SdlExpenseTypes ORDER BY ExpenseTypeID"); }
        public List<SdlAccountType> LoadAllAccountTypes() { return load<SdlAccountType>("SELECT * FROM SdlAccountTypes ORDER BY AccountTypeID"); }
        public List<SdhCurrency> LoadAllCurrencies() { return load<SdhCurrency>("SELECT * FROM SdlCurrencies ORDER BY CurrencyID"); }
        public List<SdhTerminal> LoadAllTerminals() { return load<SdhTerminal>("SELECT * FROM SdlTerminals ORDER BY TerminalNo"); }
        public List<AutomateEntry> LoadAutomateEntries() { return load<AutomateEntry>("SELECT * FROM SdAutomateEntries"); }
        public List<Table> LoadAllDatabaseTables() { return load<Table>("SELECT name FROM sqlite_master WHERE type='table'"); }
        public List<AppSecurityInfo> LoadAllAppSecurities() {
            return load<AppSecurityInfo>("SELECT AppSecuretyID AS mAppSecuretyID, Name AS mName FROM SdlAppSecurities ORDER BY AppSecuretyID");
        }
        public List<SdlPOSRateRules> LoadAllPOSRateRules(bool pIncludeInactive, int pTerminalNo) {
            return load<SdlPOSRateRules>("SELECT * FROM SdlPOSRateRules WHERE TerminalNo=" + pTerminalNo + (pIncludeInactive ? "" : " AND IsActive=1"));
        }
        public List<SdlModifierRules> LoadAllModifierRules(bool pIncludeInactive) {
            return load<SdlModifierRules>("SELECT * FROM SdlModifierRules" + (pIncludeInactive ? "" : " WHERE IsActive=1"));
        }

        public List<SdlLookupElement> LoadAllProductTypes1() { return lookup("SdlProductTypes", "ProductTypeID", "Name"); }
        public List<SdlLookupElement> LoadAllProducts() { return lookup("SdlProducts", "ProductID", "Name"); }
        public List<SdlLookupElement> LoadAllPaymentTypes() { return lookup("SdlPaymentTypes", "PaymentTypeID", "Name"); }
        public List<SdlLookupElement> LoadAllAccounts() { return lookup(GetAccountTableName(), "AccountID", "Name"); }
        public List<SdlLookupElement> LoadAllReservationReasons() { return lookup("LuReservationReasons"); }
        public List<SdlLookupElement> LoadAllMealCategory() { return lookup("LuMealCategories"); }
        public List<SdlLookupElement> LoadAllResTypes() { return lookup("LuResTypes"); }
        public List<SdlLookupElement> LoadAllContactText1s() { return lookup("LuContactText1s"); }
        public List<SdlLookupElement> LoadAllContactText2s() { return lookup("LuContactText2s"); }
        public List<SdlLookupElement> LoadAllMarketCategories() { return lookup("LuMarketCategories"); }
        public List<SdlLookupElement> LoadAllReservationText3s() { return lookup("LuReservationText3s"); }
        public List<SdlLookupElement> LoadAllCurrencyCodes() { return lookup("LuCurrencyCodes"); }
        public List<SdlLookupElement> LoadAllBudgets() { return lookup("LuBudgets"); }
        public List<SdlLookupElement> LoadAllPaymentDevices() { return lookup("LuPaymentDevices"); }
        public List<SdlLookupElement> LoadAllProductStatuses() { return lookup("LuProductStatuses"); }
        public List<SdlLookupElement> LoadAllReservationStatuses() { return lookup("LuReservationStatuses"); }
        public List<SdlLookupElement> LoadAllReferals1() { return lookup("LuReferals"); }
        public List<SdlLookupElement> LoadAllLevies() { return lookup("LuLevies"); }
        public List<SdlLookupElement> LoadAllTaxes() { return lookup("LuTaxes"); }
        public List<SdlLookupElement> LoadAllCountries() { return lookup("LuCountries"); }
        public List<SdlLookupElement> LoadAllContactTypes() { return lookup("LuContactTypes"); }
        public List<SdlLookupElement> LoadAllRateNames() { return lookup("LuRateNames"); }
        public List<SdlLookupElement> LoadInvoiceLayout() { return lookup("LuInvoiceLayouts"); }
        public List<SdlLookupElement> LoadAllSubCategories() { return lookup("LuSubCategories"); }
        public List<SdlLookupElement> LoadAllStorageAreas() { return lookup("LuStorageAreas"); }
        public List<SdlLookupElement> LoadAllPredefinedTables() { return lookup("LuPredefinedTables"); }
        public List<SdlLookupElement> LoadAllSellingOptions() { return lookup("LuSellingOptions"); }
        public List<SdlLookupElement> LoadAllIssueReasons() { return lookup("LuIssueReasons"); }
        public List<SdlLookupElement> LoadAllProductVolumes() { return lookup("LuProductVolumes"); }
        public List<SdlLookupElement> LoadAllProductWeights() { return lookup("LuProductWeights"); }
        public List<SdlLookupElement> GetLookupTitles() { return lookup("LuTitles"); }
        public List<SdlLookupElement> GetLookupTitlesActive() { return load<SdlLookupElement>("SELECT ID, name, val FROM LuTitles WHERE IsActive=1 ORDER BY ID"); }
        public List<SdlLookupElement> GetLookupPOSRevenueIDs() { return lookup("LuPOSRevenueIDs"); }
        public List<SdlLookupElement> GetLookupCCardTypes() { return lookup("LuCCardTypes"); }
        public List<SdlLookupElement> GetLookupRelationshipTypes() { return lookup("LuRelationshipTypes"); }
        public List<SdlLookupElement> GetLookupLanguages() { return lookup("LuLanguages"); }
        public List<SdlLookupElement> GetLookupBankAccountTypes() { return lookup("LuBankAccountTypes"); }
        public List<SdlLookupElement> GetLookupEthnicities() { return lookup("LuEthnicities"); }
        public List<SdlLookupElement> GetLookupReligions() { return lookup("LuReligions"); }
        public List<SdlLookupElement> GetLookupStatuses() { return lookup("LuStatuses"); }

        #endregion

        #region Users, contacts and accounts

        // the product's module licence check: the stand-in has no licence server and always refuses
        public bool MayExecuteApp(int pAppID) {
            return false;
        }

        // the server notes the active user of its session; the stand-in keeps no sessions
        public void ActivateUser(int pUserID) {
        }

        public string GetAccountTableName() { return Convert.ToString(scalar("SELECT AccountTableName FROM SdlSystem")); }
        public string GetContactTableName() { return Convert.ToString(scalar("SELECT ContactTableName FROM SdlSystem")); }
        public bool ShareContactDataBase() { return Convert.ToBoolean(scalar("SELECT ShareContactDatabase FROM SdlSystem") ?? false); }

        public int GetContactID(int pReservationID) {
            return Convert.ToInt32(scalar("SELECT ContactID FROM SdReservations WHERE ReservationID=" + pReservationID) ?? -1);
        }
        public string GetContactTitleSurname(int pContactID) {
            return Convert.ToString(scalar("SELECT ifnull(Title || ' ', '') || Surname FROM " + GetContactTableName() + " WHERE ContactID=" + pContactID));
        }
        public string GetAccountName(int pAccountID) {
            return Convert.ToString(scalar("SELECT Name FROM " + GetAccountTableName() + " WHERE AccountID=" + pAccountID));
        }

        #endregion

        #region Transactions

        public SdhTransaction LoadTransaction(TransactionTypes pType) {
            return new SdhTransaction { TransactionID = -1, PaymentTypeID = -1, ExpenseTypeID = -1 };
        }

        // a new transaction is pending (no cash-up number) and dated now; IDs of 0 or less are stored as none
        public void SaveNewTransaction(ref SdhTransaction pTran, int pReservationID, int pAccountID, int pPosTabID, int pConfReservationID, bool pEffectiveToday, int pByUserID) {
            DateTime lNow = DateTime.Now;
            object[] lValues = { lNow, pEffectiveToday ? lNow.Date : lNow, pTran.UserID, pByUserID != pTran.UserID ? pByUserID : -1, pReservationID, pAccountID, pPosTabID, pConfReservationID, pTran.PaymentTypeID, pTran.ExpenseTypeID, pTran.Amount, pTran.Comments };
            using (SqliteConnection lConn = open())
            using (SqliteCommand lCmd = new SqliteCommand("INSERT INTO SdTransactions (DateCreated, DateEffective, UserID, ChargedByUserID, ReservationID, AccountID, PosTabID, Conf_ReservationID, PaymentTypeID, ExpenseTypeID, Amount, Comments) " +
                                                          "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)", lConn)) {
                for (int i = 0; i < lValues.Length; i++) {
                    lCmd.Parameters.AddWithValue("@p" + i, lValues[i] is int && (int)lValues[i] <= 0 ? DBNull.Value : lValues[i]);
                }
                lCmd.ExecuteNonQuery();
                lCmd.CommandText = "SELECT last_insert_rowid()";
                lCmd.Parameters.Clear();
                pTran.TransactionID = Convert.ToInt32(lCmd.ExecuteScalar());
            }
        }

        #endregion

        #region Helpers

        private SqliteConnection open() {
            SqliteConnection lConn = new SqliteConnection(mConnectionString);
            lConn.Open();
            return lConn;
        }

        private SqliteCommand command(SqliteConnection pConn, string pSql, List<DBParam> pParams) {
            SqliteCommand lCmd = new SqliteCommand(toSQLite(pSql), pConn);
            if (pParams != null) {
                foreach (DBParam lParam in pParams) {
                    lCmd.Parameters.Add(new SqliteParameter(lParam.Name, lParam.DBType) { Value = lParam.Value ?? DBNull.Value });
                }
            }
            return lCmd;
        }

        // the T-SQL that Lordalia writes, in SQLite's words
        private static string toSQLite(string pSql) {
            string lSql = Regex.Replace(pSql, @"\bTOP\s+\d+\s", "", RegexOptions.IgnoreCase);
            lSql = Regex.Replace(lSql, @"\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            lSql = Regex.Replace(lSql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            lSql = Regex.Replace(lSql, @"\+\s*(?=')|(?<=')\s*\+", " || ");
            return Regex.Replace(lSql, @"(?<=\b\d+)(AND|OR)\b", " $1");
        }

        // every value as the database gives it: a column may hold numbers of more than one kind
        private DataTable query(string pSql, List<DBParam> pParams) {
            using (SqliteConnection lConn = open())
            using (SqliteCommand lCmd = command(lConn, pSql, pParams))
            using (SqliteDataReader lReader = lCmd.ExecuteReader()) {
                DataTable lTable = new DataTable();
                for (int i = 0; i < lReader.FieldCount; i++) {
                    string lName = lReader.GetName(i);
                    lTable.Columns.Add(lTable.Columns.Contains(lName) ? lName + i : lName, typeof(object));
                }
                while (lReader.Read()) {
                    object[] lValues = new object[lReader.FieldCount];
                    lReader.GetValues(lValues);
                    lTable.Rows.Add(lValues);
                }
                return lTable;
            }
        }

        private object scalar(string pSql) {
            DataTable lTable = query(pSql, null);
            return lTable.Rows.Count > 0 && lTable.Rows[0][0] != DBNull.Value ? lTable.Rows[0][0] : null;
        }

        // fills each row's contract by column name
        private List<T> load<T>(string pSql) where T : new() {
            List<T> lList = new List<T>();
            foreach (DataRow lRow in query(pSql, null).Rows) {
                object lItem = new T();
                foreach (DataColumn lColumn in lRow.Table.Columns) {
                    PropertyInfo lProperty = typeof(T).GetProperty(lColumn.ColumnName);
                    FieldInfo lField = typeof(T).GetField(lColumn.ColumnName);
                    if (lRow[lColumn] == DBNull.Value) {
                        continue;
                    }
                    if (lProperty != null) {
                        lProperty.SetValue(lItem, Convert.ChangeType(lRow[lColumn], lProperty.PropertyType));
                    } else if (lField != null) {
                        lField.SetValue(lItem, Convert.ChangeType(lRow[lColumn], lField.FieldType));
                    }
                }
                lList.Add((T)lItem);
            }
            return lList;
        }

        private List<SdlLookupElement> lookup(string pTable, string pID = "ID", string pName = "name") {
            return load<SdlLookupElement>("SELECT " + pID + " AS ID, " + pName + " AS name, " + (pID == "ID" ? "val" : pID) + " AS val FROM " + pTable + " ORDER BY " + pID);
        }

        #endregion
    }
}
