/*
 * Checks what GetSetPara and InitParaAfterGetPara build from the rows FirstRun stored: devices,
 * channels, the battery layout, dispatch, server and login settings, flow sets, stop codes and the
 * log, NG and report files. The second test starts from empty settings and expects GetSetPara to
 * fail with the not-set message in the current UI language.
 */
using System;
using System.Linq;
using DAL;
using EnumPara;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartupLoadsWhatTheFirstRunStored()
        {
            TestFiles.FirstRun();
            SystemCls.GetSetPara();
            Assert.True(SystemCls.ISGetParaSuccess, SystemCls.GetParaErrorMessage);
            SystemCls.InitParaAfterGetPara();

            Device fm = SystemCls.AllDevice[0], ct = SystemCls.AllDevice[1];
            Assert.Equal(new[] { "1-1", "1-2" }, SystemCls.AllDevice.Select(d => d.ListNumber));
            Assert.Equal(0, fm.DeviceType.ControlType);
            Assert.Equal(2, fm.Channels.Length);
            // The FM-8's seven batteries fill four-slot channels: channel 0 shows slots 1 to 3 and
            // hides the fourth, whose RealBatIndex is 0, and channel 1 holds batteries 4 to 7.
            Assert.Equal(new[] { true, true, true, false }, fm.Channels[0].BatVisible);
            Assert.Equal(new[] { 1, 2, 3, 0 }, fm.Channels[0].RealBatIndex);
            Assert.Equal(new[] { 4, 5, 6, 7 }, fm.Channels[1].RealBatIndex);
            Assert.Equal(7, fm.WorkInfo.BatCount);
            Assert.Equal(2, fm.Master_Version.Slave_Version.Count);
            Assert.Equal(1, ct.DeviceType.ControlType);
            // The CT-4's seven batteries are split 2, 2, 2 and 1 over its four channels.
            Assert.Equal(new[] { 2, 2, 2, 1 }, ct.Channels.Select(c => c.BatCount));
            Assert.Equal(1, ct.Channels[3].WorkInfo.BatCount);
            // The CT-4's work-info file holds five rows for its four channels.
            Assert.Equal(5, SQLiteHelp.ExecuteDataTable(SystemCls.WorkInfoDirectory + "\\2.wi", "select * from workinfo").Rows.Count);

            Assert.Equal(new[] { 2, 3, 4 }, new[] { SystemCls.ShowLine, SystemCls.ShowRow, SystemCls.ShowCol });
            Assert.Equal("PC1", SystemCls.DispatchPara.PCTag);
            Assert.Equal(6001, SystemCls.DispatchPara.RemotePort);
            Assert.Equal("pa'ss", SystemCls.ServerSQLPara.Password);
            Assert.Equal("0", SystemCls.ServerSQLPara.HaveDB);
            Assert.False(SystemCls.AutoLogOut.Enabled);
            Assert.Equal(5, SystemCls.AutoLogOut.LoginTime_m);
            // the built-in account comes from the shipped login.ini, not from the code
            string[] login = { SystemCls.SetUser, SystemCls.SetPassword, SystemCls.SetSupperPassword, SystemCls.DebugPassword };
            // Each of the four fields must equal its key as read from login.ini, and none of them
            // may be empty.
            Assert.Equal(new[] { "setuser", "setpassword", "setsupperpassword", "debugpassword" }.Select(k => FileHelp.ReadIniFile("login", k, TestFiles.InFolder("login.ini"))), login);
            Assert.DoesNotContain("", login);

            var process = Assert.Single(SystemCls.AllProcessList);
            Assert.Equal("Formation", process.ProcessName);
            Assert.Equal(new[] { "Charge", "Discharge" }, process.AllFlowList.Select(f => f.FlowName));
            // Stop code 3 maps to its Chinese and English text, in that order.
            Assert.Equal(new[] { "过压", "Over voltage" }, EnumCls.BatStopCodeDic[3]);
            Assert.Contains(SystemCls.UI_Language == "en" ? "Start-up software" : "启动软件", SystemCls.RealtimeInfoList);
            Assert.Equal(1, SQLiteHelp.ExecuteDataTable(LogRecord.LogFile, "select * from operatelog").Rows.Count);
            // The NG table is named after list number 1-2, which needs quoting because of the
            // hyphen, and it holds seven rows.
            Assert.Equal(7, SQLiteHelp.ExecuteDataTable(NGRecord.NGFile, "select * from \"ng_1-2\"").Rows.Count);
            Assert.True(SQLiteHelp.TableExist(Report.ReportFile, "report"));
        }

        [Fact]
        public void GetSetParaWithoutSettingsSaysParametersAreNotSet()
        {
            // After Reset, InitPara runs without any settings file, so the GetSetPara call below
            // has nothing to load.
            TestFiles.Reset();
            SystemCls.InitPara();
            SystemCls.GetSetPara();
            Assert.False(SystemCls.ISGetParaSuccess);
            Assert.Equal(SystemCls.UI_Language == "en" ? "The software has not set parameters, please set parameters first" : "软件未进行参数设置，请先设置参数", SystemCls.GetParaErrorMessage);
        }
    }
}
