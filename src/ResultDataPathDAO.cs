/*
 * Defines the four-column "resultdatapath" table in the result-data path query file. Each row
 * links a work date, a tray code and a device number to a file path. InitTable must run before
 * TableCreate.
 */
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    public class ResultDataPathDAO
    {
        private static SQLiteTableStruct mTb_ResultdataPath;
        public static SQLiteTableStruct Tb_ResultdataPath { get { return mTb_ResultdataPath; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[4]
            {
                new ColumnStruct(){columnName="workdate",columnType=ColumnType.INT},
                new ColumnStruct(){columnName="traycode",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="devnumber",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="filepath",columnType=ColumnType.TEXT},
            };

            mTb_ResultdataPath = new SQLiteTableStruct(SystemCls.ResultdataPathQueryFile, "resultdatapath", Columns, 0);
        }

        /// <summary>
        /// The table is created only when the file is missing or lacks it, so calling this
        /// repeatedly is harmless. No default row is inserted.
        /// </summary>
        public static void TableCreate()
        {
            //如果线程数据路径查询文件不存在，则创建
            if (!FileHelp.FileExist(SystemCls.ResultdataPathQueryFile))
            {
                SQLiteHelp.CreateTable(Tb_ResultdataPath);
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.ResultdataPathQueryFile, Tb_ResultdataPath.TableName))
                {
                    SQLiteHelp.CreateTable(Tb_ResultdataPath);
                }
            }
        }
    }
}
