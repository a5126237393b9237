using System;
using System.IO;
using System.Windows.Forms;
using SdlBase;
using SdlBase.LordaliaWCF;
using SharedUtils;

namespace LordaliaExample {
    // plays the host program's part: opens the cash-up screen on a database file,
    // which is created from the schema and filled with SampleData.sql when it does not exist yet
    static class Program {
        [STAThread]
        static int Main(string[] pArgs) {
            if (pArgs.Length < 3) {
                Console.Error.WriteLine("usage: LordaliaExample.exe <database file> <user ID> <cash-up ID, -1: pending> [consolidated]");
                return 1;
            }
            bool lIsNew = !File.Exists(pArgs[0]);
            SdlDB.DBServer = new LordaliaWCFClient(pArgs[0]);
            if (lIsNew) {
                SdlDB.DBServer.SetDataSet2(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.sql")), null);
            }
            new SdlCache(true);
            int lUserID = int.Parse(pArgs[1]);
            SdlCache.ActivateUser(lUserID);
            Application.Run(new SuhCashUp(lUserID, int.Parse(pArgs[2]), pArgs.Length > 3 && pArgs[3] == "consolidated"));
            return 0;
        }
    }
}
