/*
 * Holds application-wide state and the startup sequence in one static class: fixed paths under the
 * startup folder, login values read from an ini file, the current user, device and tab selection,
 * and settings loaded through the DAO classes. Startup runs InitPara, then GetSetPara, then
 * InitParaAfterGetPara. The first builds the DAO table descriptions and loads device types. The
 * second loads devices and settings and records any failure in a flag. The third builds the
 * process list, creates data folders and tables and logs the start. Setters for user, device and
 * tab raise EventTrigger notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using EnumPara;
using FlowPara;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Data;

namespace PublicPara
{
    public static class SystemCls
    {
        #region 常量定义
        /// <summary>
        /// 登录设置文件，默认用户名及各个密码保存在此，不写在程序中
        /// </summary>
        private static readonly string mLoginSetFile = Application.StartupPath + "\\login.ini";
        /// <summary>
        /// 默认用户名
        /// </summary>
        public static readonly string SetUser = FileHelp.ReadIniFile("login", "setuser", mLoginSetFile);
        /// <summary>
        /// 默认密码
        /// </summary>
        public static readonly string SetPassword = FileHelp.ReadIniFile("login", "setpassword", mLoginSetFile);
        /// <summary>
        /// 最高权限登录密码
        /// </summary>
        public static readonly string SetSupperPassword = FileHelp.ReadIniFile("login", "setsupperpassword", mLoginSetFile);
        /// <summary>
        /// 软件登录时DEBUG权限的密码
        /// </summary>
        public static readonly string DebugPassword = FileHelp.ReadIniFile("login", "debugpassword", mLoginSetFile);
        /// <summary>
        /// 设置文件夹
        /// </summary>
        public static readonly string SetDirectory = Application.StartupPath + "\\set";
        /// <summary>
        /// 系统设置参数
        /// </summary>
        public static readonly string SystemSetFile = SetDirectory + "\\system.set";
        /// <summary>
        /// 设备类型参数
        /// </summary>
        public static readonly string DeviceTypeFile = SetDirectory + "\\devt.set";
        /// <summary>
        /// 流程集参数
        /// </summary>
        public static readonly string ProcessSetFile = SetDirectory + "\\p.set";
        /// <summary>
        /// 用户参数
        /// </summary>
        public static readonly string UserSetFile = SetDirectory + "\\user.set";
        /// <summary>
        /// 停止代码
        /// </summary>
        public static readonly string StopCodeFile = SetDirectory + "\\sc.set";

        /// <summary>
        /// <para>---------------------------------------------</para>
        /// <para>以下为软件运行过程中生成的文件数据</para>
        /// <para>---------------------------------------------</para>
        /// <para>设备的工作信息文件夹</para>
        /// </summary>
        public static readonly string WorkInfoDirectory = Application.StartupPath + "\\wi";
        /// <summary>
        /// 设备存放数据的文件夹
        /// </summary>
        public static readonly string DataDirectory = Application.StartupPath + "\\data";
        /// <summary>
        /// 结果数据文件保存到此文件夹
        /// </summary>
        public static readonly string ResultDataDirectory = DataDirectory + "\\resultdata";
        /// <summary>
        /// 充放电过程中的曲线数据
        /// </summary>
        public static readonly string ChartDataDirectory = DataDirectory + "\\chartdata";
        /// <summary>
        /// <para>搜索指定条件下的曲线数据时，大车序同路径的集合</para>
        /// </summary>
        public static readonly string ChartDataTraycodeQueryFile = ChartDataDirectory + "\\twp.path";
        /// <summary>
        /// <para>结果数据文件同存储路径的集合</para>
        /// </summary>
        public static readonly string ResultdataPathQueryFile = ResultDataDirectory + "\\rpf.path";

        /// <summary>
        /// 历史工作信息记录文件夹
        /// </summary>
        public static readonly string HistroyDirectory = Application.StartupPath + "\\histroy";
        /// <summary>
        /// 客户矫正数据保存到此文件夹
        /// </summary>
        public static readonly string AdjustDirectory = Application.StartupPath + "\\adjust";
        /// <summary>
        /// 保存同路径大车序的集合
        /// </summary>
        public static readonly string HistroyFile = SystemCls.HistroyDirectory + "histroy.wi";
        /// <summary>
        /// 打印数据存储文件夹
        /// </summary>
        public static readonly string PrintDirectory = Application.StartupPath + "\\print";

        /// <summary>
        /// 单元的默认宽度
        /// </summary>
        public static readonly int UnitDefaultWith = 200;
        /// <summary>
        /// 单元的默认高度
        /// </summary>
        public static readonly int UnitDefaultHeith = 150;
        #endregion

        #region 变量
        /// <summary>
        /// Backing field for LogInUserName; it holds an empty string until the property setter is
        /// first assigned.
        /// </summary>
        private static string mLogInUserName = "";
        /// <summary>
        /// 用于记录每个页面的实时数据，便于操作员查看
        /// </summary>
        public static List<string> RealtimeInfoList = new List<string>();
        public static bool ConsNGEnable = false;
        /// <summary>
        /// NG表格使用的通道数量
        /// </summary>
        public static int ChannelNGCount = 256;

        /// <summary>
        /// Display layout counts, each starting at 1 and overwritten through the out parameters of
        /// DeviceDisplyDAO.Get inside GetSetPara; callers read them through ShowLine, ShowRow and
        /// ShowCol only.
        /// </summary>
        private static int mShowLine = 1;
        private static int mShowRow = 1;
        private static int mShowCol = 1;

        /// <summary>
        /// Chooses how SelectedDeviceIndexNumber reacts to a change: 2 moves focus, notifies the
        /// form of the current tab and refreshes the message form's row/column; 1 only refreshes
        /// the row/column; any other value raises nothing.
        /// </summary>
        public static int SelectedTrigger = 0;

        private static int mSelectedDeviceIndexNumber;
        public static int SelectedChIndex { get; set; }
        /// <summary>
        /// Backing field for SelectedTabPageName; the device setter calls ToLower on it under
        /// trigger 2, so a tab name must be assigned before such a device change.
        /// </summary>
        private static string mSelectedTabPageName;

        /// <summary>
        /// Filled by DeviceTypeDAO.Get in InitPara and exposed read-only as DeviceTypeList.
        /// </summary>
        private static List<DeviceTypeCls> mDeviceTypeList;
        /// <summary>
        /// Assigned from DeviceInfoDAO.Get in GetSetPara; InitParaAfterGetPara reads its Length, so
        /// GetSetPara must have set it first.
        /// </summary>
        private static Device[] mAllDevice;
        private static List<FlowParaCls.ProcessInfoCls> mAllProcessList;

        /// <summary>
        /// Result of GetSetPara: on an exception the flag is false and the message holds the
        /// exception text, instead of the exception reaching the caller.
        /// </summary>
        private static bool mIsGetParaSuccess = false;
        /// <summary>
        /// Starts true and changes only through the IsConnectedServer setter.
        /// </summary>
        private static bool mIsConnectedServer = true;
        private static string mGetParaErrorMessage = "";

        /// <summary>
        /// Set in InitPara from the UI culture's IETF tag; log texts are written in English only
        /// when it equals exactly "en", so a tag such as "en-US" takes the Chinese branch.
        /// </summary>
        public static string UI_Language = "";
        /// <summary>
        /// “电压”设置时使用的倍数
        /// </summary>
        public static float VoltageRate = 0.1f;
        /// <summary>
        /// 发送指令时添加时间戳
        /// </summary>
        public static bool SendTimeStamp = false;

        /// <summary>
        /// 最高权限用户登录时（软件权限值=255）的权限状况（默认全部有权限）
        /// </summary>
        public static int UserAuthority = 0;

        #endregion

        #region 属性
        /// <summary>
        /// 当前的登录账号
        /// </summary>
        public static string LogInUserName
        {
            get { return SystemCls.mLogInUserName; }
            set
            {
                // Stored before the event fires so handlers reading LogInUserName see the new
                // name.
                SystemCls.mLogInUserName = value;
                // Raised on every assignment, including one that repeats the current name.
                EventTrigger.DoUserChange();
            }
        }
        /// <summary>
        /// 当前选中的设备编号
        /// </summary>
        public static int SelectedDeviceIndexNumber
        {
            get { return mSelectedDeviceIndexNumber; }
            set
            {
                // Events fire only when the index actually changes; assigning the current index
                // again stores it and notifies nothing.
                if (mSelectedDeviceIndexNumber != value)
                {
                    int NewIndex = value;
                    mSelectedDeviceIndexNumber = value;

                    if (SelectedTrigger == 2)
                    {
                        // Focus moves to the new device's display first, then the form for the
                        // active tab is told, then the message form updates its row/column.
                        EventTrigger.DoDeviceShowFormSetFocus(NewIndex);

                        // The tab name is compared in lowercase; a name matching none of the four
                        // tabs still gets the focus change and the row/column refresh.
                        if (mSelectedTabPageName.ToLower() == "tp_data")
                        {
                            EventTrigger.DoDataFormChangeDeveice(mSelectedDeviceIndexNumber);
                        }
                        else if (mSelectedTabPageName.ToLower() == "tp_manualoperate")
                        {
                            EventTrigger.DoManualOperateFormChangeDeveice(mSelectedDeviceIndexNumber);
                        }
                        else if (mSelectedTabPageName.ToLower() == "tp_io")
                        {
                            EventTrigger.DoIOFormChangeDeveice(mSelectedDeviceIndexNumber);
                        }
                        else if (mSelectedTabPageName.ToLower() == "tp_ng")
                        {
                            EventTrigger.DoNGFormChangeDeveice(mSelectedDeviceIndexNumber);
                        }
                        EventTrigger.DoSetMessageFormRowCol();
                    }
                    else if (SelectedTrigger == 1)
                    {
                        EventTrigger.DoSetMessageFormRowCol();
                    }
                }
                else
                {
                    mSelectedDeviceIndexNumber = value;
                }
            }
        }
        /// <summary>
        /// 当前选中的标签编号
        /// </summary>
        public static string SelectedTabPageName
        {
            get { return mSelectedTabPageName; }
            set
            {
                mSelectedTabPageName = value;
                // Raised on every assignment, after the field is stored so handlers see the new
                // tab name.
                EventTrigger.DoMainFormTabPageChange();
            }
        }
        /// <summary>
        /// 可选设备类型种类
        /// </summary>
        public static List<DeviceTypeCls> DeviceTypeList { get { return SystemCls.mDeviceTypeList; } }
        /// <summary>
        /// 分配机当中的可用设备
        /// </summary>
        public static Device[] AllDevice { get { return SystemCls.mAllDevice; } }
        /// <summary>
        /// 所有可供使用的流程集
        /// </summary>
        public static List<FlowParaCls.ProcessInfoCls> AllProcessList
        {
            get { return mAllProcessList; }
            set { mAllProcessList = value; }
        }
        /// <summary>
        /// 显示行
        /// </summary>
        public static int ShowLine { get { return SystemCls.mShowLine; } }
        /// <summary>
        /// 显示排
        /// </summary>
        public static int ShowRow { get { return SystemCls.mShowRow; } }
        /// <summary>
        /// 显示列
        /// </summary>
        public static int ShowCol { get { return SystemCls.mShowCol; } }
        /// <summary>
        /// 获取设置信息时成功标志
        /// </summary>
        public static bool ISGetParaSuccess { get { return SystemCls.mIsGetParaSuccess; } }
        /// <summary>
        /// 是否连接了数据库服务器
        /// </summary>
        public static bool IsConnectedServer
        {
            get { return SystemCls.mIsConnectedServer; }
            set { SystemCls.mIsConnectedServer = value; }
        }
        /// <summary>
        /// 获取出错的错误信息
        /// </summary>
        public static string GetParaErrorMessage { get { return SystemCls.mGetParaErrorMessage; } }
        #endregion

        #region 各个参数类型（用于分配机行为控制）

        /// <summary>
        /// 分配机PC与设备端的通讯参数
        /// </summary>
        public static class DispatchPara
        {
            /// <summary>
            /// Plain static fields with no logic of their own; IsRemoteControl together with
            /// ServerSQLPara.HaveDB decides where InitParaAfterGetPara reads the process list from.
            /// </summary>
            public static IPAddress LocalIP;
            public static int LocalPort;
            public static IPAddress RemoteIP;
            public static int RemotePort;
            public static string PCTag;
            public static string DeviceType;
            public static bool IsRemoteControl = false;
            public static bool IsTotalCapacityControl = false;
        }
        /// <summary>
        /// 连接Server的参数
        /// </summary>
        public static class ServerSQLPara
        {
            /// <summary>
            /// Passed unchanged to SqlHelp.ExecuteDataTable in GetServerProcessSet; HaveDB is a
            /// string compared with "1", not a bool.
            /// </summary>
            public static string ServerName;
            public static string DBName;
            public static string UserName;
            public static string Password;
            public static string HaveDB;
        }
        /// <summary>
        /// 与设备的连接状况
        /// </summary>
        public static class MachinControl
        {
            public static bool ISThirdControl = false;
        }
        /// <summary>
        /// 自动登出参数
        /// </summary>
        public static class AutoLogOut
        {
            /// <summary>
            /// 登录超时使能
            /// </summary>
            public static bool Enabled = false;
            /// <summary>
            /// 登录超时权限
            /// </summary>
            public static bool[] Authority;
            /// <summary>
            /// 登录超时时间
            /// </summary>
            public static int LoginTime_m;
        }
        /// <summary>
        /// 用于恢复历史记录文件瞬间设置的标志
        /// </summary>
        public static class RecoverHistoryFlow
        {
            /// <summary>
            /// 恢复中机器启动了几次
            /// </summary>
            public static int number = -1;
            /// <summary>
            /// 正在恢复的电池
            /// </summary>
            public static int ChannelIndex = -1;
        }

        #endregion

        #region 方法

        /// <summary>
        /// 参数初始化（软件启动时，数据库文件打开前）
        /// </summary>
        public static void InitPara()
        {
            // Exceptions are rethrown unchanged, so a failure here reaches the caller, unlike
            // GetSetPara which only records it.
            try
            {
                //系统的语言种类
                SystemCls.UI_Language = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;

                //文件夹的创建
                FileHelp.DirectoryExist(SystemCls.SetDirectory, true);

                //数据库分页使用的静态变量的初始化
                DeviceTypeDAO.InitTable();
                // InitTable, as shown for TraycodeWithPathDAO and WorkInfoChartDataDAO, builds a
                // table description in memory; the later TableCreate calls read those
                // descriptions, so this block must run before GetSetPara and InitParaAfterGetPara.
                ServerInfoDAO.InitTable();
                DispatchInfoDAO.InitTable();
                MachineControlDAO.InitTable();
                DeviceInfoDAO.InitTable();
                DeviceDisplyDAO.InitTable();
                ProcessListDAO.InitTable();
                FlowListDAO.InitTable();
                UserInfoDAO.InitTable();
                LoginTimeoutDAO.InitTable();
                WorkInfoDeviceDAO.InitTable();
                WorkInfoRemoteDAO.InitTable();
                DeviceStateReomteDAO.InitTable();
                ResultDataPathDAO.InitTable();
                ChartDataDAO.InitTable();
                WorkInfoChartDataDAO.InitTable();
                FeatureDataDAO.InitTable();
                EnvTemperatureDataDAO.InitTable();
                BoardTemperatureDataDAO.InitTable();
                AirPressureDataDAO.InitTable();
                TraycodeWithPathDAO.InitTable();
                StopCodeDAO.InitTable();
                RecoverHistoryFlowDAO.InitTable();
                AdjustDeviceDAO.InitTable();

                //获取设置参数（设备参数除外）必要的设置参数
                mDeviceTypeList = new List<DeviceTypeCls>();
                // The list is allocated just before Get is handed it, so DeviceTypeList is
                // non-null once this line runs.
                DeviceTypeDAO.Get(mDeviceTypeList);

                //安全防护
                SafeProtectSetScheme.InitSafeProtectSetScheme();

            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 从系统参数文件中获取参数（设备参数除外）
        /// </summary>
        public static void GetSetPara()
        {
            // Devices are loaded first because each one's work info, realtime data and adjust info
            // are read right after; any exception from here through the ini reads is caught below.
            try
            {
                //设备
                mAllDevice = DeviceInfoDAO.Get();
                for (int i = 0; i < mAllDevice.Length; i++)
                {
                    //工作信息
                    mAllDevice[i].GetWorkInfo();
                    //实时数据的初始化
                    mAllDevice[i].InitRealtimeData(-1);
                    //矫正数据
                    mAllDevice[i].GetAdjustInfo();
                }
                // Overwrites the three display defaults of 1 through out parameters.
                DeviceDisplyDAO.Get(out mShowLine, out mShowRow, out mShowCol);
                //必要的分配机设置（两种，远程和本地）
                DispatchInfoDAO.Get();
                //ServerPara
                ServerInfoDAO.Get();
                //MachineControl
                MachineControlDAO.Get();

                //登录超时表格创建及表格中数据
                LoginTimeoutDAO.TableCreate();
                // Runs after TableCreate so the login-timeout table exists before it is read.
                LoginTimeoutDAO.Get();

                //历史记录文件夹存储断电恢复历史记录文件
                RecoverHistoryFlowDAO.TableCreate();

                //电压倍数
                string vrstring = FileHelp.ReadIniFile("voltagerate", "value", Application.StartupPath + "\\operation.ini");
                // A missing or non-numeric value writes 10 back to operation.ini and leaves
                // VoltageRate at its current value, 0.1 unless changed, which is what 10 selects.
                int vr = 0;
                if (!int.TryParse(vrstring, out vr))
                {
                    FileHelp.WriteIniFile("voltagerate", "value", "10", Application.StartupPath + "\\operation.ini");
                }
                else
                {
                    // 10 gives 0.1 and 100 gives 0.01; any other integer, e.g. 50, is ignored and
                    // VoltageRate stays as it was.
                    switch (vr)
                    {
                        case 10: SystemCls.VoltageRate = 0.1f; break;
                        case 100: SystemCls.VoltageRate = 0.01f; break;
                        default: break;
                    }
                }

                //是否在发送命令时添加时间戳
                string sendtimestamp = FileHelp.ReadIniFile("sendtimestamp", "value", Application.StartupPath + "\\operation.ini");
                // Only the exact string "1" turns timestamps on; anything else leaves
                // SendTimeStamp unchanged, never resetting it to false.
                if (sendtimestamp == "1")
                {
                    SystemCls.SendTimeStamp = true;
                }

                // Reached only when every step above completed without an exception.
                mIsGetParaSuccess = true;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; callers learn of it only by checking
                // ISGetParaSuccess and reading GetParaErrorMessage.
                mGetParaErrorMessage = ex.Message;
                mIsGetParaSuccess = false;
            }
        }
        /// <summary>
        /// 得到所有设置参数之后的的初始化
        /// </summary>
        public static void InitParaAfterGetPara()
        {
            //流程集
            SystemCls.AllProcessList = new List<FlowPara.FlowParaCls.ProcessInfoCls>();

            // The server is used only when remote control is on and HaveDB is exactly "1";
            // otherwise the list comes from the local process and flow tables, created first if
            // absent.
            if (SystemCls.DispatchPara.IsRemoteControl && SystemCls.ServerSQLPara.HaveDB == "1")
            {
                SystemCls.AllProcessList = GetServerProcessSet();
            }
            else
            {
                string[] processnames;

                //创建表格
                ProcessListDAO.TableCreate();
                FlowListDAO.TableCreate();

                //获取流程集名称
                processnames = ProcessListDAO.Get();
                // A null name array leaves AllProcessList as the empty list created above.
                if (processnames != null)
                {
                    for (int i = 0; i < processnames.Length; i++)
                    {
                        FlowPara.FlowParaCls.ProcessInfoCls ProcessInfo = new FlowPara.FlowParaCls.ProcessInfoCls();
                        ProcessInfo.AllFlowList = new List<FlowPara.FlowParaCls.FlowInfoCls>();
                        //获取指定流程类型的具体流程
                        ProcessInfo.ProcessName = processnames[i];
                        // Flows are looked up by process name; a null result still adds the
                        // process, with an empty flow list.
                        FlowPara.FlowParaCls.FlowInfoCls[] flows = FlowListDAO.Get(ProcessInfo.ProcessName);
                        if (flows != null)
                        {
                            ProcessInfo.AllFlowList.AddRange(flows);
                        }
                        SystemCls.AllProcessList.Add(ProcessInfo);
                    }
                }
            }

            // The parent data folder is handled before its resultdata and chartdata subfolders.
            FileHelp.DirectoryExist(SystemCls.DataDirectory, true);
            FileHelp.DirectoryExist(SystemCls.ResultDataDirectory, true);
            FileHelp.DirectoryExist(SystemCls.ChartDataDirectory, true);
            FileHelp.DirectoryExist(SystemCls.PrintDirectory, true);

            //单个文件中的电池序与存储路径
            TraycodeWithPathDAO.TableCreate();
            //结果数据固定文件同存储路径
            ResultDataPathDAO.TableCreate();

            // The stop-code dictionary is replaced with an empty one before the stop-code table is
            // created and StopCodeDAO.Get runs.
            EnumCls.BatStopCodeDic = new Dictionary<byte, string[]>();
            StopCodeDAO.TableCreate();
            StopCodeDAO.Get();

            //日志文件夹和日志记录表初始化
            LogRecord.InitTable();
            //日志文件清理
            LogRecord.Delete();
            
            //对操作进行记录
            if (SystemCls.UI_Language == "en")
            {
                // The same text goes to the operation log and to RealtimeInfoList, so the
                // operator's realtime view also shows the start.
                LogRecord.Write_Operate("", "", "Start-up software");
                SystemCls.RealtimeInfoList.Add("Start-up software");
            }
            else
            {
                LogRecord.Write_Operate("", "", "启动软件");
                SystemCls.RealtimeInfoList.Add("启动软件");
            }

            // Two parallel lists with one entry per visible device, index i of both describing the
            // same device; hidden devices get no NG entry. E.g. device A visible with 64 cells and
            // device B hidden give [A] and [64].
            List<string> devicelistnumber = new List<string>();
            List<int> devicechanneltotal = new List<int>();
            for (int i = 0; i < SystemCls.AllDevice.Length; i++)
            {
                if (SystemCls.AllDevice[i].Visible)
                {
                    devicelistnumber.Add(SystemCls.AllDevice[i].ListNumber);
                    devicechanneltotal.Add(SystemCls.AllDevice[i].DeviceType.RealTotalBatCount);
                }
            }
            //NG表的创建
            NGRecord.InitTable(devicelistnumber.ToArray(), devicechanneltotal.ToArray());

            //Report
            Report.InitTable();
        }
        /// <summary>
        /// 软件退出时关闭数据库进程
        /// </summary>
        public static void Application_ApplicationExit(object sender, EventArgs e)
        {
            //对操作进行记录
            if (SystemCls.UI_Language == "en")
            {
                LogRecord.Write_Operate("", "", "Shut down the software");
            }
            else
            {
                LogRecord.Write_Operate("", "", "关闭软件");
            }

            // Environment.Exit ends the process with code 0 immediately after the shutdown entry
            // is logged.
            Environment.Exit(0);
        }
        /// <summary>
        /// Reports whether Str contains any character handed back in AllChars, so a caller can show
        /// the forbidden set. Inside the regex character class, | $ { } / are literal, and ':' and
        /// '|' are the separators WorkInfoCls.GetParameter splits stored values on. E.g. "lot:1"
        /// returns true and "lot1" false; a null Str makes IsMatch throw.
        /// </summary>
        public static bool ContainSpecialChar(string Str, out string AllChars)
        {
            AllChars = "'|,:{}/$";
            Regex reg = new Regex("[" + AllChars + "]");
            if (reg.IsMatch(Str))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 从服务器中获取流程集列表
        /// </summary>
        /// <returns></returns>
        public static List<FlowPara.FlowParaCls.ProcessInfoCls> GetServerProcessSet()
        {
            // One query fetches the process names and one more per process fetches its flows, so N
            // processes cost N + 1 queries.
            List<FlowPara.FlowParaCls.ProcessInfoCls> m_processlist = new List<FlowParaCls.ProcessInfoCls>();

            //步骤1：获取流程集列表
            DataTable dt1 = SqlHelp.ExecuteDataTable(SystemCls.ServerSQLPara.ServerName, SystemCls.ServerSQLPara.DBName, SystemCls.ServerSQLPara.UserName, SystemCls.ServerSQLPara.Password, "select processname from processlist");

            // A null first result yields an empty list rather than null.
            if (dt1 == null)
            {
                return m_processlist;
            }

            for (int i1 = 0; i1 < dt1.Rows.Count; i1++)
            {
                FlowPara.FlowParaCls.ProcessInfoCls ProcessInfo = new FlowPara.FlowParaCls.ProcessInfoCls();
                ProcessInfo.AllFlowList = new List<FlowPara.FlowParaCls.FlowInfoCls>();
                //步骤2：获取流程集
                ProcessInfo.ProcessName = dt1.Rows[i1]["processname"].ToString();

                // Single quotes in the name are doubled so a name such as A'B stays inside the SQL
                // string literal; ordering by ID sets the order of the flows.
                DataTable dt2 = SqlHelp.ExecuteDataTable(SystemCls.ServerSQLPara.ServerName, SystemCls.ServerSQLPara.DBName, SystemCls.ServerSQLPara.UserName, SystemCls.ServerSQLPara.Password, "select * from flowlist where processname='" + ProcessInfo.ProcessName.Replace("'", "''") + "' order by ID");

                // If the flow query returns null, the process is still added with no flows.
                if (dt2 != null)
                {
                    //步骤3：获取流程
                    for (int i2 = 0; i2 < dt2.Rows.Count; i2++)
                    {
                        FlowPara.FlowParaCls.FlowInfoCls FlowInfo = new FlowParaCls.FlowInfoCls();
                        // An empty or missing flowinfo keeps a default FlowInfoCls, which then
                        // only gets its FlowName.
                        if (dt2.Rows[i2]["flowinfo"] != null && dt2.Rows[i2]["flowinfo"].ToString() != "")
                        {
                            FlowInfo = FlowPara.FlowParaCls.StringToFlowinfo(dt2.Rows[i2]["flowinfo"].ToString());
                        }
                        FlowInfo.FlowName = dt2.Rows[i2]["flowname"].ToString();

                        ProcessInfo.AllFlowList.Add(FlowInfo);
                    }
                }

                m_processlist.Add(ProcessInfo);
            }

            return m_processlist;
        }
        /// <summary>
        /// 打开曲线数据显示程序
        /// </summary>
        /// <param name="ChartDataPath">曲线数据在磁盘的路径</param>
        /// <param name="batIndex">查阅电池的编号（从0开始计数）</param>
        public static string OpenChartDataProgram(string ChartDataPath, int batIndex)
        {
            //曲线数据显示程序的在发布后的路径
            string programapp = Application.StartupPath + "\\曲线数据.exe";

            // Failure is reported as a message string rather than an exception: the text below
            // when the viewer is not in the startup folder, otherwise "ok" once it has been
            // started.
            if (!FileHelp.FileExist(programapp))
            {
                return "未找到曲线数据显示程序(程序名:曲线数据.exe)";
            }

            Process p = new Process();

            //设置进程的属性
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.RedirectStandardOutput = false;

            //执行的程序名称全路径
            p.StartInfo.FileName = programapp;
            p.StartInfo.CreateNoWindow = true;

            //设置程序执行参数
            p.StartInfo.Arguments = "\"" + ChartDataPath + "\" " + batIndex;

            // Arguments are the quoted path, a space and the index, e.g. path "c d.db" with index
            // 3 gives "c d.db" 3 with the quotes kept, so a space in the path stays in one
            // argument; Start does not wait for the viewer.
            p.Start();

            return "ok";
        }
        /// <summary>
        /// 通过传入的时间得到时间显示
        /// </summary>
        /// <param name="Worktime_S">秒</param>
        /// <param name="Worktime_MS">毫秒</param>
        /// <returns></returns>
        public static string GetTime(int Worktime_S, int Worktime_MS)
        {
            // Integer division splits the seconds into minutes, hours and days. E.g. 90061 s and 5
            // ms give Min 1501, H 25, Day 1 and S 1, which format as "1d 01:01:01.005".
            int Min = Worktime_S / 60;
            int H = Min / 60;
            int Day = H / 24;

            int S = Worktime_S % 60;

            // Hours and minutes are taken modulo 24 and 60 because the overflow is already counted
            // in the days and hours.
            string CTime = string.Format("{0}:{1}:{2}.{3}", (H % 24).ToString("00"), (Min % 60).ToString("00"), (S).ToString("00"), (Worktime_MS).ToString("000"));

            // The day prefix appears only from 24 hours up.
            if (Day > 0) { CTime = Day.ToString() + "d " + CTime; }

            return CTime;
        }

        #endregion
    }
}
