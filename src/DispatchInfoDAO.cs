/*
 * Stores the dispatch connection settings held in SystemCls.DispatchPara as a row of the
 * DispatchInfo table in the SQLite file at SystemCls.SystemSetFile. InitTable must run first,
 * because TableCreate, Add, Get and Delete all read the static Tb_DispatchInfo it builds.
 * TableCreate creates the table when the file or the table is missing. Add writes the current
 * DispatchPara values as a new row, Get loads the first row back into DispatchPara, and Delete
 * clears the table.
 */
using System;
using System.Net;
using System.Windows.Forms;

using DAL;
using static DAL.SQLiteHelp;
using System.Net.NetworkInformation;
using System.Data;

namespace PublicPara
{
    public class DispatchInfoDAO
    {
        private static SQLiteTableStruct mTb_DispatchInfo;
        public static SQLiteTableStruct Tb_DispatchInfo
        {
            get { return mTb_DispatchInfo; }
        }
        public static void InitTable()
        {
            ColumnStruct[] columns = new ColumnStruct[7];
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = new ColumnStruct();
                }

                columns[0].columnName = "isremotecontrol"; columns[0].columnType = ColumnType.Integer;
                columns[1].columnName = "localip"; columns[1].columnType = ColumnType.Text;
                columns[2].columnName = "localport"; columns[2].columnType = ColumnType.Integer;
                columns[3].columnName = "remoteip"; columns[3].columnType = ColumnType.Text;
                columns[4].columnName = "remoteport"; columns[4].columnType = ColumnType.Integer;
                columns[5].columnName = "pctag"; columns[5].columnType = ColumnType.Text;
                columns[6].columnName = "devicetype"; columns[6].columnType = ColumnType.Text;
            }
            mTb_DispatchInfo = new SQLiteTableStruct(SystemCls.SystemSetFile, "DispatchInfo", columns, 0);
        }
        public static void TableCreate()
        {
            if (!FileHelp.FileExist(SystemCls.SystemSetFile))
            {
                CreateTable(Tb_DispatchInfo);
            }
            else
            {
                if (!TableExist(SystemCls.SystemSetFile, Tb_DispatchInfo.TableName))
                    CreateTable(Tb_DispatchInfo);

            }
        }

        /// <summary>
        /// Doubles each single quote so the text stays inside its SQL string literal, e.g. a'b
        /// becomes a''b; null passes through and concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Stores the flag as 1 or 0. Appends a row without removing existing ones, while Get reads
        /// only the first row returned, so with several rows the one Get sees depends on the order
        /// the query returns them.
        /// </summary>
        public static void Add(bool IsRemoteControl)
        {
            ExecuteNonQuery(Tb_DispatchInfo.SourceName, "insert into dispatchinfo (isremotecontrol,localip,localport,remoteip,remoteport,pctag,devicetype)values(" + (IsRemoteControl ? "1" : "0") + ",'" + SystemCls.DispatchPara.LocalIP + "'," + SystemCls.DispatchPara.LocalPort + ",'" + SystemCls.DispatchPara.RemoteIP + "'," + SystemCls.DispatchPara.RemotePort + ",'" + EscapeSql(SystemCls.DispatchPara.PCTag) + "','" + EscapeSql(SystemCls.DispatchPara.DeviceType) + "')");
        }

        public static void Get()
        {
            try
            {
                DataTable dt = ExecuteDataTable(Tb_DispatchInfo.SourceName, "select * from dispatchinfo");
                // An empty table is an error here; SystemCls.UI_Language "en" gives the English
                // message, and any other value gives the Chinese one.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    if (SystemCls.UI_Language == "en")
                    {
                        throw new Exception("No paramenters in dispatchinfo table");
                    }
                    else
                    {
                        throw new Exception("dispatchinfo表中没有参数");
                    }
                }
                // Read from the row in every case; any stored value other than "1" reads as false.
                SystemCls.DispatchPara.IsRemoteControl = dt.Rows[0]["isremotecontrol"].ToString() == "1";
                // Address fields load only when remoteip has text. A database NULL comes back as
                // DBNull, whose ToString is empty, so it also skips this block and DispatchPara
                // keeps its earlier addresses. Bad address or port text makes IPAddress.Parse or
                // int.Parse throw, and the exception reaches the caller unchanged.
                if (dt.Rows[0]["remoteip"] != null && dt.Rows[0]["remoteip"].ToString() != "")
                {
                    SystemCls.DispatchPara.LocalIP = IPAddress.Parse(dt.Rows[0]["localip"].ToString());
                    SystemCls.DispatchPara.LocalPort = int.Parse(dt.Rows[0]["localport"].ToString());
                    SystemCls.DispatchPara.RemoteIP = IPAddress.Parse(dt.Rows[0]["remoteip"].ToString());
                    SystemCls.DispatchPara.RemotePort = int.Parse(dt.Rows[0]["remoteport"].ToString());
                    SystemCls.DispatchPara.PCTag = dt.Rows[0]["pctag"].ToString();
                    SystemCls.DispatchPara.DeviceType = dt.Rows[0]["devicetype"].ToString();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes every row and leaves the table itself in place.
        /// </summary>
        public static void Delete()
        {
            ExecuteNonQuery(Tb_DispatchInfo.SourceName, "delete from dispatchinfo");
        }
    }
}
