/*
 * Sets up three SQLite stores: an operation log in a log folder beside the executable, a
 * per-device NG table in ng.db, and a report table in report.db. Each InitTable builds the column
 * layout and creates the table. LogRecord.InitTable must run before Write_Operate or Delete,
 * because both write to the operatelog table it creates. NGRecord fills a new device table with
 * one row per battery so that later code finds a row for every battery index.
 */
using System;
using System.Windows.Forms;
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 操作日志（log文件夹中的log.db）
    /// </summary>
    public class LogRecord
    {
        /// <summary>
        /// The log folder lives under the application's startup directory, not under
        /// SystemCls.DataDirectory like the NG and report databases.
        /// </summary>
        public static readonly string LogDirectory = Application.StartupPath + "\\log";
        public static readonly string LogFile = LogDirectory + "\\log.db";
        /// <summary>
        /// 日志保留天数
        /// </summary>
        public static int KeepDays = 90;

        /// <summary>
        /// Stays null until InitTable runs; Tb_Operate only exposes this field.
        /// </summary>
        private static SQLiteTableStruct mTb_Operate;
        public static SQLiteTableStruct Tb_Operate { get { return mTb_Operate; } }

        /// <summary>
        /// 创建日志文件夹和日志表
        /// </summary>
        public static void InitTable()
        {
            // Every column is TEXT, including time, so ordering and age checks rely on the fixed
            // text format written by Write_Operate.
            ColumnStruct[] Columns = new ColumnStruct[4]
            {
                new ColumnStruct(){columnName="time",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="username",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="devicelistnumber",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="info",columnType=ColumnType.TEXT},
            };
            mTb_Operate = new SQLiteTableStruct(LogFile, "operatelog", Columns, 0);

            // The folder check comes before CreateTable because the database file is created
            // inside this folder.
            FileHelp.DirectoryExist(LogDirectory, true);
            SQLiteHelp.CreateTable(Tb_Operate);
        }

        /// <summary>
        /// 记录一条操作
        /// </summary>
        public static void Write_Operate(string UserName, string DeviceListNumber, string Info)
        {
            // The zero-padded "yyyy-MM-dd HH:mm:ss" text sorts the same way as the times it stands
            // for, which the string comparison in Delete depends on.
            SQLiteHelp.ExecuteNonQuery(LogFile, "insert into operatelog (time,username,devicelistnumber,info)values(@p0,@p1,@p2,@p3)",
                                       DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), UserName, DeviceListNumber, Info);
        }

        /// <summary>
        /// 删除超过保留天数的日志
        /// </summary>
        public static void Delete()
        {
            // Removes each row whose time text sorts before the moment KeepDays back; with
            // KeepDays 90, entries older than 90 days go. A KeepDays of 0 or less sets the cutoff
            // at now or later, which removes every existing entry.
            SQLiteHelp.ExecuteNonQuery(LogFile, "delete from operatelog where time<@p0", DateTime.Now.AddDays(-KeepDays).ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    /// <summary>
    /// NG记录（data文件夹中的ng.db，每个设备一个表，每个电池一行）
    /// </summary>
    public class NGRecord
    {
        public static readonly string NGFile = SystemCls.DataDirectory + "\\ng.db";

        /// <summary>
        /// 为每个设备创建NG表，新表按电池数加行
        /// </summary>
        public static void InitTable(string[] ListNumbers, int[] BatteryCounts)
        {
            ColumnStruct[] Columns = new ColumnStruct[3]
            {
                new ColumnStruct(){columnName="batindex",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="isng",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="ngcode",columnType=ColumnType.TEXT},
            };

            for (int i = 0; i < ListNumbers.Length; i++)
            {
                // Wraps the name in double quotes and doubles any quote inside it, so a list
                // number such as A"1 becomes "ng_A""1" and stays one SQL identifier in the
                // hand-built statements below.
                string table = "\"ng_" + ListNumbers[i].Replace("\"", "\"\"") + "\"";
                SQLiteHelp.CreateTable(NGFile, new string[] { "ng_" + ListNumbers[i] }, Columns, 1);
                // Only an empty table is filled, so existing NG marks survive a restart; a table
                // that already has rows is left alone even if BatteryCounts[i] has changed.
                if (Convert.ToInt32(SQLiteHelp.ExecuteScalar(NGFile, "select count(*) from " + table)) == 0)
                {
                    // The recursive CTE counts i from 1 up to @p0 and inserts (i, 0, ''); for a
                    // count of 3 that is batteries 1, 2 and 3, none NG. A count of 0 inserts
                    // nothing, because the final i<=@p0 filter drops the seed row 1. BatteryCounts
                    // must have at least as many entries as ListNumbers.
                    SQLiteHelp.ExecuteNonQuery(NGFile, "with recursive n(i) as (select 1 union all select i+1 from n where i<@p0) insert into " + table + " (batindex,isng,ngcode) select i,0,'' from n where i<=@p0", BatteryCounts[i]);
                }
            }
        }
    }

    /// <summary>
    /// 报表（data文件夹中的report.db）
    /// </summary>
    public class Report
    {
        public static readonly string ReportFile = SystemCls.DataDirectory + "\\report.db";

        private static SQLiteTableStruct mTb_Report;
        public static SQLiteTableStruct Tb_Report { get { return mTb_Report; } }

        /// <summary>
        /// 不存在时创建报表
        /// </summary>
        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[6]
            {
                new ColumnStruct(){columnName="devicelistnumber",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="traycode",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="starttime",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="endtime",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batcount",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="ngcount",columnType=ColumnType.INTEGER},
            };
            // The report descriptor is kept in Tb_Report after creation so other code can find the
            // report table's file and name.
            mTb_Report = new SQLiteTableStruct(ReportFile, "report", Columns, 0);

            // Creates the table only once the descriptor is set, so Tb_Report is not null after
            // InitTable returns.
            SQLiteHelp.CreateTable(Tb_Report);
        }
    }
}
