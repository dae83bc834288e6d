/*
 * Describes several settings tables as SQLiteTableStruct descriptors and reads some of them into
 * shared program state. Each DAO's InitTable only builds its descriptor; TableCreate, where
 * present, creates the table, and Get reads rows into SystemCls, EnumCls or returned flow objects.
 * InitTable must come first, because TableCreate and Get read the static descriptor. Machine
 * control and stop codes are written into static fields rather than returned.
 */
using System.Collections.Generic;
using System.Data;
using DAL;
using EnumPara;
using FlowPara;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 机台控制参数（系统设置文件中的machinecontrol表）
    /// </summary>
    public class MachineControlDAO
    {
        private static SQLiteTableStruct mTb_MachineControl;
        public static SQLiteTableStruct Tb_MachineControl { get { return mTb_MachineControl; } }

        /// <summary>
        /// Only builds the descriptor; unlike the other DAOs here, this class has no method that
        /// creates the machinecontrol table.
        /// </summary>
        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[1]
            {
                new ColumnStruct(){columnName="isthirdcontrol",columnType=ColumnType.INT},
            };

            mTb_MachineControl = new SQLiteTableStruct(SystemCls.SystemSetFile, "machinecontrol", Columns, 0);
        }

        /// <summary>
        /// 没有该表或没有数据时保持默认值
        /// </summary>
        public static void Get()
        {
            // Without the table the current ISThirdControl value stays as it was.
            if (!SQLiteHelp.TableExist(Tb_MachineControl.SourceName, Tb_MachineControl.TableName)) return;
            DataTable dt = SQLiteHelp.ExecuteDataTable(Tb_MachineControl.SourceName, "select * from machinecontrol");
            if (dt == null || dt.Rows.Count <= 0) return;
            // Only the first row is read, and only the exact text "1" turns third-party control
            // on; any other value turns it off.
            SystemCls.MachinControl.ISThirdControl = dt.Rows[0]["isthirdcontrol"].ToString() == "1";
        }
    }

    /// <summary>
    /// 用户信息（user.set）
    /// </summary>
    public class UserInfoDAO
    {
        private static SQLiteTableStruct mTb_UserInfo;
        public static SQLiteTableStruct Tb_UserInfo { get { return mTb_UserInfo; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[3]
            {
                new ColumnStruct(){columnName="username",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="password",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="authority",columnType=ColumnType.INT},
            };

            // Only sets the descriptor; no table is created here.
            mTb_UserInfo = new SQLiteTableStruct(SystemCls.UserSetFile, "userinfo", Columns, 1);
        }
    }

    /// <summary>
    /// 电池停止代码（sc.set）
    /// </summary>
    public class StopCodeDAO
    {
        private static SQLiteTableStruct mTb_StopCode;
        public static SQLiteTableStruct Tb_StopCode { get { return mTb_StopCode; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[3]
            {
                new ColumnStruct(){columnName="code",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="chinese",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="english",columnType=ColumnType.TEXT},
            };

            mTb_StopCode = new SQLiteTableStruct(SystemCls.StopCodeFile, "stopcode", Columns, 1);
        }

        /// <summary>
        /// Creates the stop-code table; InitTable must have run, or Tb_StopCode is still null.
        /// </summary>
        public static void TableCreate()
        {
            SQLiteHelp.CreateTable(Tb_StopCode);
        }

        /// <summary>
        /// 停止代码存入EnumCls.BatStopCodeDic：代码 → {中文, 英文}
        /// </summary>
        public static void Get()
        {
            // A failed query leaves BatStopCodeDic unchanged.
            DataTable dt = SQLiteHelp.ExecuteDataTable(Tb_StopCode.SourceName, "select * from stopcode");
            if (dt == null) return;
            foreach (DataRow dr in dt.Rows)
            {
                // Entries are added or overwritten and never removed, so codes missing from the
                // table keep any earlier text. A code outside 0–255 or one that is not numeric
                // makes byte.Parse throw and stops loading midway.
                EnumCls.BatStopCodeDic[byte.Parse(dr["code"].ToString())] = new string[] { dr["chinese"].ToString(), dr["english"].ToString() };
            }
        }
    }

    /// <summary>
    /// 本地流程（p.set中的flowlist表）
    /// </summary>
    public class FlowListDAO
    {
        private static SQLiteTableStruct mTb_FlowList;
        public static SQLiteTableStruct Tb_FlowList { get { return mTb_FlowList; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[3]
            {
                new ColumnStruct(){columnName="processname",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="flowname",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="flowinfo",columnType=ColumnType.TEXT},
            };

            mTb_FlowList = new SQLiteTableStruct(SystemCls.ProcessSetFile, "flowlist", Columns, 0);
        }

        public static void TableCreate()
        {
            SQLiteHelp.CreateTable(Tb_FlowList);
        }

        /// <summary>
        /// 按存储顺序取出流程集的流程，查询失败返回null
        /// </summary>
        public static FlowParaCls.FlowInfoCls[] Get(string ProcessName)
        {
            // Ordering by rowid returns flows in the order they were inserted.
            DataTable dt = SQLiteHelp.ExecuteDataTable(Tb_FlowList.SourceName, "select * from flowlist where processname=@p0 order by rowid", ProcessName);
            // Null means the query failed; a process with no flows gives an empty array instead.
            if (dt == null) return null;
            List<FlowParaCls.FlowInfoCls> flows = new List<FlowParaCls.FlowInfoCls>();
            foreach (DataRow dr in dt.Rows)
            {
                // 流程信息为空时只保留流程名
                FlowParaCls.FlowInfoCls flow = dr["flowinfo"].ToString() == "" ? new FlowParaCls.FlowInfoCls() : FlowParaCls.StringToFlowinfo(dr["flowinfo"].ToString());
                // The stored flow name overrides whatever name the parsed flowinfo text carried.
                flow.FlowName = dr["flowname"].ToString();
                flows.Add(flow);
            }
            return flows.ToArray();
        }
    }
}
