/*
 * Builds the rows of a device's .wi work-info file: a workinfo table with one device row plus one
 * row per channel for channel-controlled devices, and a devicestate_remote table holding a single
 * state text. Both descriptors are built without a file and are pointed at one when TableCreate
 * runs. Call order is InitTable, then TableCreate with the file path, then Add. The descriptors
 * are shared statics, so the most recent TableCreate decides which file the descriptor refers to.
 */
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 设备工作信息（.wi文件中的workinfo表）：第一行为设备，按通道控制时每通道一行
    /// </summary>
    public class WorkInfoDeviceDAO
    {
        private static SQLiteTableStruct mTb_WorkInfo_Device;
        public static SQLiteTableStruct Tb_WorkInfo_Device { get { return mTb_WorkInfo_Device; } }

        public static void InitTable()
        {
            // 与历史恢复表的前20列相同
            ColumnStruct[] Columns = new ColumnStruct[20]
            {
                new ColumnStruct(){columnName="number",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="controltype",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="devicelistnumber",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="mIndex",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="man_auto",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="processname",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="flowname",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="lotno",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="traycode",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batcode",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="starttime",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="endtime",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="chartdatapath",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="flowinfo",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="haveexception",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batpara",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batpolarity",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="totalcapacity",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="workingsimulationindex",columnType=ColumnType.INTEGER},
                new ColumnStruct(){columnName="lowercomputerinfo",columnType=ColumnType.TEXT},
            };

            // No source file is given here; TableCreate sets it later.
            mTb_WorkInfo_Device = new SQLiteTableStruct("workinfo", Columns, 0);
        }

        public static void TableCreate(string FilePath)
        {
            // Changes the shared descriptor, so any later code using Tb_WorkInfo_Device.SourceName
            // writes to this file.
            Tb_WorkInfo_Device.SourceName = FilePath;
            SQLiteHelp.CreateTable(Tb_WorkInfo_Device);
        }

        /// <summary>
        /// 先加设备行，按通道控制（ControlType 1）时再为每个通道加一行（controltype=1，mindex从1开始）
        /// </summary>
        public static void Add(string FilePath, Device DeviceInfo)
        {
            // man_auto and workingsimulationindex are fixed at 0 in the SQL; every column not
            // listed stays NULL.
            string Sql = "insert into workinfo (number,controltype,devicelistnumber,mindex,man_auto,workingsimulationindex)values(@p0,@p1,@p2,@p3,0,0)";
            // The device row always has controltype 0 and mindex 0, whatever the device's control
            // type.
            SQLiteHelp.ExecuteNonQuery(FilePath, Sql, DeviceInfo.IndexNumber, 0, DeviceInfo.ListNumber, 0);
            if (DeviceInfo.DeviceType.ControlType == 1)
            {
                // Channel rows are numbered from 1; a device with 8 channels gets 9 rows in all,
                // the device row plus mindex 1 to 8.
                for (int i = 1; i <= DeviceInfo.Channels.Length; i++)
                {
                    SQLiteHelp.ExecuteNonQuery(FilePath, Sql, DeviceInfo.IndexNumber, 1, DeviceInfo.ListNumber, i);
                }
            }
        }
    }

    /// <summary>
    /// 远程设备状态（.wi文件中的devicestate_remote表）
    /// </summary>
    public class DeviceStateReomteDAO
    {
        private static SQLiteTableStruct mTb_DeviceState_Remote;
        public static SQLiteTableStruct Tb_DeviceState_Remote { get { return mTb_DeviceState_Remote; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[1]
            {
                new ColumnStruct(){columnName="devicestate",columnType=ColumnType.TEXT},
            };

            // Like the workinfo descriptor, this one has no file until TableCreate runs.
            mTb_DeviceState_Remote = new SQLiteTableStruct("devicestate_remote", Columns, 0);
        }

        public static void TableCreate(string FilePath)
        {
            // Sets the file that the parameterless Add writes to.
            Tb_DeviceState_Remote.SourceName = FilePath;
            SQLiteHelp.CreateTable(Tb_DeviceState_Remote);
        }

        /// <summary>
        /// 加一行空状态
        /// </summary>
        public static void Add()
        {
            // Writes to whatever file the last TableCreate set; each call adds another empty-state
            // row.
            SQLiteHelp.ExecuteNonQuery(Tb_DeviceState_Remote.SourceName, "insert into devicestate_remote (devicestate)values('')");
        }
    }
}
