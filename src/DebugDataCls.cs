/*
 * Keeps each device's debug auto-read settings in one section of an ini file, named by the list
 * number passed to the constructor, and defines the SQLite table layouts used for debug chart
 * data. The constructor sets defaults first. InitDebugDataInfo then either replaces them from the
 * ini file or writes them there when the section has no autoreadmode entry. Last, the constructor
 * builds the two static table descriptions once, for all instances. SavePara and the IsAutoRead
 * setter write changes back to the same section straight away. DebugDataModel holds one set of
 * sampled values and derives the sample time axis from the interval and the point count.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using DAL;
using static DAL.SQLiteHelp;


namespace PublicPara
{
    public class DebugDataCls
    {

        /// <summary>
        /// Shared by every instance, while each instance reads and writes only its own section
        /// inside this one file.
        /// </summary>
        private static readonly string mDebugDataSetFile = Application.StartupPath + "\\debugdataset.ini";

        /// <summary>
        /// Stored in the ini file as its integer value, so 0, 1 and 2 must keep their meaning for
        /// files that already exist.
        /// </summary>
        public enum AutoReadType { OnlyMainBorad = 0, OnlyByPass = 1, Both = 2 };
        public  DebugDataCls.AutoReadType AutoReadMode;
        public int SeriesChannelCount;
        public bool AutoReadFlag;
        /// <summary>
        /// Backing field for IsAutoRead; the constructor never sets it, so false is the value
        /// written for a new section.
        /// </summary>
        private bool mIsAutoRead;
        public bool IsAutoRead
        {
            get { return mIsAutoRead; }
            set
            {
                // The file is written only when the value changes, so assigning the current value
                // does no file access.
                if (mIsAutoRead != value)
                {
                    mIsAutoRead = value;
                    FileHelp.WriteIniFile(mSection, "isautoread", mIsAutoRead.ToString(), mDebugDataSetFile);
                }
            }
        }
        private string mSection;


        /// <summary>
        /// listNumber becomes the ini section name, e.g. "6100" gives a [6100] section like the
        /// sample in InitDebugDataInfo.
        /// </summary>
        public DebugDataCls(string listNumber)
        {
            mSection = listNumber;

            // Defaults must be set before InitDebugDataInfo runs, because that method keeps them
            // when a key fails to parse and writes them out for a new section.
            AutoReadMode = DebugDataCls.AutoReadType.OnlyMainBorad;
            SeriesChannelCount = 1;
            AutoReadFlag = false;


            InitDebugDataInfo();

            // The table descriptions are static, so only the first instance builds them and later
            // instances reuse the same objects.
            if (mTb_WorkInfo_DebugChart == null)
                InitTable();
        }

        #region 保存参数
        /// <summary>
        /// Updates the three fields and writes them. isautoread is not written here because
        /// IsAutoRead saves itself through its setter. mainBoradChannelCount is stored as
        /// SeriesChannelCount.
        /// </summary>
        public void SavePara(DebugDataCls.AutoReadType autoReadMode, int mainBoradChannelCount, bool autoReadFlag)
        {
            AutoReadMode = autoReadMode;
            SeriesChannelCount = mainBoradChannelCount;
            AutoReadFlag = autoReadFlag;

            FileHelp.WriteIniFile(mSection, "autoreadmode", ((int)AutoReadMode).ToString(), mDebugDataSetFile);
            FileHelp.WriteIniFile(mSection, "serieschannelcount", SeriesChannelCount.ToString(), mDebugDataSetFile);
            FileHelp.WriteIniFile(mSection, "autoreadflag", autoReadFlag.ToString(), mDebugDataSetFile);
        }
        #endregion

        #region 读取配置文件
        /// <summary>
        /// Any exception while reading or writing is caught and dropped, so the constructor still
        /// finishes, with whatever values were set up to that point.
        /// </summary>
        private void InitDebugDataInfo()
        {
            /*
            [6100]
            autoreadmode=2
            serieschannelcount=3
            autoreadflag=False
            isautoread=False 
             */

            try
            {
                if (FileHelp.FileExist(mDebugDataSetFile))
                {
                    int intValue = 0;
                    bool isAutoRead;
                    // The autoreadmode entry decides the path: if it is missing or empty, the
                    // section is treated as new and all four defaults are written, even if the
                    // other keys exist.
                    string value = FileHelp.ReadIniFile(mSection, "autoreadmode", mDebugDataSetFile);
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (int.TryParse(value, out intValue))
                        {
                            // The cast does not check the range, so a stored 5 becomes
                            // AutoReadType value 5, which both translation methods turn into an
                            // empty string.
                            AutoReadMode = (DebugDataCls.AutoReadType)intValue;
                        }

                        value = FileHelp.ReadIniFile(mSection, "serieschannelcount", mDebugDataSetFile);
                        // Each later key is parsed on its own; a missing or unparsable value
                        // leaves that field at its default, e.g. "abc" for serieschannelcount
                        // keeps 1.
                        if (int.TryParse(value, out intValue))
                        {
                            SeriesChannelCount = intValue;
                        }
                        value = FileHelp.ReadIniFile(mSection, "autoreadflag", mDebugDataSetFile);
                        if (bool.TryParse(value, out isAutoRead))
                        {
                            AutoReadFlag = isAutoRead;
                        }
                        value = FileHelp.ReadIniFile(mSection, "isautoread", mDebugDataSetFile);
                        if (bool.TryParse(value, out isAutoRead))
                        {
                            // Going through the property means a value that differs from the
                            // current false is written back to the file, as the same text it was
                            // read from.
                            IsAutoRead = isAutoRead;
                        }

                    }
                    else
                    {
                        FileHelp.WriteIniFile(mSection, "autoreadmode", ((int)AutoReadMode).ToString(), mDebugDataSetFile);
                        FileHelp.WriteIniFile(mSection, "serieschannelcount", SeriesChannelCount.ToString(), mDebugDataSetFile);
                        FileHelp.WriteIniFile(mSection, "autoreadflag", AutoReadFlag.ToString(), mDebugDataSetFile);
                        FileHelp.WriteIniFile(mSection, "isautoread", IsAutoRead.ToString(), mDebugDataSetFile);
                    }

                }
                else
                {
                    // With no file, the same four defaults are written as for a section without
                    // autoreadmode.
                    FileHelp.WriteIniFile(mSection, "autoreadmode", ((int)AutoReadMode).ToString(), mDebugDataSetFile);
                    FileHelp.WriteIniFile(mSection, "serieschannelcount", SeriesChannelCount.ToString(), mDebugDataSetFile);
                    FileHelp.WriteIniFile(mSection, "autoreadflag", AutoReadFlag.ToString(), mDebugDataSetFile);
                    FileHelp.WriteIniFile(mSection, "isautoread", IsAutoRead.ToString(), mDebugDataSetFile);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 初始化table
        /// <summary>
        /// Static and built once by InitTable; the getters return null until the first DebugDataCls
        /// has been constructed.
        /// </summary>
        private static SQLiteTableStruct mTb_WorkInfo_DebugChart;
        public static SQLiteTableStruct Tb_WorkInfo_DebugChart
        {
            get { return mTb_WorkInfo_DebugChart; }
        }
        private static SQLiteTableStruct mTb_DebugChartData;
        public static SQLiteTableStruct Tb_DebugChartData
        {
            get { return mTb_DebugChartData; }
        }
        private void InitTable()
        {
            if (mTb_WorkInfo_DebugChart == null)
            {
                // Eleven columns: device list number, channel index, text fields for process,
                // flow, start and end time and flow info, then integers named like EndPoint, time,
                // TotalPoints and TotalTypes of DebugDataModel.
                ColumnStruct[] columns = new ColumnStruct[11];
                {
                    for (int i = 0; i < columns.Length; i++)
                    {
                        columns[i] = new ColumnStruct();
                    }

                    columns[0].columnName = "DeviceListNumber"; columns[0].columnType = ColumnType.Text;
                    columns[1].columnName = "channelindex"; columns[1].columnType = ColumnType.Integer;
                    columns[2].columnName = "processname"; columns[2].columnType = ColumnType.Text;
                    columns[3].columnName = "flowname"; columns[3].columnType = ColumnType.Text;
                    columns[4].columnName = "starttime"; columns[4].columnType = ColumnType.Text;
                    columns[5].columnName = "endtime"; columns[5].columnType = ColumnType.Text;
                    columns[6].columnName = "flowinfo"; columns[6].columnType = ColumnType.Text;
                    columns[7].columnName = "EndPoint"; columns[7].columnType = ColumnType.Integer;
                    columns[8].columnName = "time"; columns[8].columnType = ColumnType.Integer;
                    columns[9].columnName = "TotalPoints"; columns[9].columnType = ColumnType.Integer;
                    columns[10].columnName = "TotalTypes"; columns[10].columnType = ColumnType.Integer;

                }

                mTb_WorkInfo_DebugChart = new SQLiteTableStruct("workinfo", columns, 0);
            }


            if (mTb_DebugChartData == null)
            {
                // chartdata has a single text column, datainfo, so each row carries its chart data
                // as one string.
                ColumnStruct[] columns = new ColumnStruct[1];
                {
                    for (int i = 0; i < columns.Length; i++)
                    {
                        columns[i] = new ColumnStruct();
                    }

                    columns[0].columnName = "datainfo"; columns[0].columnType = ColumnType.Text;

                }
                mTb_DebugChartData = new SQLiteTableStruct("chartdata", columns, 0);

            }
        }
        #endregion

        #region AutoReadType转中文和英文
        /// <summary>
        /// Maps each enum value to a Chinese display label; any value outside the three defined
        /// ones returns an empty string.
        /// </summary>
        public static string AutoReadTypeToChinese(AutoReadType autoType)
        {
            switch (autoType)
            {
                case AutoReadType.OnlyMainBorad: return "只读主板";
                case AutoReadType.OnlyByPass: return "只读旁路板";
                case AutoReadType.Both: return "主板和旁路版";
                default: return "";
            }
        }

        /// <summary>
        /// English counterpart, with the same empty-string result for undefined values.
        /// </summary>
        public static string AutoReadTypeToEnglish(AutoReadType autoType)
        {
            switch (autoType)
            {
                case AutoReadType.OnlyMainBorad: return "Only MainBorad";
                case AutoReadType.OnlyByPass: return "Only Bypass";
                case AutoReadType.Both: return "Both";
                default: return "";
            }
        }
        #endregion
    }




    /// <summary>
    /// Data holder for one set of sampled debug data; GetTimeArray reads time and TotalPoints, so
    /// both must be set before it is called.
    /// </summary>
    public class DebugDataModel
    {
        public DebugDataModel() { }
        public int Target;//进针还是出针
        public int Number;//相同流程的数量
        public int len;
        public int EndPoint;//抓针
        public int time;//采样点时间间隔
        public int[] timeArray;//采样时间信息
        public int TotalPoints;//总采样点数
        public int TotalTypes;
        public int[][] Alldata;//采样数据
        /// <summary>
        /// Builds the time axis as multiples of the interval starting at one interval, not zero:
        /// time 10 and TotalPoints 3 give {10, 20, 30}. TotalPoints 0 gives an empty array. A
        /// negative count makes the allocation throw, and that is rethrown as a plain Exception
        /// carrying only the message.
        /// </summary>
        public void GetTimeArray()
        {
            try
            {
                timeArray = new int[TotalPoints];
                for (int i = 0; i < TotalPoints; i++)
                {
                    timeArray[i] = time * (i + 1);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }


        }
    }



}
