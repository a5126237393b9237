using System;
using System.IO;
using SdlBase;
using SdlBase.LordaliaWCF;
using Xunit;

// SdlCache and SdlDB are static: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lordalia.Tests {
    public static class TestDatabase {
        // a new database file from the schema, filled with the example's sample data, as the database server
        public static LordaliaWCFClient Create() {
            // A new file per call, so no test sees another test's data.
            string lFile = Path.Combine(Path.GetTempPath(), "lordalia-test-" + Guid.NewGuid().ToString("N") + ".db");
            SdlDB.DBServer = new LordaliaWCFClient(lFile);
            // SampleData.sql is read from the folder of the test assembly.
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.sql")));
            return SdlDB.DBServer;
        }

        public static void Execute(string pSql) {
            SdlDB.DBServer.SetDataSet2(pSql, null);
        }
    }
}
