/*
 * Loads process and flow lists from a live PostgreSQL database during start-up. Server opens one
 * Npgsql connection per call and runs its statements in order, so a drop, create and insert script
 * builds the server tables before the test starts. StartWithServer stores the server row and a
 * remote-control dispatch row in the local settings, then clears the in-memory server name, so
 * GetSetPara has to read the host back from the settings file.
 */
using System.Linq;
using DAL;
using FlowPara;
using Npgsql;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    /// <summary>
    /// Flow sets from the server: the PostgreSQL role and database that .ci/run creates on this machine.
    /// </summary>
    public class ServerTests
    {
        /// <summary>
        /// The same four values build the connection string in Server and the server row that
        /// StartWithServer stores.
        /// </summary>
        const string Host = "localhost", Database = "publicpara", User = "publicpara", Password = "publicpara";

        static void Server(params string[] sql)
        {
            using (var conn = new NpgsqlConnection("Host=" + Host + ";Database=" + Database + ";Username=" + User + ";Password=" + Password))
            {
                conn.Open();
                foreach (string statement in sql)
                    using (var cmd = new NpgsqlCommand(statement, conn)) cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The first run's settings, with remote control on and the given server row.</summary>
        static void StartWithServer(string host)
        {
            TestFiles.FirstRun();
            SQLiteHelp.ExecuteNonQuery(SystemCls.SystemSetFile, "delete from serversqlinfo");
            SystemCls.ServerSQLPara.ServerName = host;
            SystemCls.ServerSQLPara.DBName = Database;
            SystemCls.ServerSQLPara.UserName = User;
            SystemCls.ServerSQLPara.Password = Password;
            SystemCls.ServerSQLPara.HaveDB = "1";
            // The row is written while ServerName still holds host; the null assigned afterwards
            // only changes memory.
            ServerInfoDAO.Add();
            DispatchInfoDAO.Delete();
            // Add(true) stores remote control as on, which the first test then checks.
            DispatchInfoDAO.Add(true);
            SystemCls.ServerSQLPara.ServerName = null;

            SystemCls.GetSetPara();
            Assert.True(SystemCls.ISGetParaSuccess, SystemCls.GetParaErrorMessage);
            SystemCls.InitParaAfterGetPara();
        }

        [Fact]
        public void StartUpTakesTheFlowSetsFromTheServerInIdOrder()
        {
            var aging = new FlowParaCls.FlowInfoCls { FlowName = "stored name", TotalSection = 4 };
            aging.Section2_Steppara.StepInfo.Add(new FlowParaCls.FlowInfoCls.PulseInfoCls { pulse_count = 7 });
            // Flow rows go in with ids 2, 1, 3, so the expected order Charge, Discharge can only
            // come from sorting by id. Single quotes in the serialized aging flow are doubled so
            // they fit inside the SQL string literal.
            Server("drop table if exists processlist", "drop table if exists flowlist",
                "create table processlist (processname text)",
                "create table flowlist (id int primary key, processname text, flowname text, flowinfo text)",
                "insert into processlist values ('Formation'), ('Grading')",
                "insert into flowlist values (2, 'Formation', 'Discharge', ''), (1, 'Formation', 'Charge', ''), (3, 'Grading', 'Aging', '"
                    + FlowParaCls.FlowinfoToString(aging).Replace("'", "''") + "')");

            StartWithServer(Host);

            Assert.True(SystemCls.DispatchPara.IsRemoteControl);
            Assert.Equal(new[] { "Formation", "Grading" }, SystemCls.AllProcessList.Select(p => p.ProcessName));
            Assert.Equal(new[] { "Charge", "Discharge" }, SystemCls.AllProcessList[0].AllFlowList.Select(f => f.FlowName));
            FlowParaCls.FlowInfoCls flow = Assert.Single(SystemCls.AllProcessList[1].AllFlowList);
            // The name comes from the flowname column, not from "stored name" in the serialized
            // text, while TotalSection and the pulse step come from the text.
            Assert.Equal("Aging", flow.FlowName);
            Assert.Equal(4, flow.TotalSection);
            Assert.Equal(7, Assert.IsType<FlowParaCls.FlowInfoCls.PulseInfoCls>(flow.Section2_Steppara.StepInfo[0]).pulse_count);
        }

        [Fact]
        public void AServerThatDoesNotAnswerLeavesNoFlowSets()
        {
            // The .invalid top-level domain never resolves, so the connection to the server fails.
            StartWithServer("no-such-server.invalid");

            Assert.Empty(SystemCls.AllProcessList);
            // start-up went on to the log
            Assert.Equal(1, SQLiteHelp.ExecuteDataTable(LogRecord.LogFile, "select * from operatelog").Rows.Count);
            // SqlHelp.ExecuteDataTable returns null when the query fails, here on a table that
            // does not exist.
            Assert.Null(SqlHelp.ExecuteDataTable(Host, Database, User, Password, "select * from no_such_table"));
        }
    }
}
