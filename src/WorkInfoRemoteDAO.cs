/*
 * Keeps a shared layout for the "workinfo_remote" table of eight TEXT columns: process, flow, lot,
 * tray code, battery code, parameters, polarity and capacity. Unlike its file and table name, the
 * layout is fixed. TableCreate points this layout at a chosen file and creates the table if
 * needed, and Add then writes into that same file.
 */
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 工作人员信息远程
    /// </summary>
    public class WorkInfoRemoteDAO
    {
        private static SQLiteTableStruct mTb_WorkInfo_Remote;
        public static SQLiteTableStruct Tb_WorkInfo_Remote { get { return mTb_WorkInfo_Remote; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[8]
            {
                new ColumnStruct(){columnName="processname",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="flowname",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="lotno",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="traycode",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batcode",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batpara",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="batpolarity",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="totalcapacity",columnType=ColumnType.TEXT}
            };

            mTb_WorkInfo_Remote = new SQLiteTableStruct("workinfo_remote", Columns, 0);
        }

        public static void TableCreate(string FilePath)
        {
            // This assigns the file to the shared static struct, so each call redirects every
            // later Add to the most recent file. It throws if InitTable has not run.
            Tb_WorkInfo_Remote.SourceName = FilePath;
            if (!FileHelp.FileExist(FilePath))
            {
                SQLiteHelp.CreateTable(Tb_WorkInfo_Remote);
            }
            else
            {
                if (!SQLiteHelp.TableExist(FilePath, Tb_WorkInfo_Remote.TableName))
                {
                    SQLiteHelp.CreateTable(Tb_WorkInfo_Remote);
                }
            }
        }

        public static void Add()
        {
            // Only processname is given, as an empty string. The other seven columns get whatever
            // defaults the table defines.
            SQLiteHelp.ExecuteNonQuery(Tb_WorkInfo_Remote.SourceName, "insert into workinfo_remote (processname)values('')");
        }
    }
}
