/*
 * Prepares a device, or one channel of it, for a test run, and encodes recipes and simulation data
 * into byte blocks for the equipment. Each StartWork overload writes a workinfo row into the run's
 * chart-data SQLite file and creates the per-battery and sensor tables there. It then copies the
 * run metadata into the device's ".wi" workinfo file and records the tray code against the chart
 * file path. The device overload also queues the recipe bytes from FlowinfoToByte on the device's
 * OrderList. ClearDeviceInfo and ClearRemoteWorkinfo undo the stored and in-memory run state, and
 * the JSON helpers convert result records to and from text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using DAL;
using FlowPara;
using StepTypeEnum = FlowPara.FlowParaCls.StepTypeEnum;
using PulseInfoCls = FlowPara.FlowParaCls.FlowInfoCls.PulseInfoCls;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace PublicPara
{
    /// <summary>
    /// Stateless static helpers: all state they read or change lives in the Device passed in, in
    /// SystemCls settings, and in the SQLite files named by those objects. SQL is built by string
    /// concatenation, so text values go through SqlText first.
    /// </summary>
    public static class DevFunctionCls
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. A'B
        /// becomes A''B. Null stays null, and concatenating null into a string adds nothing, so a
        /// null field is stored as an empty string '' rather than SQL NULL.
        /// </summary>
        private static string SqlText(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }
        /// <summary>
        /// Starts a run on one channel. ChannelIndex is 1-based because every access uses
        /// ChannelIndex - 1, so the default of -1 only works if the caller passes a real channel.
        /// Any exception is reported to the realtime message list, as in the device overload.
        /// </summary>
        public static void StartWork(Device mDevice,int ChannelIndex = -1)
        {
            try
            {             
                // Must run before the insert below, because LastChartPoint.Length is written into
                // the lastchartdata column.
                mDevice.Channels[ChannelIndex - 1].InitLastChartPoint(mDevice.DeviceType.HaveChannelData);
                WorkInfoCls ChannelWorkInfo = mDevice.Channels[ChannelIndex - 1].WorkInfo;
                // Filter for this channel's row in the .wi file: rows with controltype 1 and
                // mindex equal to the 1-based channel number. The trailing space lets it be
                // appended straight after a SET list.
                string WhereSql = " where controltype=1 and mindex=" + ChannelIndex + " ";
                // The workinfo table must exist in the chart-data file before the insert below
                // writes to it.
                WorkInfoChartDataDAO.TableCreate(ChannelWorkInfo.ChartDataPath);

                // Stored as the code count, a "|", then the codes joined by ":", e.g. {"T1","T2"}
                // gives "2|T1:T2"; an empty array gives "0|". BatCodeStr below uses the same
                // layout.
                string TrayCodeStr = ChannelWorkInfo.TrayCode.Length + "|" + string.Join(":", ChannelWorkInfo.TrayCode);
                string BatCodeStr = ChannelWorkInfo.BatCode.Length + "|" + string.Join(":", ChannelWorkInfo.BatCode);
                // Each byte is written as its decimal value, e.g. {1,0,2} gives "1|0|2".
                string BatParaStr = string.Join<byte>("|", ChannelWorkInfo.BatPara);
                string BatPolarityStr = string.Join<byte>("|", ChannelWorkInfo.BatPolarity);
                // Starts with one "0" and adds "|0" for each further entry, so a length of 3 gives
                // "0|0|0"; a zero-length array still yields a single "0".
                string HaveExceptionStr = "0";
                for (int i = 0; i < ChannelWorkInfo.HaveException.Length - 1; i++)
                {
                    HaveExceptionStr += "|0";
                }
                // Converted to 1 or 0 because concatenating the bool itself would insert the text
                // True or False into the SQL.
                int HaveChannelData = mDevice.DeviceType.HaveChannelData ? 1 : 0;
                // Single-channel run: channelcount is fixed at 1, eachchannelbatcount is this
                // channel's BatCount, and channelindexindevice records the 1-based channel. The
                // lastenvtempdata, lastboardtempdata and lastchartdata columns receive sizes: the
                // environment and board sensor counts and the length of LastChartPoint.
                string InsertSql = "insert into workinfo (devicelistnumber,processname,flowname,lotno,traycode,starttime,flowinfo,batcode,havebattemperature,lastenvtempdata,lastboardtempdata,lastchartdata,batpara,batpolarity,remotenumber,havechanneldata,channelcount,eachchannelbatcount,channelindexindevice)values('" +
                           mDevice.ListNumber + "','" + SqlText(ChannelWorkInfo.ProcessName) + "','" + SqlText(ChannelWorkInfo.FlowName) + "','" + SqlText(ChannelWorkInfo.LotNo) +
                           "','" + SqlText(TrayCodeStr) + "','" + SqlText(ChannelWorkInfo.StartTime) + "','" + SqlText(FlowParaCls.FlowinfoToString(ChannelWorkInfo.FlowInfo)) +
                           "','" + SqlText(BatCodeStr) + "'," + mDevice.DeviceType.HaveBatTemperature + ",'" + mDevice.DeviceType.EnvironmentTemperatureCount +
                           "','" + mDevice.DeviceType.BoardTemperatureCount + "','" + mDevice.Channels[ChannelIndex - 1].LastChartPoint.Length +
                           "','" + BatParaStr + "','" + BatPolarityStr + "','" + mDevice.RemoteNumber + "'," + HaveChannelData + ",1,'" + ChannelWorkInfo.BatCount + "'," + ChannelIndex + ")";
                // The row goes into the run's own chart-data file, not into the .wi file; the .wi
                // file is updated further down.
                SQLiteHelp.ExecuteNonQuery(ChannelWorkInfo.ChartDataPath, InsertSql);

                // One chart table and one feature table per battery, plus one more when the device
                // type reports channel-level data, e.g. 8 batteries with channel data give
                // chartdata1 to chartdata9.
                int Length = mDevice.Channels[ChannelIndex - 1].WorkInfo.BatCount;
                if (mDevice.DeviceType.HaveChannelData)
                {
                    Length = Length + 1;
                }
                string[] ChartDataTableName = new string[Length];
                string[] FeatureDataTableName = new string[Length];
                // Sized by the device type's sensor counts; a count of zero gives an empty array
                // and no tables.
                string[] EnvTemperatureDataTableName = new string[mDevice.DeviceType.EnvironmentTemperatureCount];
                string[] BoardTemperatureDataTableName = new string[mDevice.DeviceType.BoardTemperatureCount];
                string AirPressureDataTableName = "airpressuredata";

                // Table names are 1-based: index 0 becomes chartdata1 and featuredata1.
                for (int i = 0; i < ChartDataTableName.Length; i++)
                {
                    ChartDataTableName[i] = "chartdata" + (i + 1); FeatureDataTableName[i] = "featuredata" + (i + 1);
                }
                for (int i = 0; i < EnvTemperatureDataTableName.Length; i++)
                {
                    EnvTemperatureDataTableName[i] = "environmenttemperaturedata" + (i + 1);
                }
                for (int i = 0; i < BoardTemperatureDataTableName.Length; i++)
                {
                    BoardTemperatureDataTableName[i] = "boardtemperaturedata" + (i + 1);
                }
                // Each TableCreate call receives the whole name array and works on the same
                // chart-data file.
                ChartDataDAO.TableCreate(mDevice.Channels[ChannelIndex - 1].WorkInfo.ChartDataPath, ChartDataTableName);
                FeatureDataDAO.TableCreate(mDevice.Channels[ChannelIndex - 1].WorkInfo.ChartDataPath, FeatureDataTableName);
                // Skipped when the device type has no environment sensors, so TableCreate is never
                // called with an empty list.
                if (EnvTemperatureDataTableName.Length > 0)
                {
                    EnvTemperatureDataDAO.TableCreate(mDevice.Channels[ChannelIndex - 1].WorkInfo.ChartDataPath, EnvTemperatureDataTableName);
                }
                if (BoardTemperatureDataTableName.Length > 0)
                {
                    BoardTemperatureDataDAO.TableCreate(mDevice.Channels[ChannelIndex - 1].WorkInfo.ChartDataPath, BoardTemperatureDataTableName);
                }
                // A single air pressure table is created for every run regardless of sensor
                // counts.
                AirPressureDataDAO.TableCreate(mDevice.Channels[ChannelIndex - 1].WorkInfo.ChartDataPath, AirPressureDataTableName);               
                //修改远程工步信息，为了确保复位到测试中，工步信息存在。
                if (SystemCls.DispatchPara.IsTotalCapacityControl)
                {
                    // Both arrays must be present; if either is null the totalcapacity column is
                    // left as it was in both files.
                    if (mDevice.Channels[ChannelIndex - 1].WorkInfo.FlowInfo.Section4_TotalCapacity.BatTotalCapacity != null &&
                        mDevice.Channels[ChannelIndex - 1].WorkInfo.FlowInfo.Section4_TotalCapacity.CapacityAlarmValue != null)
                    {
                        // Stored as capacities joined by ":", a "|", then alarm values joined by
                        // ":", e.g. {10,12} and {1,2} give "10:12|1:2".
                        string str = string.Join(":", mDevice.Channels[ChannelIndex - 1].WorkInfo.FlowInfo.Section4_TotalCapacity.BatTotalCapacity);
                        str = str + "|" + string.Join(":", mDevice.Channels[ChannelIndex - 1].WorkInfo.FlowInfo.Section4_TotalCapacity.CapacityAlarmValue);
                        string Tsql = "update workinfo set totalcapacity='" + str + "'";

                        // Limits the .wi update to this channel's row.
                        Tsql = Tsql + WhereSql;
                        // The device's workinfo file is WorkInfoDirectory\IndexNumber.wi.
                        SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + mDevice.IndexNumber + ".wi", Tsql);
                        // No filter here: every row of the chart file's workinfo table is updated,
                        // which holds the row inserted above.
                        SQLiteHelp.ExecuteNonQuery(mDevice.Channels[ChannelIndex - 1].WorkInfo.ChartDataPath, "update workinfo set totalcapacity='" + str + "'");
                    }
                }
                // Resets endtime to null and copies the run metadata, including chartdatapath, so
                // the channel row in the .wi file points at the chart file just prepared.
                string Sql = "update workinfo set endtime=null, processname='" + SqlText(ChannelWorkInfo.ProcessName) +
                           "',flowname='" + SqlText(ChannelWorkInfo.FlowName) +
                           "',lotno='" + SqlText(ChannelWorkInfo.LotNo) + "',traycode='" + SqlText(TrayCodeStr) +
                           "',starttime='" + SqlText(ChannelWorkInfo.StartTime) + "',flowinfo='" + SqlText(FlowParaCls.FlowinfoToString(ChannelWorkInfo.FlowInfo)) + "'" +
                           ",chartdatapath='" + SqlText(ChannelWorkInfo.ChartDataPath) + "',batcode='" + SqlText(BatCodeStr) +
                           "',haveexception='" + HaveExceptionStr + "',batpara='" + BatParaStr + "'" +
                           ",batpolarity='" + BatPolarityStr + "'";

                // Without this filter the update would overwrite every channel row in the device's
                // .wi file.
                Sql = Sql + WhereSql;
                SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + mDevice.IndexNumber + ".wi", Sql);
                // ExecuteScalar returning null means no row has this file path yet, so each chart
                // file is registered at most once. Tray codes are joined with "," here, not the
                // count-and-":" form used in workinfo.
                if (SQLiteHelp.ExecuteScalar(SystemCls.ChartDataTraycodeQueryFile, "select traycode from traycodewithpath where filepath='" + SqlText(ChannelWorkInfo.ChartDataPath) + "'") == null)
                {
                    SQLiteHelp.ExecuteNonQuery(SystemCls.ChartDataTraycodeQueryFile, "insert into traycodewithpath (traycode,filepath)values('" + SqlText(string.Join(",", ChannelWorkInfo.TrayCode)) + "','" + SqlText(ChannelWorkInfo.ChartDataPath) + "')");
                }
            }
            catch (Exception e) { SystemCls.RealtimeInfoList.Add(e.Message); return; }
        }
        /// <summary>
        /// Starts a run on the whole device. Unlike the channel overload, it also queues the
        /// encoded recipe for the equipment.
        /// </summary>
        public static void StartWork(Device mDevice)
        {
            try
            {
                // Refreshes LastChartPoint before its length is written into lastchartdata below.
                mDevice.InitLastCharts();
                WorkInfoChartDataDAO.TableCreate(mDevice.WorkInfo.ChartDataPath);

                // Same count-then-":" layout as the channel overload, e.g. three tray codes give
                // "3|a:b:c".
                string TrayCodeStr = mDevice.WorkInfo.TrayCode.Length + "|" + string.Join(":", mDevice.WorkInfo.TrayCode);
                string BatCodeStr = mDevice.WorkInfo.BatCode.Length + "|" + string.Join(":", mDevice.WorkInfo.BatCode);
                string BatParaStr = string.Join<byte>("|", mDevice.WorkInfo.BatPara);
                string BatPolarityStr = string.Join<byte>("|", mDevice.WorkInfo.BatPolarity);
                string HaveExceptionStr = "0";
                // One "0" flag per HaveException entry, as in the channel overload, e.g. a length of
                // 3 gives "0|0|0".
                for (int i = 0; i < mDevice.WorkInfo.HaveException.Length - 1; i++)
                {
                    HaveExceptionStr += "|0";
                }
                // Per channel, the number of true entries in BatVisible, e.g. {true,false,true}
                // gives 2; the counts are joined with "|" into eachchannelbatcount.
                int[] EachChannelBatCount = new int[mDevice.Channels.Length];
                for (int i = 0; i < mDevice.Channels.Length; i++)
                {
                    EachChannelBatCount[i] = mDevice.Channels[i].BatVisible.Count(v => v);
                }
                int HaveChannelData = mDevice.DeviceType.HaveChannelData ? 1 : 0;
                // Whole-device row: channelcount comes from the device type and no
                // channelindexindevice column is written.
                string InsertSql = "insert into workinfo (devicelistnumber,processname,flowname,lotno,traycode,starttime,flowinfo,batcode,havebattemperature,lastenvtempdata,lastboardtempdata,lastchartdata,batpara,batpolarity,remotenumber,havechanneldata,channelcount,eachchannelbatcount)values('" +
                           mDevice.ListNumber + "','" + SqlText(mDevice.WorkInfo.ProcessName) + "','" + SqlText(mDevice.WorkInfo.FlowName) + "','" + SqlText(mDevice.WorkInfo.LotNo) +
                           "','" + SqlText(TrayCodeStr) + "','" + SqlText(mDevice.WorkInfo.StartTime) + "','" + SqlText(FlowParaCls.FlowinfoToString(mDevice.WorkInfo.FlowInfo)) +
                           "','" + SqlText(BatCodeStr) + "'," + mDevice.DeviceType.HaveBatTemperature + ",'" + mDevice.DeviceType.EnvironmentTemperatureCount +
                           "','" + mDevice.DeviceType.BoardTemperatureCount + "','" + mDevice.LastChartPoint.Length +
                           "','" + BatParaStr + "','" + BatPolarityStr + "','" + mDevice.RemoteNumber + "'," + HaveChannelData + "," + mDevice.DeviceType.ChannelCount +
                           ",'" + string.Join<int>("|", EachChannelBatCount) + "')";
                // The insert targets the device's chart-data file; the workinfo table was created
                // just before.
                SQLiteHelp.ExecuteNonQuery(mDevice.WorkInfo.ChartDataPath, InsertSql);

                // One table per battery plus one per channel when channel data exists, e.g. 16
                // batteries on 2 channels give chartdata1 to chartdata18.
                int Length = mDevice.WorkInfo.BatCount;
                if (mDevice.DeviceType.HaveChannelData)
                {
                    Length = Length + mDevice.DeviceType.ChannelCount;
                }
                string[] ChartDataTableName = new string[Length];
                string[] FeatureDataTableName = new string[Length];
                string[] EnvTemperatureDataTableName = new string[mDevice.DeviceType.EnvironmentTemperatureCount];
                string[] BoardTemperatureDataTableName = new string[mDevice.DeviceType.BoardTemperatureCount];
                string AirPressureDataTableName = "airpressuredata";

                for (int i = 0; i < ChartDataTableName.Length; i++)
                {
                    ChartDataTableName[i] = "chartdata" + (i + 1); FeatureDataTableName[i] = "featuredata" + (i + 1);
                }
                for (int i = 0; i < EnvTemperatureDataTableName.Length; i++)
                {
                    EnvTemperatureDataTableName[i] = "environmenttemperaturedata" + (i + 1);
                }
                for (int i = 0; i < BoardTemperatureDataTableName.Length; i++)
                {
                    BoardTemperatureDataTableName[i] = "boardtemperaturedata" + (i + 1);
                }
                // Names follow the same 1-based pattern as the channel overload: chartdataN,
                // featuredataN, environmenttemperaturedataN, boardtemperaturedataN.
                ChartDataDAO.TableCreate(mDevice.WorkInfo.ChartDataPath, ChartDataTableName);
                FeatureDataDAO.TableCreate(mDevice.WorkInfo.ChartDataPath, FeatureDataTableName);
                // Sensor tables are created only when the device type has at least one sensor of
                // that kind.
                if (EnvTemperatureDataTableName.Length > 0)
                {
                    EnvTemperatureDataDAO.TableCreate(mDevice.WorkInfo.ChartDataPath, EnvTemperatureDataTableName);
                }
                if (BoardTemperatureDataTableName.Length > 0)
                {
                    BoardTemperatureDataDAO.TableCreate(mDevice.WorkInfo.ChartDataPath, BoardTemperatureDataTableName);
                }
                // One air pressure table is created per run, whatever the sensor counts.
                AirPressureDataDAO.TableCreate(mDevice.WorkInfo.ChartDataPath, AirPressureDataTableName);
                //修改远程工步信息，为了确保复位到测试中，工步信息存在。
                if (SystemCls.DispatchPara.IsTotalCapacityControl)
                {
                    // Total capacity is written only when both arrays exist; otherwise the column
                    // keeps its previous value.
                    if (mDevice.WorkInfo.FlowInfo.Section4_TotalCapacity.BatTotalCapacity != null &&
                        mDevice.WorkInfo.FlowInfo.Section4_TotalCapacity.CapacityAlarmValue != null)
                    {
                        // Same "capacities|alarms" text as the channel overload, with ":" inside
                        // each list.
                        string str = string.Join(":", mDevice.WorkInfo.FlowInfo.Section4_TotalCapacity.BatTotalCapacity);
                        str = str + "|" + string.Join(":", mDevice.WorkInfo.FlowInfo.Section4_TotalCapacity.CapacityAlarmValue);

                        // No filter: every row of the .wi workinfo table gets the same
                        // totalcapacity.
                        SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + mDevice.IndexNumber + ".wi", "update workinfo set totalcapacity='" + str + "'");
                        SQLiteHelp.ExecuteNonQuery(mDevice.WorkInfo.ChartDataPath, "update workinfo set totalcapacity='" + str + "'");
                    }
                }
                // Unlike the channel overload this does not reset endtime, and it updates only the
                // first row by rowid rather than a channel row.
                string Sql = "update workinfo set processname='" + SqlText(mDevice.WorkInfo.ProcessName) +
                           "',flowname='" + SqlText(mDevice.WorkInfo.FlowName) +
                           "',lotno='" + SqlText(mDevice.WorkInfo.LotNo) + "',traycode='" + SqlText(TrayCodeStr) +
                           "',starttime='" + SqlText(mDevice.WorkInfo.StartTime) + "',flowinfo='" + SqlText(FlowParaCls.FlowinfoToString(mDevice.WorkInfo.FlowInfo)) + "'" +
                           ",chartdatapath='" + SqlText(mDevice.WorkInfo.ChartDataPath) + "',batcode='" + SqlText(BatCodeStr) +
                           "',haveexception='" + HaveExceptionStr + "',batpara='" + BatParaStr + "'" +
                           ",batpolarity='" + BatPolarityStr + "' where rowid = 1";
                // The device's .wi file is WorkInfoDirectory\IndexNumber.wi; the chart-data file
                // was filled above.
                SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + mDevice.IndexNumber + ".wi", Sql);
                //发送工艺信息
                mDevice.OrderList.Add(new object[2] { (int)WorkOrderEnum.Flow, FlowinfoToByte(mDevice.WorkInfo.FlowInfo) });//工艺参数
                // A null result means the chart file path is not yet registered; the tray codes
                // are then stored joined with ",".
                if (SQLiteHelp.ExecuteScalar(SystemCls.ChartDataTraycodeQueryFile, "select traycode from traycodewithpath where filepath='" + SqlText(mDevice.WorkInfo.ChartDataPath) + "'") == null)
                {
                    SQLiteHelp.ExecuteNonQuery(SystemCls.ChartDataTraycodeQueryFile, "insert into traycodewithpath (traycode,filepath)values('" + SqlText(string.Join(",", mDevice.WorkInfo.TrayCode)) + "','" + SqlText(mDevice.WorkInfo.ChartDataPath) + "')");
                }
                // The message text depends on SystemCls.UI_Language; "en" gives the English form.
                SystemCls.RealtimeInfoList.Add(SystemCls.UI_Language == "en" ? "Device(" + mDevice.ListNumber + ") Start-up" : "对设备(" + mDevice.ListNumber + ")进行发送工艺操作");
            }
            catch (Exception e)
            {
                // Any failure is reported as its message only; writes that ran before the failure
                // stay in place.
                SystemCls.RealtimeInfoList.Add(e.Message);
            }
        }
        /// <summary>
        /// ChannelIndex is 1-based and is used only when the device type's ControlType is not 0.
        /// </summary>
        public static void ClearDeviceInfo(Device mDevice, int ChannelIndex = 1)
        {
            // Saved before the reset so the manual or automatic setting survives it; it is put
            // back into the device's or the channel's WorkInfo afterwards.
            byte Manual_Auto = mDevice.WorkInfo.Manual_Auto;
            // ControlType 0 resets the whole device; any other value resets only the given
            // channel.
            if (mDevice.DeviceType.ControlType == 0)
            {
                // Order matters: the work state is reset first, then the charts, then Manual_Auto
                // is restored so the reset does not leave its own value.
                mDevice.InitAfterWorkCompleted();
                mDevice.InitLastCharts();
                mDevice.WorkInfo.Manual_Auto = Manual_Auto;
                // -1 passes no channel, while the channel branch passes its 1-based index.
                mDevice.InitRealtimeData(-1);
                mDevice.DebugData.IsAutoRead = false;//在关闭测试状态下确认数据是否是需求数据（抽屉，除湿机，老化柜等）

                // No filter: every row of the device's .wi workinfo table loses its run metadata
                // and its workingsimulationindex goes to 0. Columns not listed, such as
                // totalcapacity, keep their values.
                SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + mDevice.IndexNumber + ".wi", "update workinfo set processname=null,flowname=null,lotno=null,traycode=null,batcode=null,batpolarity=null,starttime=null,endtime=null,chartdatapath=null,flowinfo=null,haveexception=null,batpara=null,workingsimulationindex=0");
            }
            else
            {
                // The channel reset receives HaveChannelData so it can size its own charts.
                mDevice.Channels[ChannelIndex - 1].InitAfterWorkCompleted(mDevice.DeviceType.HaveChannelData);
                // The device-level Manual_Auto saved above is copied into the channel's WorkInfo.
                mDevice.Channels[ChannelIndex - 1].WorkInfo.Manual_Auto = Manual_Auto;
                mDevice.InitRealtimeData(ChannelIndex);

                // Same column list as the device branch, limited to the channel's row by
                // controltype=1 and the 1-based mindex.
                SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + mDevice.IndexNumber + ".wi", "update workinfo set processname=null,flowname=null,lotno=null,traycode=null,batcode=null,batpolarity=null,starttime=null,endtime=null,chartdatapath=null,flowinfo=null,haveexception=null,batpara=null,workingsimulationindex=0" + " where controltype=1 and mindex=" + ChannelIndex + " ");
            }
        }
        /// <summary>
        /// Deviceindex only names the .wi file; every row of its workinfo_remote table has the
        /// listed columns set to null.
        /// </summary>
        public static void ClearRemoteWorkinfo(int Deviceindex)
        {
            SQLiteHelp.ExecuteNonQuery(SystemCls.WorkInfoDirectory + "\\" + Deviceindex + ".wi", "update workinfo_remote set processname=null,flowname=null,lotno=null,traycode=null,batcode=null,batpara=null,batpolarity=null");
        }
        /// <summary>
        /// Builds the recipe block in the order the fields are appended, each value in the byte
        /// order BitConverter gives. The header is the ControlType int, the Channels bytes, the
        /// TotalSection bit mask and an int 0; then section 1, an int 1, and section 2. Each
        /// further section follows only when its bit is set, preceded by an int marker one less
        /// than its section number.
        /// </summary>
        public static byte[] FlowinfoToByte(FlowParaCls.FlowInfoCls Flowinfo)
        {
            byte[] bValues;
            int Num = 0;
            List<byte> btValues = new List<byte>();
            btValues.AddRange(BitConverter.GetBytes((int)Flowinfo.ControlType));
            btValues.AddRange(Flowinfo.Channels);
            // The recipe's own mask is only widened, never narrowed. Value 8 is added under total
            // capacity control, 16384 when any battery polarity is 1, and 32768 when NG culling is
            // on with a positive count. E.g. a mask of 4 with capacity control and one polarity of
            // 1 becomes 4|8|16384 = 16396.
            int TotalSection = Flowinfo.TotalSection;
            if (SystemCls.DispatchPara.IsTotalCapacityControl)
            {
                TotalSection = TotalSection | 8;
            }
            // Stops at the first polarity of 1; one match is enough to set the bit.
            for (int i = 0; i < Flowinfo.Section15_BatPolarity.BatPolarity.Length; i++)
            {
                if (Flowinfo.Section15_BatPolarity.BatPolarity[i] == 1)
                {
                    TotalSection = TotalSection | 16384; break;
                }
            }
            if (SystemCls.ConsNGEnable)
            {
                if (SystemCls.ChannelNGCount > 0)
                {
                    TotalSection = TotalSection | 32768;//启用通道剔除
                }
            }
            // Written after all bits are added, so the mask in the header matches the optional
            // sections that follow.
            btValues.AddRange(BitConverter.GetBytes(TotalSection));//添加工艺参数扩展段位
            // Marker 0 before the first section; Num is reused for every later marker.
            btValues.AddRange(BitConverter.GetBytes(Num));//添加部分数据（预留）
            #region 第一段,工作参数
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.TotalCapacityAlarm));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_V));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_Time));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_I));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_C));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_P));
            btValues.Add(Flowinfo.Section1_Workpara.WarningStopFlag);
            btValues.Add(Flowinfo.Section1_Workpara.OpenVAbnormalStopFlag);
            btValues.Add(Flowinfo.Section1_Workpara.OverVOpenCyleFlag);
            btValues.Add(Flowinfo.Section1_Workpara.OfflineAlarmFlag);
            // Temperatures are scaled by 10 and cast to short, which drops any fraction, e.g. 25.5
            // gives 255; BoardMaxTemp and BatteryMaxTemp below use the same scaling.
            btValues.AddRange(BitConverter.GetBytes((short)(Flowinfo.Section1_Workpara.AlarmTempLowLimit * 10)));
            btValues.AddRange(BitConverter.GetBytes((short)(Flowinfo.Section1_Workpara.AlarmTempUpLimit * 10)));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.CylPressTimes));
            // Scaled by 60 into a short, e.g. 5 gives 300.
            btValues.AddRange(BitConverter.GetBytes((short)(Flowinfo.Section1_Workpara.OfflineAlarmTime * 60)));
            btValues.Add(Flowinfo.Section1_Workpara.LeakageOpenCyleFlag);
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.VoltageAbnormalAbs));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.AlarmPower));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.AlarmResistance));
            btValues.Add(Flowinfo.Section1_Workpara.res4);
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.CurrentAbnormalAbs));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.OpenVoltageLowLimit));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.OpenVoltageUpLimit));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_Temp));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.SampleInterval_Temp_Time));
            btValues.Add(Flowinfo.Section1_Workpara.TempAlarmCyleOpenFlag);
            btValues.Add(Flowinfo.Section1_Workpara.TempForChartFlag);
            btValues.Add(Flowinfo.Section1_Workpara.SaveCurveWhileHalt);
            btValues.Add(Flowinfo.Section1_Workpara.Voltage_UploadStep);
            btValues.Add(Flowinfo.Section1_Workpara.Capacity_UploadStep);
            btValues.Add(Flowinfo.Section1_Workpara.Current_UploadStep);
            btValues.AddRange(BitConverter.GetBytes((short)(Flowinfo.Section1_Workpara.BoardMaxTemp * 10)));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.TempControlDelay));
            btValues.AddRange(BitConverter.GetBytes((short)(Flowinfo.Section1_Workpara.BatteryMaxTemp * 10)));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.Cable_Res_Up));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.Cable_Res_Low));
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section1_Workpara.BatteryMinTemp));
            // The BatteryPara bytes are appended as they are, so their count sets where marker 1
            // lands.
            btValues.AddRange(Flowinfo.Section1_Workpara.BatteryPara);
            #endregion
            Num = 1;
            // Marker 1 before the step list.
            btValues.AddRange(BitConverter.GetBytes(Num));
            #region 第二段，步次参数
            // StepNum is written first and drives the loop, so StepInfo must hold at least StepNum
            // entries.
            btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section2_Steppara.StepNum));
            for (int i = 0; i < Flowinfo.Section2_Steppara.StepNum; i++)
            {
                // Pulse steps are cast to PulseInfoCls and written with a different field set; the
                // step type byte comes first in both forms so a reader can tell them apart.
                if (Flowinfo.Section2_Steppara.StepInfo[i].StepType == StepTypeEnum.PulseAddCC)
                {
                    btValues.Add((byte)Flowinfo.Section2_Steppara.StepInfo[i].StepType);//存入工序
                    btValues.AddRange(BitConverter.GetBytes(((PulseInfoCls)Flowinfo.Section2_Steppara.StepInfo[i]).pulse_count));
                    btValues.Add(((PulseInfoCls)Flowinfo.Section2_Steppara.StepInfo[i]).pulse_type);
                    btValues.AddRange(BitConverter.GetBytes(((PulseInfoCls)Flowinfo.Section2_Steppara.StepInfo[i]).pulse_time));
                    btValues.AddRange(BitConverter.GetBytes(((PulseInfoCls)Flowinfo.Section2_Steppara.StepInfo[i]).pulse_current_up));
                    btValues.AddRange(BitConverter.GetBytes(((PulseInfoCls)Flowinfo.Section2_Steppara.StepInfo[i]).pulse_current_down));
                    btValues.AddRange(BitConverter.GetBytes(((PulseInfoCls)Flowinfo.Section2_Steppara.StepInfo[i]).pulse_res));
                }
                else
                {
                    btValues.Add((byte)Flowinfo.Section2_Steppara.StepInfo[i].StepType);//存入工序
                    // Hours and minutes fold into one short, e.g. 2 h 30 min gives 150, with the
                    // seconds following as a separate byte.
                    btValues.AddRange(BitConverter.GetBytes((short)(Flowinfo.Section2_Steppara.StepInfo[i].WorkTime_Hour * 60 + Flowinfo.Section2_Steppara.StepInfo[i].WorkTime_Minute)));
                    btValues.Add(Flowinfo.Section2_Steppara.StepInfo[i].WorkTime_Second);
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section2_Steppara.StepInfo[i].Current));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section2_Steppara.StepInfo[i].VoltageUpLimit));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section2_Steppara.StepInfo[i].VoltageLowLimit));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section2_Steppara.StepInfo[i].StopCurrent));
                }
            }
            #endregion
            // Bit value 4 adds marker 2 and exactly three time-check records, so TimeCheck must
            // hold at least three entries.
            if ((TotalSection & 4) != 0)
            {
                Num = 2;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第三段（选择性）     
                for (int i = 0; i < 3; i++)
                {
                    btValues.Add(Flowinfo.Section3_TimeCheck.TimeCheck[i].Enable);
                    btValues.Add(Flowinfo.Section3_TimeCheck.TimeCheck[i].Handle);
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section3_TimeCheck.TimeCheck[i].StepNumber));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section3_TimeCheck.TimeCheck[i].Time));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section3_TimeCheck.TimeCheck[i].UpLimit));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section3_TimeCheck.TimeCheck[i].LowLimit));
                }
                #endregion
            }
            // Bit value 8 adds marker 3; it is also forced on by total capacity control above, so
            // both capacity arrays must be non-null whenever that setting is on.
            if ((TotalSection & 8) != 0)
            {
                Num = 3;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第四段    
                for (int i = 0; i < Flowinfo.Section4_TotalCapacity.BatTotalCapacity.Length; i++)
                {
                    // Each value is scaled by 10 and rounded by the "0" format before parsing
                    // back, e.g. 12.34 gives "123" and then 123; this rounds, unlike the short
                    // casts in section 1, which drop the fraction.
                    btValues.AddRange(BitConverter.GetBytes(int.Parse((Flowinfo.Section4_TotalCapacity.BatTotalCapacity[i] * 10).ToString("0"))));
                }
                // The alarm loop runs over BatTotalCapacity's length, so CapacityAlarmValue must
                // be at least as long.
                for (int i = 0; i < Flowinfo.Section4_TotalCapacity.BatTotalCapacity.Length; i++)
                {
                    btValues.AddRange(BitConverter.GetBytes(int.Parse((Flowinfo.Section4_TotalCapacity.CapacityAlarmValue[i] * 10).ToString("0"))));
                }
                #endregion
            }
            // Bit value 16 adds marker 4 and the negative pressure fields in fixed order.
            if ((TotalSection & 16) != 0)
            {
                Num = 4;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第五段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.UPAlarm));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.LOWAlarm));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.DesiredValue));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.DefineTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.AllowLeak));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.JudgeTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.Pump_ONTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.Pump_OFFTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.Break_ONTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.Break_OFFTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.res4));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.res5));
                btValues.Add(Flowinfo.Section5_NegativePressure.ControlMode_Flow);
                btValues.Add(Flowinfo.Section5_NegativePressure.res1);
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.res2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section5_NegativePressure.res3));
                #endregion
            }
            // Bit value 32 adds marker 5 and the trend protection fields.
            if ((TotalSection & 32) != 0)
            {
                Num = 5;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第六段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.StartTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.Vol_Sin_C_Down));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.Vol_Mul_C_Down));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.Times_Mul_C_Down));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.Vol_Sin_D_Up));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.Vol_Mul_D_Up));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.Times_Mul_D_Up));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.res1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.res2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section6_TrendProtect.res3));
                #endregion
            }
            // Bit value 64 adds marker 6 and the constant-current parameters.
            if ((TotalSection & 64) != 0)
            {
                Num = 6;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第七段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.VolDownLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.DeltaVStart));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.DeltaVSet));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.DeltaVTimes));
                btValues.Add(Flowinfo.Section7_CCPara.MidVolEnable);
                btValues.Add(Flowinfo.Section7_CCPara.res);
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.MidV_UpLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.MidV_LowLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.MidV_StartTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.MidV_EndTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.MidV_Interval));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.resshort1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.resshort2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section7_CCPara.resint));
                #endregion
            }
            // Bit value 128 adds marker 7; the four reserved fields come before the CC and CV
            // values.
            if ((TotalSection & 128) != 0)
            {
                Num = 7;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第八段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.res1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.res2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.res3));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.res4));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_VolDownLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_DeltaVStart));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_DeltaVSet));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_DeltaVTimes));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CV_CurUpLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CV_DeltaIStart));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CV_DeltaISet));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CV_DeltaITimes));
                btValues.Add(Flowinfo.Section8_CCCVPara.CC_MidVolEnable);
                btValues.Add(Flowinfo.Section8_CCCVPara.res);
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_MidV_UpLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_MidV_LowLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_MidV_StartTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_MidV_EndTime));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.CC_MidV_Interval));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.resshort1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.resshort2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section8_CCCVPara.resint));
                #endregion
            }
            // Bit value 256 adds marker 8 and the discharge parameters.
            if ((TotalSection & 256) != 0)
            {
                Num = 8;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第九段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.VolUpLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.DeltaVStart));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.DeltaVSet));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.DeltaVTimes));
                btValues.Add(Flowinfo.Section9_DCPara.resbyte1);
                btValues.Add(Flowinfo.Section9_DCPara.resbyte2);
                btValues.Add(Flowinfo.Section9_DCPara.resbyte3);
                btValues.Add(Flowinfo.Section9_DCPara.resbyte4);
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.resshort1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.resshort2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.resshort3));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.resshort4));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.resint1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section9_DCPara.resint2));
                #endregion
            }
            // Bit value 512 writes marker 9 with no data after it.
            if ((TotalSection & 512) != 0)
            {//预留类型9
                Num = 9;
                btValues.AddRange(BitConverter.GetBytes(Num));
            }
            // Bit value 1024 adds marker 10 and the number of StepAddInfo entries, counting
            // entries whose mList is null even though those add no bytes.
            if ((TotalSection & 1024) != 0)
            {
                Num = 10;
                btValues.AddRange(BitConverter.GetBytes(Num));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section11_StepAddPara.StepAddInfo.Count));
                #region 第11段   工步增加的参数信息
                for (int i = 0; i < Flowinfo.Section11_StepAddPara.StepAddInfo.Count; i++)
                {
                    // Each step holds a list of protection settings; each setting writes a short
                    // valid flag, a short alarm level, then its parameters.
                    List<SafeProtectSetCls> stepParam = Flowinfo.Section11_StepAddPara.StepAddInfo[i].mList;

                    if (stepParam == null)//工步没有限制边界
                    { continue; }
                    for (int j = 0; j < stepParam.Count; j++)   //遍历所有的保护界限
                    {
                        SafeProtectSetCls stepInfo = stepParam[j];
                        if (stepInfo == null)
                        { continue; }
                        short ValidStep = 0;//是否启用保护
                        // Only the exact text "True" enables the protection; "true" or any other
                        // value writes 0.
                        if (stepInfo.mIsValid == "True")
                        {
                            ValidStep = 1;
                        }
                        btValues.AddRange(BitConverter.GetBytes(ValidStep));
                        short notifysignal = (short)stepInfo.mAlarmLevel;//问题等级
                        btValues.AddRange(BitConverter.GetBytes(notifysignal));
                        // Each parameter is written by its declared type, matched ignoring case. A
                        // value that fails to parse, or an unknown type, writes nothing, so record
                        // lengths vary with the data.
                        for (int iCount = 0; iCount < stepInfo.mParams.Count; iCount++)
                        {
                            SafeProtectParamCls stepChildInfo = stepInfo.mParams[iCount];
                            switch (stepChildInfo.mValueType.ToLower())
                            {
                                case "int":
                                    // Num is reused as the parse target here; each later section
                                    // sets Num again before writing its marker.
                                    if (int.TryParse(stepChildInfo.mDefaultValue, out Num))
                                    {
                                        btValues.AddRange(BitConverter.GetBytes(Num));
                                    }
                                    break;
                                case "short":
                                    float fot = 0;
                                    if (float.TryParse(stepChildInfo.mDefaultValue, out fot))
                                    {
                                        short shortTemp;
                                        // With an Enlarge factor the value is scaled before the
                                        // short cast, e.g. factor 10 and "3.7" give 37; the cast
                                        // drops any fraction.
                                        if (stepChildInfo.Enlarge != 1)//缩放指定倍数，存储
                                        {
                                            shortTemp = (short)(stepChildInfo.Enlarge * fot);
                                        }
                                        else
                                        {
                                            shortTemp = (short)fot;
                                        }
                                        btValues.AddRange(BitConverter.GetBytes(shortTemp));
                                    }
                                    break;
                                case "float":
                                    float f = 0;
                                    if (float.TryParse(stepChildInfo.mDefaultValue, out f))
                                    {
                                        btValues.AddRange(BitConverter.GetBytes(f));
                                    }
                                    break;
                                case "byte":
                                    byte b = 0;
                                    // Only values from 0 to 255 parse as a byte; anything else is
                                    // skipped.
                                    if (byte.TryParse(stepChildInfo.mDefaultValue, out b))
                                    {
                                        btValues.Add(b);
                                    }
                                    break;
                            }
                        }
                    }
                }
                #endregion
            }
            // Bit value 2048 adds marker 11, then StepNum and that many FY_Add_List records; the
            // list must hold at least StepNum entries.
            if ((TotalSection & 2048) != 0)
            {
                Num = 11;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第12段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.StepNum));
                for (int i = 0; i < Flowinfo.Section12_FY_Addition.StepNum; i++)
                {
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].AlarmUP));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].AlarmLow));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].WorkUp));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].WorkLow));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].TimeLimit));
                    btValues.Add(Flowinfo.Section12_FY_Addition.FY_Add_List[i].res1);
                    btValues.Add(Flowinfo.Section12_FY_Addition.FY_Add_List[i].res2);
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].res3));
                    btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section12_FY_Addition.FY_Add_List[i].res4));
                }
                #endregion
            }
            // Bit value 16384 adds marker 14 and one byte per battery polarity; the values 4096
            // and 8192 have no branch, so they add nothing.
            if ((TotalSection & 16384) != 0)
            {
                Num = 14;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第15段
                for (int i = 0; i < Flowinfo.Section15_BatPolarity.BatPolarity.Length; i++)
                {
                    btValues.Add(Flowinfo.Section15_BatPolarity.BatPolarity[i]);
                }
                #endregion
            }
            // Bit value 32768 adds marker 15 and the NG count as one byte; the cast keeps the low
            // 8 bits, so in the default unchecked context 300 would become 44.
            if ((TotalSection & 32768) != 0)
            {
                Num = 15;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第16段
                btValues.Add((byte)SystemCls.ChannelNGCount);
                #endregion
            }
            // Bit value 65536 adds marker 16 and the final protection limits.
            if ((TotalSection & 65536) != 0)
            {
                Num = 16;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第17段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalVolUp));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalVolLow));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalCurrent));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalVolLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalCurrentLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalCCLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.FinalDCLimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.res1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.res2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.res3));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.res4));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section17_FinalProtect.res5));
                #endregion
            }
            // Bit value 131072 adds marker 17 and the contact check settings.
            if ((TotalSection & 131072) != 0)
            {
                Num = 17;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第18段
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.Check_Mode));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.Max_NG_Cell));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.Voltage));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.Current));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.Delay));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.V_Uplimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.V_Lowlimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.I_Uplimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.I_Lowlimit));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.DeltaV));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res3));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res4));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res5));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res6));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section18_ContackCheck.res7));
                #endregion
            }
            // Bit value 262144 adds marker 18; the charge and discharge rates go in as single
            // bytes, the rest through BitConverter.
            if ((TotalSection & 262144) != 0)
            {
                Num = 18;
                btValues.AddRange(BitConverter.GetBytes(Num));
                #region 第19段
                btValues.Add(Flowinfo.Section19_Rate.Charge);
                btValues.Add(Flowinfo.Section19_Rate.DisCharge);
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.res1));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.Set_Charge));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.Set_DisCharge));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.Start_Charge));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.Start_DisCharge));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.res2));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.res3));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.res4));
                btValues.AddRange(BitConverter.GetBytes(Flowinfo.Section19_Rate.res5));
                #endregion
            }
            // The block's length depends on the set bits, the step counts and the parsed
            // protection values, so it is never fixed.
            bValues = btValues.ToArray();
            return bValues;
        }
        /// <summary>
        /// Writes ChannelNo as an int, then exactly ten records starting at StartIndex, so callers
        /// page through DataInfoList ten entries at a time.
        /// </summary>
        public static byte[] WorkingSimulationinfoToByte(FlowParaCls.FlowInfoCls.WorkingSimulationCls WorkingSimulationinfo,int ChannelNo,int StartIndex)
        {
            byte[] bValues;
            try
            {
                List<byte> btValues = new List<byte>();
                btValues.AddRange(BitConverter.GetBytes(ChannelNo));
                // Positions past the list end are padded, e.g. 12 entries with StartIndex 10 give
                // entries 10 and 11 followed by eight padding records.
                for (int i = StartIndex; i < StartIndex + 10; i++)
                {
                    if (i < WorkingSimulationinfo.DataInfoList.Count)
                    {
                        // Step numbers are stored 1-based, so list index 0 goes out as 1.
                        btValues.AddRange(BitConverter.GetBytes(WorkingSimulationinfo.DataInfoList[i].Index + 1));//存入工艺中的工步序号从1开始
                        btValues.AddRange(BitConverter.GetBytes(WorkingSimulationinfo.DataInfoList[i].Time_ms));
                        btValues.AddRange(BitConverter.GetBytes(WorkingSimulationinfo.DataInfoList[i].Para));
                    }
                    else
                    {
                        // Padding records carry step number -1 with zero time and parameter, which
                        // marks them as empty.
                        btValues.AddRange(BitConverter.GetBytes(-1));//工步号                     
                        btValues.AddRange(BitConverter.GetBytes(0));
                        btValues.AddRange(BitConverter.GetBytes(0));
                    }
                }
                bValues = btValues.ToArray();
                return bValues;
            }
            catch (Exception)
            {
                // Any exception, such as a negative StartIndex or a null list, yields null instead
                // of a partial block, so callers must check for null.
                return null;
            }
         }
        /// <summary>
        /// 将测试结果记录类转成JSON字符串
        /// </summary>
        public static string ResultDataToString(ResultDataCls ResulteData)
        {
            // Serializes with Newtonsoft.Json's default settings; StringToResultData reverses it.
            return JsonConvert.SerializeObject(ResulteData);
        }
        /// <summary>
        /// 将JSON字符串转成测试结果记录类
        /// </summary>
        public static ResultDataCls StringToResultData(string DataString)
        {
            try
            {
                // Malformed text, or any other exception while deserializing, returns null, as
                // does the JSON text null, so callers cannot tell a failure from a stored null.
                return JsonConvert.DeserializeObject<ResultDataCls>(DataString);
            }
            catch (Exception) { return null; }
        }
       
    }
}
