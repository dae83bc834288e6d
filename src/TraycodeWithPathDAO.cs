/*
 * Describes the SQLite table that maps tray codes to chart data file paths, and creates that table
 * on demand. InitTable builds a description with two text columns bound to the fixed query file,
 * and TableCreate uses it, so InitTable must run first.
 */
using DAL;
using SQLiteTableStruct = DAL.SQLiteHelp.SQLiteTableStruct;
using ColumnStruct = DAL.SQLiteHelp.ColumnStruct;
using ColumnType = DAL.SQLiteHelp.ColumnType;

namespace PublicPara
{
    public class TraycodeWithPathDAO
    {
        #region 属性

        private static SQLiteTableStruct mTb_TraycodewithPath;
        public static SQLiteTableStruct Tb_TraycodewithPath
        {
            get { return TraycodeWithPathDAO.mTb_TraycodewithPath; }

        }

        #endregion

        #region 方法

        public static void InitTable()
        {
            ColumnStruct[] columns = new ColumnStruct[2];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = new ColumnStruct();
            }

            columns[0].columnName = "traycode"; columns[0].columnType = ColumnType._text;
            columns[1].columnName = "filepath"; columns[1].columnType = ColumnType._text;

            mTb_TraycodewithPath = new SQLiteTableStruct(SystemCls.ChartDataTraycodeQueryFile, "traycodewithpath", columns, 2);
        }
        /// <summary>
        /// Creates the table when the file is missing or lacks the table; an existing table is left
        /// as it is, so the call can be repeated at each startup.
        /// </summary>
        public static void TableCreate()
        {
            if (!FileHelp.FileExist(SystemCls.ChartDataTraycodeQueryFile))
            {
                SQLiteHelp.CreateTable(Tb_TraycodewithPath);
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.ChartDataTraycodeQueryFile,Tb_TraycodewithPath.TableName))
                {
                    SQLiteHelp.CreateTable(Tb_TraycodewithPath);
                }
            }
        }

        #endregion
    }
}
