/*
 * Stores a device's automatic zeroing state in a one-column SQLite table named deviceadjust, with
 * one file per device. InitTable must run first to build the shared static table description.
 * TableCreate then points that description at a file and creates the table when the file or table
 * is missing. Add inserts the placeholder row into that same file, and UpdateAdjustState later
 * rewrites the state as its integer value in whichever file it is given.
 */
using DAL;
using static DAL.SQLiteHelp;

using System;

namespace PublicPara
{
    public class AdjustDeviceDAO
    {
        /// <summary>
        /// One description is shared by every device. Each TableCreate call overwrites its
        /// SourceName, so Add writes to whichever file was passed to TableCreate last.
        /// </summary>
        private static SQLiteTableStruct mTb_DeviceAdjust;

        public static SQLiteTableStruct Tb_DeviceAdjust
        {
            get
            {
                return AdjustDeviceDAO.mTb_DeviceAdjust;
            }
        }
        /// <summary>
        /// 初始化表结构
        /// </summary>
        public static void InitTable()
        {
            ColumnStruct[] FillStructs = new ColumnStruct[1];
            for (int i = 0; i < FillStructs.Length; i++) FillStructs[i] = new ColumnStruct();

            FillStructs[0].columnName = "adjuststate";
            FillStructs[0].columnType = ColumnType.String;

            mTb_DeviceAdjust = new SQLiteTableStruct("deviceadjust", FillStructs, 0);
        }
        public static void TableCreate(string FilePath)
        {
            mTb_DeviceAdjust.SourceName = FilePath;
            // SourceName is set before either branch, so CreateTable receives the target file
            // through the description itself.
            if (!FileHelp.FileExist(FilePath))
            {
                //文件不存在创建表
                SQLiteHelp.CreateTable(Tb_DeviceAdjust);
            }
            else
            {
                //检测是否存在表，不存在则创建
                if (!SQLiteHelp.TableExist(FilePath, Tb_DeviceAdjust.TableName))
                {
                    SQLiteHelp.CreateTable(Tb_DeviceAdjust);
                }
            }
        }
        public static void Add()
        {
            // The empty state text fails int.TryParse in Device.GetAdjustInfo, which then falls
            // back to NoAdjust.
            SQLiteHelp.ExecuteNonQuery(Tb_DeviceAdjust.SourceName,string.Format("insert into deviceadjust (adjuststate)" +
                                                                                           "values('')"));
        }
        public static void UpdateAdjustState(string FilePath, EnumPara.EnumCls.AutoAdjustState AdjustState)
        {
            // There is no WHERE clause, so every row in the file takes the new value. The enum is
            // stored as its number, so a value of 2 becomes the text '2'.
            SQLiteHelp.ExecuteNonQuery(FilePath, string.Format("update deviceadjust set adjuststate='{0}'", (int)AdjustState));
        }
    }
}
