namespace PublicPara
{
    /// <summary>
    /// 板子温度数据库操作
    /// </summary>
    public class BoardTemperatureDataDAO
    {
        //********************************************************************
        //********************************************************************
        //*******************sqlite数据库存储相关程序**************************
        //********************************************************************
        //********************************************************************
        #region

        //*******************数据库列名**************************
        private static DAL.SQLiteHelp.SQLiteTableStruct mTb_BoardtemperatureData;
        public static DAL.SQLiteHelp.SQLiteTableStruct Tb_BoardtemperatureData
        {
            get { return BoardTemperatureDataDAO.mTb_BoardtemperatureData; }
        }

        /// <summary>
        /// 初始化板子温度数据表格结构
        /// </summary>
        public static void InitTable()
        {
            //sqlite里的数据类型
            //https://www.sqlite.org/datatype3.html
            //3.1. Determination Of Column Affinity 
            //An operator that combines two expressions of different datatypes 
            //conceptually performs the following steps:
            //1.If either operand has datatype INTEGER, convert it into REAL.
            //2.If one operand has datatype REAL and another operand has datatype TEXT, convert the TEXT operand to REAL.
            //3.Otherwise, all of the operands are left unchanged. No conversions occur.

            DAL.SQLiteHelp.ColumnStruct[] columns = new DAL.SQLiteHelp.ColumnStruct[1]; //1列
            columns[0].columnName = "datainfo";
            columns[0].columnType = DAL.SQLiteHelp.ColumnType.TEXT;

            // No file is given here; the path is passed in to TableCreate, so the same structure
            // can be used in many data files.
            mTb_BoardtemperatureData = new DAL.SQLiteHelp.SQLiteTableStruct("boardtemperaturedata", columns, 0);
        }


        /// <summary>
        /// 创建板子温度数据表格
        /// </summary>
        public static void TableCreate(string FilePath, string[] Names)
        {
            // Creates one table per name in Names inside FilePath, each with the single datainfo
            // TEXT column and the primary key index from InitTable; InitTable must run first.
            DAL.SQLiteHelp.CreateTable(FilePath, Names, BoardTemperatureDataDAO.Tb_BoardtemperatureData.Columns, BoardTemperatureDataDAO.Tb_BoardtemperatureData.PrimarykeyIndex);
        }
        #endregion sqlite数据库存储相关程序结束
    }
}
