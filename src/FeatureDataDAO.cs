/*
 * Defines the "featuredata" layout of one TEXT column, "datainfo", and creates tables from it in a
 * caller-given file under caller-given names. It mirrors the chart data layout, and InitTable must
 * run before TableCreate.
 */
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 图表测试特征数值数据
    /// </summary>
    public class FeatureDataDAO
    {
        private static SQLiteTableStruct mTb_FeatureData;
        public static SQLiteTableStruct Tb_FeatureData { get { return mTb_FeatureData; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[]
            {
                new ColumnStruct(){columnName="datainfo",columnType=ColumnType.TEXT},
            };

            mTb_FeatureData = new SQLiteTableStruct("featuredata", Columns, 0);
        }

        public static void TableCreate(string FilePath, string[] Names)
        {
            // Only the columns and key index come from Tb_FeatureData; the file and table names
            // come from the caller, so the stored table name is not used here.
            SQLiteHelp.CreateTable(FilePath, Names, Tb_FeatureData.Columns, Tb_FeatureData.PrimarykeyIndex);
        }
    }
}
