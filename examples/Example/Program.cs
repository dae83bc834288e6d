// The caller's part, and no more: what the desktop program does with the library at start-up,
// for one run on a device, and when it closes. Run it next to the chart viewer stand-in (stubs/).
using System;
using System.Linq;
using System.Net;
using DAL;
using FlowPara;
using PublicPara;

namespace Example
{
    static class Program
    {
        static void Main()
        {
            SystemCls.InitPara();
            // The settings file marks the first run: only when it is absent are the tables created
            // and seeded, and each TableCreate runs before its Add.
            if (!FileHelp.FileExist(SystemCls.SystemSetFile))
            {
                // 首次运行：一台设备、显示布局和本地分配机设置
                DeviceInfoDAO.TableCreate();
                // DeviceTypeList must hold at least one entry, or indexing it here throws.
                DeviceInfoDAO.Add(new Device { IndexNumber = 1, ListNumber = "1-1", IP = IPAddress.Loopback, Port = 5001, Visible = true, RemoteNumber = "1", ConnectType = "TCP" }, SystemCls.DeviceTypeList[0].Name);
                DeviceDisplyDAO.TableCreate();
                DeviceDisplyDAO.Add(1, 1, 1);
                DispatchInfoDAO.TableCreate();
                SystemCls.DispatchPara.LocalIP = IPAddress.Loopback;
                SystemCls.DispatchPara.LocalPort = 6000;
                DispatchInfoDAO.Add(false);
            }
            SystemCls.GetSetPara();
            // On failure nothing after this runs, so InitParaAfterGetPara never works from
            // settings that failed to load.
            if (!SystemCls.ISGetParaSuccess)
            {
                Console.WriteLine(SystemCls.GetParaErrorMessage);
                return;
            }
            SystemCls.InitParaAfterGetPara();
            foreach (Device device in SystemCls.AllDevice)
                Console.WriteLine("Device " + device.ListNumber + ": " + device.DeviceType.Name + ", " + device.Channels.Length + " channels, " + device.WorkInfo.BatCount + " batteries");
            foreach (FlowParaCls.ProcessInfoCls process in SystemCls.AllProcessList)
                Console.WriteLine("Flow set " + process.ProcessName + ": " + string.Join(", ", process.AllFlowList.Select(f => f.FlowName)));

            // 一个工步的小流程
            Device first = SystemCls.AllDevice[0];
            // Channels holds one byte per channel of the device type.
            FlowParaCls.FlowInfoCls flow = new FlowParaCls.FlowInfoCls { FlowName = "Charge", Channels = new byte[first.DeviceType.ChannelCount] };
            // StepNum is set by hand to match the single step added below.
            flow.Section2_Steppara.StepNum = 1;
            flow.Section2_Steppara.StepInfo.Add(new FlowParaCls.FlowInfoCls.StepInfoCls { WorkTime_Minute = 30, Current = 1.5f, VoltageUpLimit = 4.2f });
            first.WorkInfo.ProcessName = "Example";
            first.WorkInfo.FlowName = flow.FlowName;
            first.WorkInfo.FlowInfo = flow;
            first.WorkInfo.TrayCode = new[] { "T1" };
            first.WorkInfo.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            first.WorkInfo.ChartDataPath = SystemCls.ChartDataDirectory + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".db";
            DevFunctionCls.StartWork(first);
            Console.WriteLine(SystemCls.RealtimeInfoList.Last());
            // Last() throws if StartWork queued nothing, and the cast expects element 1 of a
            // queued order to be a byte array.
            Console.WriteLine("Queued recipe: " + ((byte[])first.OrderList.Last()[1]).Length + " bytes");

            Console.WriteLine("Chart viewer: " + SystemCls.OpenChartDataProgram(first.WorkInfo.ChartDataPath, 1));
            // 程序关闭时：记录关闭软件并退出
            SystemCls.Application_ApplicationExit(null, EventArgs.Empty);
        }
    }
}
