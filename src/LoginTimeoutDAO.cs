/*
 * Stores the auto-logout setting as a single row in the user settings file and loads it into
 * SystemCls.AutoLogOut. InitTable defines the table. TableCreate builds it and seeds a default row
 * when the file or table is missing. Get copies the row into memory, and Update writes new values
 * back.
 */
using System;
using System.Linq;
using DAL;
using static DAL.SQLiteHelp;
using System.Data;

namespace PublicPara
{
    public class LoginTimeoutDAO
    {
        private static SQLiteTableStruct mTb_LoginTimeout_Set;
        public static SQLiteTableStruct Tb_LoginTimeout_Set { get { return mTb_LoginTimeout_Set; } }

        public static void InitTable()
        {
            /*
            * 自动注销设置 1选中，0未选中
            * enabled,selectauthority,logintime(min)
            */
            ColumnStruct[] Columns = new ColumnStruct[3]
            {
                new ColumnStruct(){columnName="enabled",columnType=ColumnType.INT},
                new ColumnStruct(){columnName="selectauthority",columnType=ColumnType.TEXT},
                new ColumnStruct(){columnName="logintime",columnType=ColumnType.INT},
            };

            mTb_LoginTimeout_Set = new SQLiteTableStruct(SystemCls.UserSetFile, "logintimeout", Columns, 1);
        }

        /// <summary>
        /// The default row is inserted only when the table is new, so existing settings survive a
        /// restart, and Get can rely on Rows[0] existing.
        /// </summary>
        public static void TableCreate()
        {
            if (!FileHelp.FileExist(SystemCls.UserSetFile))
            {
                SQLiteHelp.CreateTable(Tb_LoginTimeout_Set);
                Add();
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.UserSetFile, Tb_LoginTimeout_Set.TableName))
                {
                    SQLiteHelp.CreateTable(Tb_LoginTimeout_Set);
                    Add();
                }
            }
        }
        public static void Add()
        {
            // The values are positional, so they must follow the column order enabled,
            // selectauthority, logintime: disabled, two unchecked authority flags, and 5 minutes.
            SQLiteHelp.ExecuteNonQuery(Tb_LoginTimeout_Set.SourceName, "insert into " + Tb_LoginTimeout_Set.TableName + " values(0,'0|0',5)");
        }

        public static void Get()
        {
            DataTable DataTb = SQLiteHelp.ExecuteDataTable(Tb_LoginTimeout_Set.SourceName, "select * from logintimeout");

            // Get throws if the table has no rows or the stored numbers do not parse.
            int Enabled = int.Parse(DataTb.Rows[0]["enabled"].ToString());
            SystemCls.AutoLogOut.Enabled = (Enabled == 0) ? false : true;
            // For example, "1|0" becomes [true, false]. Any part other than "0" counts as true.
            string[] Authority = DataTb.Rows[0]["selectauthority"].ToString().Split('|');
            SystemCls.AutoLogOut.Authority = new bool[Authority.Length];
            for (int i = 0; i < Authority.Length; i++)
            {
                SystemCls.AutoLogOut.Authority[i] = (Authority[i] == "0") ? false : true;
            }
            SystemCls.AutoLogOut.LoginTime_m = int.Parse(DataTb.Rows[0]["logintime"].ToString());
        }

        public static void Update(int Enabled, string Selectauthority)
        {
            string SafeAuthority = (Selectauthority ?? "").Replace("'", "''");
            // There is no WHERE clause, so every row is updated. logintime is taken from the
            // in-memory LoginTime_m, so set that value before calling. Single quotes are doubled
            // so the value stays inside its SQL literal, and null is stored as an empty string.
            SQLiteHelp.ExecuteNonQuery(SystemCls.UserSetFile, "update logintimeout set enabled=" + Enabled + ",selectauthority='" + SafeAuthority + "',logintime=" + SystemCls.AutoLogOut.LoginTime_m + "");
        }
    }
}
