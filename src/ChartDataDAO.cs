/*
 * Holds the column layout of the "chartdata" table: one TEXT column, "datainfo". TableCreate then
 * uses that layout to create tables under names the caller supplies, so InitTable must run first.
 */
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 图表数据
    /// </summary>
    public class ChartDataDAO
    {
        private static SQLiteTableStruct mTb_ChartData;
        public static SQLiteTableStruct Tb_ChartData { get { return mTb_ChartData; } }

        public static void InitTable()
        {
            // This single-column layout is all that TableCreate reuses, and it does not depend on
            // the table name given here.
            ColumnStruct[] Columns = new ColumnStruct[]
            {
                new ColumnStruct(){columnName="datainfo",columnType=ColumnType.TEXT},
            };

            mTb_ChartData = new SQLiteTableStruct("chartdata", Columns, 0);
        }

        public static void TableCreate(string FilePath, string[] Names)
        {
            SQLiteHelp.CreateTable(FilePath, Names, Tb_ChartData.Columns, Tb_ChartData.PrimarykeyIndex);
        }
    }
}
