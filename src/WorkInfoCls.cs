/*
 * Holds one device's run state: process, flow, lot, tray and cell codes, times, chart file path,
 * parsed flow info and per-cell flag arrays. A constructor sizes the arrays, GetParameter
 * overwrites fields from a stored row whose lists use '|' and ':' separators, and DeepClone copies
 * the object through binary serialization. The GetLast methods read the newest row of each
 * numbered chart or temperature table in the file at ChartDataPath.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DAL;
using EnumPara;
using FlowPara;

namespace PublicPara
{
    /// <summary>
    /// Required by DeepClone, since BinaryFormatter throws for unmarked types; a non-null FlowInfo
    /// must be serializable too.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 设备的工作信息
    /// </summary>
    public class WorkInfoCls
    {
        /// <summary>
        /// 全自动模式中 0：普通工艺单元复用运行 1：夹具放置单元复用运行
        /// </summary>
        public byte Manual_Auto;
        /// <summary>
        /// 电池的数量
        /// </summary>
        public int BatCount;
        /// <summary>
        /// 流程集名称
        /// </summary>
        public string ProcessName;
        /// <summary>
        /// 流程名
        /// </summary>
        public string FlowName;
        /// <summary>
        /// 批次号
        /// </summary>
        public string LotNo;
        /// <summary>
        /// 托盘序
        /// </summary>
        public string[] TrayCode;
        /// <summary>
        /// 电池序
        /// </summary>
        public string[] BatCode;
        /// <summary>
        /// 启动时间
        /// </summary>
        public string StartTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public string EndTime;
        /// <summary>
        /// 曲线数据保存路径
        /// </summary>
        public string ChartDataPath;
        /// <summary>
        /// 流程信息
        /// </summary>
        public FlowParaCls.FlowInfoCls FlowInfo;
        /// <summary>
        /// 异常信息
        /// </summary>
        public byte[] HaveException;
        /// <summary>
        /// 电池等级是否手动设置 0:不使用 1：使用
        /// </summary>
        public byte[] BatPara;
        /// <summary>
        /// 电池极性是否手动设置 0:不使用 1：使用
        /// </summary>
        public byte[] BatPolarity;
        /// <summary>
        /// 是否在工作
        /// </summary>
        public bool Working;

        /// <summary>
        /// 得到当前对象的深层副本
        /// </summary>
        public WorkInfoCls DeepClone()
        {
            MemoryStream stream_memory = new MemoryStream();

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream_memory, this);
            // Rewinds the stream because Deserialize reads from the current position, which is at
            // the end after Serialize.
            stream_memory.Position = 0;
            object mySerializeClass = formatter.Deserialize(stream_memory);

            return mySerializeClass as WorkInfoCls;
        }

        /// <summary>
        /// Sizes BatCode, BatPara and BatPolarity to the count and HaveException to count + 1,
        /// leaving TrayCode null; e.g. 8 gives three arrays of 8 and one of 9.
        /// </summary>
        public WorkInfoCls(int _BatCount)
        {
            this.BatCount = _BatCount;

            this.BatCode = new string[this.BatCount];
            this.HaveException = new byte[this.BatCount + 1];
            this.BatPara = new byte[this.BatCount];
            this.BatPolarity = new byte[this.BatCount];
        }

        /// <summary>
        /// 根据设备类型初始化
        /// </summary>
        /// <param name="DeviceType"></param>
        public WorkInfoCls(DeviceTypeCls DeviceType)
        {
            this.TrayCode = new string[DeviceType.TrayCount];

            this.BatCount = DeviceType.RealTotalBatCount;
            this.BatCode = new string[DeviceType.RealTotalBatCount];
            this.BatPara = new byte[DeviceType.RealTotalBatCount];
            this.BatPolarity = new byte[DeviceType.RealTotalBatCount];

            // With channel data the exception array also covers every channel: 4 channels and 32
            // cells give 4 + 32 + 1 = 37 entries, without it 33.
            if (DeviceType.HaveChannelData)
            {
                this.HaveException = new byte[DeviceType.ChannelCount + DeviceType.RealTotalBatCount + 1];
            }
            else
            {
                this.HaveException = new byte[DeviceType.RealTotalBatCount + 1];
            }
        }
        /// <summary>
        /// 从DataRow数据行中读取
        /// </summary>
        /// <param name="dr"></param>
        public void GetParameter(System.Data.DataRow dr)
        {
            // Every column read here must exist in the row's table, because the DataRow string
            // indexer throws for an unknown name. Only "1" selects mode 1; anything else,
            // including DBNull, gives 0.
            if (dr["man_auto"] != null && dr["man_auto"].ToString() == "1") { this.Manual_Auto = 1; }
            else { this.Manual_Auto = 0; }

            if (dr["processname"] != null) { this.ProcessName = dr["processname"].ToString(); }
            if (dr["flowname"] != null) { this.FlowName = dr["flowname"].ToString(); }
            if (dr["lotno"] != null) { this.LotNo = dr["lotno"].ToString(); }
            string[] r;
            // Flow info is parsed first because the total-capacity values are stored inside it; an
            // empty flowinfo leaves FlowInfo unchanged.
            if (dr["flowinfo"] != null && dr["flowinfo"].ToString() != "")
            {
                this.FlowInfo = FlowParaCls.StringToFlowinfo(dr["flowinfo"].ToString());

                if (this.FlowInfo != null)
                {
                    if (dr["totalcapacity"] != null && dr["totalcapacity"].ToString() != "")
                    {
                        this.FlowInfo.Section4_TotalCapacity = new FlowParaCls.FlowInfoCls.Section4_TotalCapacityCls();
                        FlowInfo.Section4_TotalCapacity.BatTotalCapacity = new float[this.BatCount];
                        FlowInfo.Section4_TotalCapacity.CapacityAlarmValue = new float[this.BatCount];

                        // Format is capacities|alarms, each list colon-separated; with BatCount 2,
                        // "1.5:2.0|0.1:0.2" gives capacities [1.5, 2.0] and alarms [0.1, 0.2]. A
                        // list shorter than BatCount leaves that array at zeros. The text needs a
                        // '|', and float.Parse follows the current culture.
                        r = dr["totalcapacity"].ToString().Split('|');

                        if (r[0].Split(':').Length >= this.BatCount)
                        {
                            for (int i = 0; i < this.BatCount; i++)
                            {
                                FlowInfo.Section4_TotalCapacity.BatTotalCapacity[i] = float.Parse(r[0].Split(':')[i]);
                            }
                        }
                        if (r[1].Split(':').Length >= this.BatCount)
                        {
                            for (int i = 0; i < this.BatCount; i++)
                            {
                                FlowInfo.Section4_TotalCapacity.CapacityAlarmValue[i] = float.Parse(r[1].Split(':')[i]);
                            }
                        }
                    }
                }
            }
            if (dr["traycode"] != null && dr["traycode"].ToString() != "")
            {
                r = dr["traycode"].ToString().Split('|');

                // Format is count|code:code, e.g. "2|T1:T2" gives [T1, T2]. The array is replaced
                // only when there are exactly two parts and at least count codes, and it takes
                // every code, so it can be longer than count.
                if (r.Length == 2 && r[1].Split(':').Length >= int.Parse(r[0]))
                {
                    this.TrayCode = r[1].Split(':');
                }
            }
            if (dr["batcode"] != null && dr["batcode"].ToString() != "")
            {
                r = dr["batcode"].ToString().Split('|');

                // Same format and rule as traycode, applied to BatCode.
                if (r.Length == 2 && r[1].Split(':').Length >= int.Parse(r[0]))
                {
                    this.BatCode = r[1].Split(':');
                }
            }

            if (dr["batpara"] != null && dr["batpara"].ToString() != "")
            {
                r = dr["batpara"].ToString().Split('|');
                // Values are '|'-separated bytes copied from index 0, and only when there are no
                // more values than slots; "1|0" on 4 cells sets the first two and leaves the rest.
                if (r.Length <= this.BatPara.Length)
                {
                    for (int i = 0; i < r.Length; i++)
                    {
                        this.BatPara[i] = byte.Parse(r[i]);
                    }
                }
            }

            if (dr["batpolarity"] != null && dr["batpolarity"].ToString() != "")
            {
                r = dr["batpolarity"].ToString().Split('|');
                // The rule here is the reverse: at least as many values as slots are needed, and
                // extra values are ignored.
                if (r.Length >= this.BatPolarity.Length)
                {
                    for (int i = 0; i < this.BatPolarity.Length; i++)
                    {
                        this.BatPolarity[i] = byte.Parse(r[i]);
                    }
                }
            }

            if (dr["chartdatapath"] != null && dr["chartdatapath"].ToString() != "")
            {
                this.ChartDataPath = dr["chartdatapath"].ToString();
            }

            if (dr["starttime"] != null && dr["starttime"].ToString() != "") { this.StartTime = dr["starttime"].ToString(); }
            if (dr["endtime"] != null && dr["endtime"].ToString() != "") { this.EndTime = dr["endtime"].ToString(); }

            if (dr["haveexception"] != null && dr["haveexception"].ToString() != "")
            {
                // Same at-least rule as batpolarity, measured against the full HaveException
                // length including its extra entries.
                if (dr["haveexception"].ToString().Split('|').Length >= this.HaveException.Length)
                {
                    for (int i = 0; i < this.HaveException.Length; i++)
                    {
                        this.HaveException[i] = byte.Parse(dr["haveexception"].ToString().Split('|')[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 充电曲线数据最近的一个数据点
        /// </summary>
        /// <param name="ChartCount">曲线数据个数</param>
        /// <returns></returns>
        public string[] GetLastChartPoint(int ChartCount)
        {
            // Gives one newest datainfo per chart table, or null for a table with no rows. A
            // missing file yields an array of ChartCount nulls, while a null or empty result from
            // SQLiteHelp returns null itself.
            string[] LastPointArray = new string[ChartCount];

            if (FileHelp.FileExist(this.ChartDataPath))
            {
                string[] cmdText = new string[ChartCount];
                for (int i = 0; i < ChartCount; i++)
                {
                    // Descending rowid with limit 0,1 picks the last inserted row; table numbers
                    // start at 1, so ChartCount 3 queries chartdata1 to chartdata3.
                    cmdText[i] = "select datainfo from chartdata" + (i + 1) + " order by rowid desc limit 0,1";
                }
                DataTable[] datatables = SQLiteHelp.ExecuteDataTable(this.ChartDataPath, cmdText);
                if (datatables == null || datatables.Length <= 0) { return null; }

                for (int i = 0; i < datatables.Length; i++)
                {
                    if (datatables[i] != null && datatables[i].Rows.Count >= 1)
                    {
                        LastPointArray[i] = datatables[i].Rows[0]["datainfo"].ToString();
                    }
                }
            }

            return LastPointArray;
        }
        /// <summary>
        /// Same steps as GetLastChartPoint, run over the numbered boardtemperaturedata tables.
        /// </summary>
        public string[] GetLastBoardTempChartPoint(int ChartCount)
        {
            string[] LastPointArray = new string[ChartCount];

            if (FileHelp.FileExist(this.ChartDataPath))
            {
                string[] cmdText = new string[ChartCount];
                for (int i = 0; i < ChartCount; i++)
                {
                    cmdText[i] = "select datainfo from boardtemperaturedata" + (i + 1) + " order by rowid desc limit 0,1";
                }

                DataTable[] datatables = SQLiteHelp.ExecuteDataTable(this.ChartDataPath, cmdText);
                if (datatables == null || datatables.Length <= 0) { return null; }

                for (int i = 0; i < datatables.Length; i++)
                {
                    if (datatables[i] != null && datatables[i].Rows.Count > 0)
                    {
                        LastPointArray[i] = datatables[i].Rows[0]["datainfo"].ToString();
                    }
                }
            }

            return LastPointArray;
        }
        /// <summary>
        /// Same steps again, run over the numbered environmenttemperaturedata tables.
        /// </summary>
        public string[] GetLastEnvTempChartPoint(int ChartCount)
        {
            string[] LastPointArray = new string[ChartCount];

            if (FileHelp.FileExist(this.ChartDataPath))
            {
                string[] cmdText = new string[ChartCount];
                for (int i = 0; i < ChartCount; i++)
                {
                    cmdText[i] = "select datainfo from environmenttemperaturedata" + (i + 1) + " order by rowid desc limit 0,1";
                }

                DataTable[] datatables = SQLiteHelp.ExecuteDataTable(this.ChartDataPath, cmdText);
                if (datatables == null || datatables.Length <= 0) { return null; }

                for (int i = 0; i < datatables.Length; i++)
                {
                    if (datatables[i] != null && datatables[i].Rows.Count > 0)
                    {
                        LastPointArray[i] = datatables[i].Rows[0]["datainfo"].ToString();
                    }
                }
            }

            return LastPointArray;
        }
    }
}
