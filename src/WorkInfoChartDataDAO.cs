/*
 * Describes the workinfo table kept inside each chart data file and creates it in a file the
 * caller names. InitTable builds one shared 22-column description with no file attached.
 * TableCreate points that description at the given path, then creates the table if it is absent.
 */
using DAL;
using SQLiteTableStruct = DAL.SQLiteHelp.SQLiteTableStruct;
using ColumnStruct = DAL.SQLiteHelp.ColumnStruct;
using ColumnType = DAL.SQLiteHelp.ColumnType;

namespace PublicPara
{
    public class WorkInfoChartDataDAO
    {
        #region 属性

        private static SQLiteTableStruct mTb_WorkInfo_Chart;
        public static SQLiteTableStruct Tb_WorkInfo_Chart { get { return WorkInfoChartDataDAO.mTb_WorkInfo_Chart; } }

        #endregion

        #region 方法

        public static void InitTable()
        {
            // The array matches the 22 names set below, and each element is constructed first so
            // its name and type can be assigned. Columns 9, 18, 19 and 21 are integers; the rest
            // are text.
            ColumnStruct[] columns = new ColumnStruct[22];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = new ColumnStruct();
            }

            columns[0].columnName = "devicelistnumber"; columns[0].columnType = ColumnType._text;
            columns[1].columnName = "processname"; columns[1].columnType = ColumnType._text;
            columns[2].columnName = "flowname"; columns[2].columnType = ColumnType._text;
            columns[3].columnName = "lotno"; columns[3].columnType = ColumnType._text;
            columns[4].columnName = "traycode"; columns[4].columnType = ColumnType._text;
            columns[5].columnName = "batcode"; columns[5].columnType = ColumnType._text;
            columns[6].columnName = "starttime"; columns[6].columnType = ColumnType._text;
            columns[7].columnName = "endtime"; columns[7].columnType = ColumnType._text;
            columns[8].columnName = "flowinfo"; columns[8].columnType = ColumnType._text;
            columns[9].columnName = "havebattemperature"; columns[9].columnType = ColumnType._int;
            columns[10].columnName = "lastenvtempdata"; columns[10].columnType = ColumnType._text;
            columns[11].columnName = "lastboardtempdata"; columns[11].columnType = ColumnType._text;
            columns[12].columnName = "lastchartdata"; columns[12].columnType = ColumnType._text;
            columns[13].columnName = "lastairpressuredata"; columns[13].columnType = ColumnType._text;
            columns[14].columnName = "batpara"; columns[14].columnType = ColumnType._text;
            columns[15].columnName = "batpolarity"; columns[15].columnType = ColumnType._text;
            columns[16].columnName = "remotenumber"; columns[16].columnType = ColumnType._text;
            columns[17].columnName = "totalcapacity"; columns[17].columnType = ColumnType._text;
            columns[18].columnName = "havechanneldata"; columns[18].columnType = ColumnType._int;
            columns[19].columnName = "channelcount"; columns[19].columnType = ColumnType._int;
            columns[20].columnName = "eachchannelbatcount"; columns[20].columnType = ColumnType._text;
            columns[21].columnName = "channelindexindevice"; columns[21].columnType = ColumnType._int;

            mTb_WorkInfo_Chart = new SQLiteTableStruct("workinfo", columns, 0);
        }

        public static void TableCreate(string FilePath)
        {
            // SourceName on the shared description is overwritten on every call, so any later use
            // of Tb_WorkInfo_Chart targets the last FilePath passed here.
            Tb_WorkInfo_Chart.SourceName = FilePath;

            // A new file gets the table at once; an existing file gets it only if the table is not
            // already there.
            if (!FileHelp.FileExist(FilePath))
            {
                SQLiteHelp.CreateTable(Tb_WorkInfo_Chart);
            }
            else
            {
                if (!SQLiteHelp.TableExist(FilePath, Tb_WorkInfo_Chart.TableName))
                {
                    SQLiteHelp.CreateTable(Tb_WorkInfo_Chart);
                }
            }
        }

        #endregion
    }
}
