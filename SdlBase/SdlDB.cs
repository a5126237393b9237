/*
 * Serves as the static hub for database access: DBServer holds the service client that SdlCache's
 * getters call, and CurrentApp and PMS2WEB are shared by the whole process. The SQLGet helpers
 * turn raw column values into typed ones and map null and DBNull to fixed defaults (0, -1, empty
 * text, DateTime.MinValue). WriteLog appends time-stamped lines to a log file in the application
 * folder.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;

namespace SdlBase {
    public static class SdlDB {
        public enum LogType {
            System
        }

        public static LordaliaWCFClient DBServer;
        public static ShAppTypes CurrentApp;
        public static SdlBase.PMS2WEB.PMS2WEBService PMS2WEB = new SdlBase.PMS2WEB.PMS2WEBService();
        private static readonly object mLogLock = new object();

        /// <summary>
        /// Takes the first table only. A set with no tables fails with an exception instead of
        /// returning null.
        /// </summary>
        public static DataTable GetDataSetTable(DataSet pDataSet) {
            return pDataSet.Tables[0];
        }

        public static decimal SQLGetDecimal(object pValue) {
            return isNull(pValue) ? 0 : Convert.ToDecimal(pValue, CultureInfo.InvariantCulture);
        }

        // -1 for no ID: callers test for an ID above 0
        public static int SQLGetId(object pValue) {
            return isNull(pValue) ? -1 : Convert.ToInt32(pValue, CultureInfo.InvariantCulture);
        }

        public static string SQLGetString(object pValue) {
            return isNull(pValue) ? "" : Convert.ToString(pValue, CultureInfo.InvariantCulture);
        }

        // a DATETIME column gives a DateTime, the same value through a sub-select gives text
        public static DateTime SQLGetDateTime(object pValue) {
            if (isNull(pValue)) {
                return DateTime.MinValue;
            }
            // Text is parsed with the invariant culture, so text in a form that culture cannot
            // read throws FormatException.
            return pValue is DateTime ? (DateTime)pValue : DateTime.Parse(pValue.ToString(), CultureInfo.InvariantCulture);
        }

        public static string SQLBoolean(bool pValue) {
            return pValue ? "1" : "0";
        }

        public static void WriteLog(Exception pException) {
            WriteLog(pException.ToString(), LogType.System);
        }

        public static void WriteLog(string pMessage, LogType pType) {
            // The lock stops lines written by concurrent threads of this process from interleaving
            // in the file.
            lock (mLogLock) {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lordalia.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + pType + ": " + pMessage + Environment.NewLine);
            }
        }

        private static bool isNull(object pValue) {
            return pValue == null || pValue == DBNull.Value;
        }
    }
}
