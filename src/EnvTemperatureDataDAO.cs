/*
 * Describes two kinds of single-column table, each holding one text datainfo column with no
 * primary key, and creates them in a given SQLite file. InitTable must run before TableCreate,
 * because the table struct is null until then. The environment temperature variant creates several
 * named tables in one transaction; the air pressure variant creates one.
 */
using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 环境温度数据
    /// </summary>
    public class EnvTemperatureDataDAO
    {
        private static SQLiteTableStruct mTb_EnvTemperatureData;
        public static SQLiteTableStruct Tb_EnvTemperatureData { get { return mTb_EnvTemperatureData; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[]
            {
                new ColumnStruct(){columnName="datainfo",columnType=ColumnType.TEXT},
            };

            // The name given to the struct is not used by TableCreate; the actual table names come
            // from the caller.
            mTb_EnvTemperatureData = new SQLiteTableStruct("environmenttemperaturedata", Columns, 0);
        }

        public static void TableCreate(string FilePath, string[] Names)
        {
            SQLiteHelp.CreateTable(FilePath, Names, Tb_EnvTemperatureData.Columns, Tb_EnvTemperatureData.PrimarykeyIndex);
        }
    }

    /// <summary>
    /// 气压数据
    /// </summary>
    public class AirPressureDataDAO
    {
        private static SQLiteTableStruct mTb_AirPressureData;
        public static SQLiteTableStruct Tb_AirPressureData { get { return mTb_AirPressureData; } }

        public static void InitTable()
        {
            ColumnStruct[] Columns = new ColumnStruct[]
            {
                new ColumnStruct(){columnName="datainfo",columnType=ColumnType.TEXT},
            };

            mTb_AirPressureData = new SQLiteTableStruct("airpressuredata", Columns, 0);
        }

        public static void TableCreate(string FilePath, string Name)
        {
            SQLiteHelp.CreateTable(FilePath, new string[] { Name }, Tb_AirPressureData.Columns, Tb_AirPressureData.PrimarykeyIndex);
        }
    }
}
