using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using DAL;
using PublicPara;
using Xunit;

// SystemCls is static state shared by every test
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PublicPara.Tests
{
    /// <summary>
    /// Files a run of the program leaves in its folder, and the settings a first run writes.
    /// </summary>
    static class TestFiles
    {
        public static string InFolder(string name) { return Path.Combine(Application.StartupPath, name); }

        /// <summary>Removes every file a previous test wrote; set/devt.set stays.</summary>
        public static void Reset()
        {
            foreach (string dir in new[] { "wi", "adjust", "data", "log", "print" })
                if (Directory.Exists(InFolder(dir))) Directory.Delete(InFolder(dir), true);
            foreach (string file in new[] { "set/system.set", "set/p.set", "set/sc.set", "set/user.set", "histroyhistroy.wi", "debugdataset.ini", "operation.ini" })
                File.Delete(InFolder(file));
            SystemCls.DispatchPara.IsRemoteControl = false;
            SystemCls.DispatchPara.IsTotalCapacityControl = false;
        }

        /// <summary>The first column of a query's rows.</summary>
        public static object[] Column(string file, string sql)
        {
            return SQLiteHelp.ExecuteDataTable(file, sql).Rows.Cast<DataRow>().Select(r => r[0]).ToArray();
        }

        public static Device NewDevice(int index, string listNumber)
        {
            return new Device { IndexNumber = index, ListNumber = listNumber, IP = IPAddress.Loopback, Port = 5000 + index, Visible = true, RemoteNumber = "R" + index, ConnectType = "TCP" };
        }

        /// <summary>
        /// InitPara, then what a first run stores through the DAOs: a device of each control type
        /// (FM-8: 0, CT-4: 1), the display layout, dispatch and server rows, a flow set and a stop code.
        /// </summary>
        public static void FirstRun()
        {
            Reset();
            SystemCls.InitPara();
            DeviceInfoDAO.TableCreate();
            DeviceInfoDAO.Add(new[] { NewDevice(1, "1-1"), NewDevice(2, "1-2") }, new[] { "FM-8", "CT-4" });
            DeviceDisplyDAO.TableCreate();
            DeviceDisplyDAO.Add(2, 3, 4);
            DispatchInfoDAO.TableCreate();
            SystemCls.DispatchPara.LocalIP = IPAddress.Loopback;
            SystemCls.DispatchPara.LocalPort = 6000;
            SystemCls.DispatchPara.RemoteIP = IPAddress.Loopback;
            SystemCls.DispatchPara.RemotePort = 6001;
            SystemCls.DispatchPara.PCTag = "PC1";
            SystemCls.DispatchPara.DeviceType = "FM-8";
            DispatchInfoDAO.Add(false);
            ServerInfoDAO.TableCreate();
            SystemCls.ServerSQLPara.ServerName = "localhost";
            SystemCls.ServerSQLPara.DBName = "flows";
            SystemCls.ServerSQLPara.UserName = "user";
            SystemCls.ServerSQLPara.Password = "pa'ss";
            SystemCls.ServerSQLPara.HaveDB = "0";
            ServerInfoDAO.Add();

            ProcessListDAO.TableCreate();
            FlowListDAO.TableCreate();
            SQLiteHelp.ExecuteNonQuery(SystemCls.ProcessSetFile, "insert into processlist (processname) values(@p0)", "Formation");
            SQLiteHelp.ExecuteNonQuery(SystemCls.ProcessSetFile, "insert into flowlist (processname,flowname,flowinfo) values(@p0,@p1,@p2)", "Formation", "Charge", "");
            SQLiteHelp.ExecuteNonQuery(SystemCls.ProcessSetFile, "insert into flowlist (processname,flowname,flowinfo) values(@p0,@p1,@p2)", "Formation", "Discharge", "");
            StopCodeDAO.TableCreate();
            SQLiteHelp.ExecuteNonQuery(SystemCls.StopCodeFile, "insert into stopcode (code,chinese,english) values(@p0,@p1,@p2)", 3, "过压", "Over voltage");
        }
    }
}
