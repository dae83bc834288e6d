/*
 * Builds the layout of a 24-column SQLite table named "workinfo" inside the history file and
 * creates that table on demand. InitTable fills the static table description, and the
 * Tb_RecoverHistoryFlow property only returns what InitTable stored. So InitTable must run before
 * TableCreate, or TableCreate passes a null description on to the SQLite helper. TableCreate
 * creates the table when the history file is missing, or when the file exists but has no table of
 * that name. If the table already exists, it does nothing.
 */
namespace PublicPara
{
    public class RecoverHistoryFlowDAO
    {

        /// <summary>
        /// Stays null until InitTable runs, and is replaced each time InitTable is called again.
        /// </summary>
        private static DAL.SQLiteHelp.SQLiteTableStruct mTb_RecoverHistoryFlow;
        public static DAL.SQLiteHelp.SQLiteTableStruct Tb_RecoverHistoryFlow
        {
            get
            {
                return mTb_RecoverHistoryFlow;
            }
        }
        public static void InitTable()
        {
            // The array length must equal the number of columns assigned below (indexes 0 to 23),
            // or an unnamed default column would be left in the table description.
            DAL.SQLiteHelp.ColumnStruct[] columns = new DAL.SQLiteHelp.ColumnStruct[24];
            // Every slot gets a fresh ColumnStruct before any name or type is written into it.
            for (int i = 0; i < columns.Length; ++i)
            {
                columns[i] = new DAL.SQLiteHelp.ColumnStruct();
            }
            columns[0].columnName = "number";
            columns[0].columnType = DAL.SQLiteHelp.ColumnType.INTEGER;
            columns[1].columnName = "controltype";
            columns[1].columnType = DAL.SQLiteHelp.ColumnType.INTEGER;
            columns[2].columnName = "devicelistnumber";
            columns[2].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[3].columnName = "mIndex";
            columns[3].columnType = DAL.SQLiteHelp.ColumnType.INTEGER;
            columns[4].columnName = "man_auto";
            columns[4].columnType = DAL.SQLiteHelp.ColumnType.INTEGER;
            columns[5].columnName = "processname";
            columns[5].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[6].columnName = "flowname";
            columns[6].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[7].columnName = "lotno";
            columns[7].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[8].columnName = "traycode";
            columns[8].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[9].columnName = "batcode";
            columns[9].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[10].columnName = "starttime";
            columns[10].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[11].columnName = "endtime";
            columns[11].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[12].columnName = "chartdatapath";
            columns[12].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[13].columnName = "flowinfo";
            columns[13].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[14].columnName = "haveexception";
            columns[14].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[15].columnName = "batpara";
            columns[15].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[16].columnName = "batpolarity";
            columns[16].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[17].columnName = "totalcapacity";
            columns[17].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[18].columnName = "workingsimulationindex";
            columns[18].columnType = DAL.SQLiteHelp.ColumnType.INTEGER;
            columns[19].columnName = "lowercomputerinfo";
            columns[19].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[20].columnName = "recovertime";
            columns[20].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[21].columnName = "savetime";
            columns[21].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[22].columnName = "recoverdevicelistnumber";
            columns[22].columnType = DAL.SQLiteHelp.ColumnType.TEXT;
            columns[23].columnName = "recoverchannelnumber";
            columns[23].columnType = DAL.SQLiteHelp.ColumnType.INTEGER;

            // The finished description is cached in the static field, so later calls through the
            // property see it. The table name "workinfo" is also what TableCreate checks for.
            mTb_RecoverHistoryFlow = new DAL.SQLiteHelp.SQLiteTableStruct(SystemCls.HistroyFile, "workinfo", columns, 1);
        }
        public static void TableCreate()
        {
            // A missing history file means the table cannot exist yet, so the existence check is
            // skipped and the table is created directly.
            if (!DAL.FileHelp.FileExist(SystemCls.HistroyFile))
            {
                DAL.SQLiteHelp.CreateTable(Tb_RecoverHistoryFlow);
            }
            else if (!DAL.SQLiteHelp.TableExist(SystemCls.HistroyFile, Tb_RecoverHistoryFlow.TableName))
            {
                // The file is present but lacks this table, so only the table is created; an
                // existing table is never dropped or changed here.
                DAL.SQLiteHelp.CreateTable(Tb_RecoverHistoryFlow);
            }
        }
    }//End Class

}//End NameSpace
