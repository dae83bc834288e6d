/*
 * Models one test device: its network address, type, per-channel objects, run state and the last
 * chart points used to continue curves. Work information and the zeroing state live in per-device
 * SQLite files named after IndexNumber under the work-info and adjust directories. GetWorkInfo and
 * GetAdjustInfo create those files on first use or reload them after an unexpected shutdown.
 * InitLastCharts, and each Channel's InitLastChartPoint, must size the chart-point arrays before
 * GetWorkInfo runs, because reloading asks for arrays of the existing lengths. ChannelStateCls
 * holds one channel's live state and can be deep-copied.
 */
using DAL;
using static DAL.SQLiteHelp;

using FlowPara;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace PublicPara
{
    public class Device
    {
        public int IndexNumber;//设备编号，同一计算机上的设备编号不能相同 作为索引使用
        private string listNumber;
        public string ListNumber
        {
            get
            {
                return listNumber;
            }
            set
            {
                // Each assignment replaces the debug data with a new object built from the new
                // list number, dropping anything gathered under the old one.
                DebugData = new DebugDataCls(value);
                listNumber = value;
            }
        }//设备列表编号，作为显示使用
        public string RemoteNumber;//设备远程编号
        public bool Visible;//设备可见，仅在界面显示有效
        public int Port;//套接字端口
        public IPAddress IP;//IP地址
        public string ConnectType;
        public DeviceTypeCls DeviceType;
        #region 公开委托
        public delegate void deletage(Byte[] Bytes);//定义一个0x08透传数据委托
        public event deletage EventForReceive0x08;//托管该事件，需要定义好动态委托
        public void Receive0x08DoEvent(Byte[] PassthroughReceiveBytes)
        {
            // The event is raised only when something has subscribed; with no handler, the
            // passthrough bytes are dropped.
            if (this.EventForReceive0x08 != null) this.EventForReceive0x08(PassthroughReceiveBytes);
        }
        public delegate void deletage1(DebugDataModel DebugData_Recive);//定义一个0x07透传数据委托
        public event deletage1 EventForReceive0x07;//托管该事件，需要定义好动态委托
        public void Receive0x07DoEvent(DebugDataModel DebugData_Recive)
        {
            if (this.EventForReceive0x07 != null) this.EventForReceive0x07(DebugData_Recive);
        }
        #endregion
        public WorkInfoCls WorkInfo;//记录本次工作信息，用于控制此次记录曲线、状态等
        public DeviceStateCls DeviceStates;
        public Master_VersionCls Master_Version;
        public string NoteInfo;//备注消息
        public List<object[]> OrderList = new List<object[]>();//工作指令列表
        public string DeviceRemoteState;//远程设备状态
        public string DeviceRemoteState_Display = "";
        public MachineControlStateCls MachineState;
        public string[] LastChartPoint;
        public bool IsSocketConnected;

        public string[] LastEnvTempChartPoint;
        public string[] LastBoardTempChartPoint;
        public string LastAirPressureChartPoint;
        private EnumPara.EnumCls.AutoAdjustState autoAdjustState;
        /// <summary>
        /// 自动调零状态
        /// </summary> 
        public EnumPara.EnumCls.AutoAdjustState AutoAdjustState
        {
            get { return autoAdjustState; }
            set
            {
                // The .ad file is written only on a real change, so repeated identical states
                // cause no database update. That file's table must already exist, which
                // GetAdjustInfo ensures.
                if (value != this.autoAdjustState)
                {
                    autoAdjustState = value;
                    AdjustDeviceDAO.UpdateAdjustState(SystemCls.AdjustDirectory + "\\" + this.IndexNumber + ".ad",value);
                }
            }
        }

        //遍历所有通道 保存曲线上最后一个点数据
        public void GetWorkInfo()
        {
            // Device work info is reset before reading. Only ControlType 1 devices get per-channel
            // work info, so channel rows are expected only for them.
            WorkInfo = new WorkInfoCls(this.DeviceType);
            if (DeviceType.ControlType == 1)
            {
                for (int i = 0; i < Channels.Length; i++)
                {
                    Channels[i].WorkInfo = new WorkInfoCls(Channels[i].BatVisible.Count(o => o));
                }
            }

            FileHelp.DirectoryExist(SystemCls.WorkInfoDirectory, true);

            string infoFileName = SystemCls.WorkInfoDirectory + "\\" + this.IndexNumber + ".wi";

            if (!FileHelp.FileExist(infoFileName))  //不存在则创建
            {
                // A new file gets fresh work-info, remote and device-state tables with their
                // initial rows. No chart points are restored because nothing has been saved yet.
                WorkInfoDeviceDAO.TableCreate(infoFileName);
                WorkInfoDeviceDAO.Add(infoFileName, this);
                this.WorkInfo.Manual_Auto = 0;
                WorkInfoRemoteDAO.TableCreate(infoFileName);
                WorkInfoRemoteDAO.Add();
                DeviceStateReomteDAO.TableCreate(infoFileName);
                DeviceStateReomteDAO.Add();
            }
            else          //存在则试图读取 适于程序意外关闭
            {
                DataTable dataTable_WorkInfo = SQLiteHelp.ExecuteDataTable(infoFileName, string.Format("select * from workinfo"));
                // An empty or unreadable table returns early and leaves every in-memory chart
                // point as it was.
                if (dataTable_WorkInfo == null || dataTable_WorkInfo.Rows.Count <= 0) return;

                // The expected count is one device row plus one row per channel for ControlType 1,
                // so 8 channels expect 9 rows. ControlType 0 expects only the device row.
                int workinfoCount = DeviceType.ControlType == 0 ? 1 : Channels.Length + 1;
                //表格数量对不上则重新创建文件和表格
                if (dataTable_WorkInfo.Rows.Count != workinfoCount)
                {
                    // A mismatch, such as a changed channel count, discards the saved state and
                    // rebuilds the file as for a new device.
                    FileHelp.DeleteFile(infoFileName);
                    WorkInfoDeviceDAO.TableCreate(infoFileName);
                    WorkInfoDeviceDAO.Add(infoFileName, this);
                    this.WorkInfo.Manual_Auto = 0;
                    WorkInfoRemoteDAO.TableCreate(infoFileName);
                    WorkInfoRemoteDAO.Add();
                    DeviceStateReomteDAO.TableCreate(infoFileName);
                    DeviceStateReomteDAO.Add();
                }

                // The table is re-read so the loop below sees the rebuilt rows rather than the
                // stale table.
                dataTable_WorkInfo = SQLiteHelp.ExecuteDataTable(infoFileName, string.Format("select * from workinfo"));

                //每遍历一次一个表对应一个通道
                for (int i = 0; i < dataTable_WorkInfo.Rows.Count; i++)
                {
                    string[] pointData;
                    // Row 0 belongs to the device itself, and row i belongs to Channels[i - 1].
                    if (i == 0)
                    {
                        WorkInfo.GetParameter(dataTable_WorkInfo.Rows[i]);
                        if (!string.IsNullOrEmpty(WorkInfo.ChartDataPath))
                        {
                            // The request uses the current array length, so LastChartPoint must
                            // already be sized. A null result keeps the existing points.
                            pointData = WorkInfo.GetLastChartPoint(LastChartPoint.Length);
                            if (pointData!=null)LastChartPoint = pointData;

                            pointData = WorkInfo.GetLastBoardTempChartPoint(LastBoardTempChartPoint.Length);
                            if (pointData != null) LastBoardTempChartPoint = pointData;

                            pointData = WorkInfo.GetLastEnvTempChartPoint(LastEnvTempChartPoint.Length);
                            if (pointData != null) LastEnvTempChartPoint = pointData;
                        }
                    }
                    else
                    {
                        // The same restore runs per channel, using each channel's own array
                        // lengths.
                        Channels[i - 1].WorkInfo.GetParameter(dataTable_WorkInfo.Rows[i]);
                        if (!string.IsNullOrEmpty(Channels[i - 1].WorkInfo.ChartDataPath))
                        {
                            pointData = Channels[i - 1].WorkInfo.GetLastChartPoint(Channels[i - 1].LastChartPoint.Length);
                            if (pointData != null) Channels[i - 1].LastChartPoint = pointData;

                            pointData = Channels[i - 1].WorkInfo.GetLastBoardTempChartPoint(Channels[i - 1].LastBoardTempChartPoint.Length);
                            if (pointData != null) Channels[i - 1].LastBoardTempChartPoint = pointData;

                            pointData = Channels[i - 1].WorkInfo.GetLastEnvTempChartPoint(Channels[i - 1].LastEnvTempChartPoint.Length);
                            if (pointData != null) Channels[i - 1].LastEnvTempChartPoint = pointData;
                        }
                    }
                }
            }
        }
        /// <summary>
        ///获取调零数据
        /// </summary>
        public void GetAdjustInfo()
        {
            // This follows the same create-or-reload pattern as GetWorkInfo, using IndexNumber.ad
            // in the adjust directory.
            FileHelp.DirectoryExist(SystemCls.AdjustDirectory, true);
            string adjustsFileName = SystemCls.AdjustDirectory + "\\" + this.IndexNumber + ".ad";
            if (!FileHelp.FileExist(adjustsFileName))  //不存在则创建
            {
                AdjustDeviceDAO.TableCreate(adjustsFileName);
                AdjustDeviceDAO.Add();

                // The assignment goes through the property setter, which writes to the new file
                // only if the value differs from the current in-memory state.
                this.AutoAdjustState = EnumPara.EnumCls.AutoAdjustState.NoAdjust;
            }
            else          //存在则试图读取 适于程序意外关闭
            {
                DataTable dataTable_data = SQLiteHelp.ExecuteDataTable(adjustsFileName, string.Format("select * from deviceadjust"));
                if (dataTable_data == null || dataTable_data.Rows.Count <= 0) return;
                int state = 0;
                // An empty or non-numeric cell fails to parse and leaves state at 0. State 0 maps
                // to NoAdjust below instead of being cast.
                int.TryParse(dataTable_data.Rows[0]["adjuststate"].ToString(),out state);
                if (state != 0)
                {
                    this.AutoAdjustState = (EnumPara.EnumCls.AutoAdjustState)state;
                }
                else
                {
                    this.AutoAdjustState = EnumPara.EnumCls.AutoAdjustState.NoAdjust;
                }
            }
        }
        public DebugDataCls DebugData = null;//设备调试数据
        public bool IsOpenForm_LowComputerDebug = false;
        public bool UpdateDevice { get; set; }//设备是否在升级中
        /// <summary>
        /// 打开通道打印窗体状态
        /// </summary>
        public bool IsOpenDevicePrintForm = false;
        public byte[] UpdateMidAndLowComputerByteData;
        public int UpdateMidAndLowComputerCount = 5;
        public FrockCls ReceiveFrockData = null;
        public Channel[] Channels;
        public bool[] CurrentSelectChannels;
        /// <summary>
        /// 初始化各通道实时数据
        /// </summary>
        /// <param name="ChannelIndex">单通道 通道编号 </param>
        public void InitRealtimeData(int ChannelIndex = -1)
        {
            //多通道 全部通道完成后 调用 不传参数
            if (ChannelIndex == -1)
            {
                // With no index, every channel is reset, each sized by
                // DeviceType.BatCountInChannel rather than Channel.BatCount, and the device-level
                // state is rebuilt too.
                for (int i = 0; i < Channels.Length; i++)
                {
                    Channels[i].ChannelState = new ChannelStateCls(this.DeviceType.BatCountInChannel[i]);
                }
                DeviceStates = new DeviceStateCls(this.DeviceType);
            }
            else//单通道 通道结束后调用 handle - 1
            {
                // ChannelIndex is 1-based here, so 3 resets Channels[2]. DeviceStates is left
                // untouched.
                this.Channels[ChannelIndex - 1].ChannelState = new ChannelStateCls(this.DeviceType.BatCountInChannel[ChannelIndex - 1]);
            }
        }
        /// <summary>
        /// 工作完成后调用的内存初始化函数
        /// </summary>
        public void InitAfterWorkCompleted()
        {
            // Only the device-level work info is reset; channels reset theirs through
            // Channel.InitAfterWorkCompleted.
            WorkInfo = new WorkInfoCls(this.DeviceType);
        }
        ///初始化各个通道的的上次记录点 全部清空
        public void InitLastCharts()
        {
            // Selection flags restart all false, one per channel.
            this.CurrentSelectChannels = new bool[this.DeviceType.ChannelCount];

            // With channel data, one slot per channel comes in addition to the battery slots. For
            // example, 4 channels and 32 batteries give 36 slots, otherwise 32. Elements stay
            // null.
            if (this.DeviceType.HaveChannelData)
            {
                //跟数据通道的换样式统一
                LastChartPoint = new string[this.DeviceType.ChannelCount + this.DeviceType.RealTotalBatCount];
            }
            else
            {
                this.LastChartPoint = new string[this.DeviceType.RealTotalBatCount];
            }


            this.LastEnvTempChartPoint = new string[this.DeviceType.EnvironmentTemperatureCount];
            this.LastBoardTempChartPoint = new string[this.DeviceType.BoardTemperatureCount];
            this.LastAirPressureChartPoint = string.Empty;
        }
    }
    /// <summary>
    /// 通道状态类
    /// </summary>
    [Serializable]
    public class ChannelStateCls
    {
        public EnumPara.EnumCls.DeviceExceptionEnum ChErr_Status;     //通道设备错误状态
        public EnumPara.EnumCls.ChannelStateEnum ChRun_Status;        //通道运行状态
        public EnumPara.EnumCls.BatExceptionAndStopCodeEnum ChannelException;    //通道内部错误信息
        public WorkStepStateCls Ch_WorkStepState;        //通道步次状态  工步索引 工步剩余时间 工作的停止条件
        public RealtimeDataCls CH_RealtimeData;            //实时数据集合
        public string ChannelCurStepState;
        /// <summary>
        /// Copies by a round trip through binary serialization. Every object reachable from this
        /// instance must be serializable or Serialize throws, and the copy shares no references
        /// with the original.
        /// </summary>
        public ChannelStateCls DeepClone()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            binaryFormatter.Serialize(stream, this);
            stream.Position = 0;
            return binaryFormatter.Deserialize(stream) as ChannelStateCls;
        }
        public ChannelStateCls(int BatCount)
        {
            // The step state is sized per battery, while the realtime data starts empty.
            Ch_WorkStepState = new WorkStepStateCls(BatCount);
            CH_RealtimeData = new RealtimeDataCls();
        }
    }
}
