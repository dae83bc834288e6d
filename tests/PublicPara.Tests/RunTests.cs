/*
 * Exercises DevFunctionCls run handling on the two devices a first run stores: starting a recipe
 * on a whole device or on one channel, clearing it, reloading it, and encoding recipes and
 * simulation data as bytes. Each test rebuilds the settings through Load, then fills a WorkInfoCls
 * through Prepare before calling StartWork. Results are read back from three places: the chart
 * database named in ChartDataPath, the device's .wi file under WorkInfoDirectory, and the
 * in-memory OrderList and RealtimeInfoList. The byte tests read fixed offsets, so they pin the
 * recipe layout field by field.
 */
using System;
using System.Linq;
using DAL;
using EnumPara;
using FlowPara;
using PublicPara;
using Xunit;
using FlowInfoCls = FlowPara.FlowParaCls.FlowInfoCls;
using static PublicPara.Tests.TestFiles;

namespace PublicPara.Tests
{
    /// <summary>Runs on the devices loaded at start-up: FM-8 (ControlType 0) and CT-4 (ControlType 1).</summary>
    public class RunTests
    {
        /// <summary>
        /// Index 0 and 1 follow the order in which FirstRun passes the devices to
        /// DeviceInfoDAO.Add, FM-8 first.
        /// </summary>
        static Device FM { get { return SystemCls.AllDevice[0]; } }
        static Device CT { get { return SystemCls.AllDevice[1]; } }
        /// <summary>
        /// Each device keeps its run rows in a file named by its IndexNumber, so device 2 uses
        /// WorkInfoDirectory\2.wi.
        /// </summary>
        static string WiFile(Device d) { return SystemCls.WorkInfoDirectory + "\\" + d.IndexNumber + ".wi"; }

        /// <summary>
        /// GetSetPara must see the files FirstRun wrote, and InitParaAfterGetPara works on what was
        /// loaded, so these three calls keep this order.
        /// </summary>
        static void Load()
        {
            TestFiles.FirstRun();
            SystemCls.GetSetPara();
            SystemCls.InitParaAfterGetPara();
        }

        /// <summary>A recipe with a normal and a pulse step.</summary>
        static FlowInfoCls Flow(string name)
        {
            // Section 2 gets one normal step and one pulse step, which make up the 50-byte tail
            // the byte test measures.
            var flow = new FlowInfoCls { FlowName = name, ControlType = 0, Channels = new byte[] { 1, 1 } };
            flow.Section2_Steppara.StepNum = 2;
            flow.Section2_Steppara.StepInfo.Add(new FlowInfoCls.StepInfoCls { WorkTime_Hour = 2, WorkTime_Minute = 30, WorkTime_Second = 5, Current = 1.5f });
            flow.Section2_Steppara.StepInfo.Add(new FlowInfoCls.PulseInfoCls { pulse_count = 3, pulse_type = 1 });
            return flow;
        }

        static void Prepare(WorkInfoCls work, string chart)
        {
            work.ProcessName = "Formation"; work.FlowName = "Charge"; work.LotNo = "L1";
            // The apostrophe in the tray code has to survive the SQLite writes checked later in
            // the .wi file and the tray-code query file.
            work.TrayCode = new[] { "T'1" };
            for (int i = 0; i < work.BatCode.Length; i++) work.BatCode[i] = "B" + i;
            work.StartTime = "2026-12-13 08:00:00";
            // Each run gets its own chart database, so the device run and the channel run don't
            // share tables.
            work.ChartDataPath = SystemCls.ChartDataDirectory + "\\" + chart;
            work.FlowInfo = Flow("Charge");
        }

        /// <summary>A run on the whole FM-8 and one on channel 2 of the CT-4.</summary>
        static void StartDeviceAndChannel()
        {
            Load();
            Prepare(FM.WorkInfo, "fm.db");
            DevFunctionCls.StartWork(FM);
            Prepare(CT.Channels[1].WorkInfo, "ct2.db");
            // The channel argument is 1-based: 2 selects CT.Channels[1], the work info Prepare
            // filled just above.
            DevFunctionCls.StartWork(CT, 2);
        }

        [Fact]
        public void StartWorkOnDeviceRecordsTheRunAndQueuesTheRecipe()
        {
            Load();
            Prepare(FM.WorkInfo, "fm.db");
            DevFunctionCls.StartWork(FM);

            string chart = FM.WorkInfo.ChartDataPath;
            Assert.Equal(new object[] { "Charge" }, Column(chart, "select flowname from workinfo"));
            // The chart file gets these tables as soon as the run starts, before any data arrives.
            foreach (string table in new[] { "chartdata7", "featuredata7", "environmenttemperaturedata1", "boardtemperaturedata2", "airpressuredata" })
                Assert.True(SQLiteHelp.TableExist(chart, table), table);
            // The tray codes are stored as their count and the codes joined by '|', so the single
            // code T'1 becomes "1|T'1".
            Assert.Equal(new object[] { "Charge", chart, "1|T'1" }, SQLiteHelp.ExecuteDataTable(WiFile(FM), "select flowname,chartdatapath,traycode from workinfo where rowid=1").Rows[0].ItemArray);
            // The first start queues exactly one order, whose payload is the same bytes
            // FlowinfoToByte gives for the recipe.
            object[] order = Assert.Single(FM.OrderList);
            Assert.Equal((int)WorkOrderEnum.Flow, order[0]);
            Assert.Equal(DevFunctionCls.FlowinfoToByte(FM.WorkInfo.FlowInfo), order[1]);
            Assert.Equal(SystemCls.UI_Language == "en" ? "Device(1-1) Start-up" : "对设备(1-1)进行发送工艺操作", SystemCls.RealtimeInfoList.Last());

            // started again with total capacity control: stored, and section 4 goes with the recipe
            SystemCls.DispatchPara.IsTotalCapacityControl = true;
            FM.WorkInfo.FlowInfo.Section4_TotalCapacity.BatTotalCapacity = Enumerable.Repeat(12.5f, 7).ToArray();
            FM.WorkInfo.FlowInfo.Section4_TotalCapacity.CapacityAlarmValue = Enumerable.Repeat(1.5f, 7).ToArray();
            DevFunctionCls.StartWork(FM);
            Assert.Equal(2, FM.OrderList.Count);
            // With total capacity control on, section 4 adds a 4-byte section number and two
            // 4-byte values per battery: 7 batteries give 4 + 7*8 = 60 extra bytes.
            Assert.Equal(((byte[])order[1]).Length + 4 + 7 * 8, ((byte[])FM.OrderList[1][1]).Length);
            // Capacities are stored as text joined by ':', so seven values of 12.5 start with
            // "12.5:12.5".
            Assert.StartsWith("12.5:12.5", (string)Column(WiFile(FM), "select totalcapacity from workinfo")[0]);
            Assert.Equal(new object[] { "T'1" }, Column(SystemCls.ChartDataTraycodeQueryFile, "select traycode from traycodewithpath"));
        }

        [Fact]
        public void StartWorkOnOneChannelChangesOnlyItsRow()
        {
            Load();
            Prepare(CT.Channels[1].WorkInfo, "ct2.db");
            DevFunctionCls.StartWork(CT, 2);

            // Only the third of the CT-4's five rows, the one for channel 2, gets the flow name;
            // the other rows stay empty.
            Assert.Equal(new[] { "", "", "Charge", "", "" }, Column(WiFile(CT), "select flowname from workinfo order by rowid").Select(v => v.ToString()));
            Assert.True(SQLiteHelp.TableExist(CT.Channels[1].WorkInfo.ChartDataPath, "chartdata3"));
            // The chart file records the 1-based channel number 2, read back as a 64-bit SQLite
            // integer.
            Assert.Equal(new object[] { 2L }, Column(CT.Channels[1].WorkInfo.ChartDataPath, "select channelindexindevice from workinfo"));
        }

        [Fact]
        public void ClearEmptiesTheRunAndKeepsManualAuto()
        {
            StartDeviceAndChannel();
            FM.WorkInfo.Manual_Auto = 1;
            CT.WorkInfo.Manual_Auto = 1;
            // A remote flow name is written directly, so the ClearRemoteWorkinfo call below has
            // something to clear.
            SQLiteHelp.ExecuteNonQuery(WiFile(CT), "update workinfo_remote set flowname='Charge'");

            DevFunctionCls.ClearDeviceInfo(FM);
            DevFunctionCls.ClearDeviceInfo(CT, 2);
            DevFunctionCls.ClearRemoteWorkinfo(CT.IndexNumber);

            // Clearing drops the run's fields in memory and writes nulls to the .wi file, while
            // Manual_Auto keeps the value it had before the clear.
            Assert.Null(FM.WorkInfo.FlowName);
            Assert.Equal(1, FM.WorkInfo.Manual_Auto);
            Assert.Equal(1, CT.Channels[1].WorkInfo.Manual_Auto);
            Assert.Equal(new object[] { DBNull.Value }, Column(WiFile(FM), "select flowname from workinfo"));
            // After channel 2 is cleared, every chartdatapath in the CT-4's file is null.
            Assert.All(Column(WiFile(CT), "select chartdatapath from workinfo"), v => Assert.Equal(DBNull.Value, v));
            Assert.Equal(new object[] { DBNull.Value }, Column(WiFile(CT), "select flowname from workinfo_remote"));
        }

        [Fact]
        public void AFreshLoadRecoversTheRunAndItsLastChartPoints()
        {
            StartDeviceAndChannel();
            // Rows are added after StartWork, so the reload has a last chart point to find in each
            // table.
            SQLiteHelp.ExecuteNonQuery(FM.WorkInfo.ChartDataPath, "insert into chartdata2 (datainfo) values('3.65|1.2')");
            SQLiteHelp.ExecuteNonQuery(FM.WorkInfo.ChartDataPath, "insert into boardtemperaturedata2 (datainfo) values('31.5')");
            SQLiteHelp.ExecuteNonQuery(CT.Channels[1].WorkInfo.ChartDataPath, "insert into chartdata3 (datainfo) values('3.70|0.5')");

            // Only GetSetPara runs, without InitPara, so everything asserted below has to come
            // back from the files StartWork wrote.
            SystemCls.GetSetPara();

            Assert.True(SystemCls.ISGetParaSuccess, SystemCls.GetParaErrorMessage);
            foreach (WorkInfoCls work in new[] { FM.WorkInfo, CT.Channels[1].WorkInfo })
            {
                Assert.Equal("Charge", work.FlowInfo.FlowName);
                Assert.IsType<FlowInfoCls.PulseInfoCls>(work.FlowInfo.Section2_Steppara.StepInfo[1]);
                Assert.Equal(new[] { "T'1" }, work.TrayCode);
                Assert.Equal("B1", work.BatCode[1]);
                Assert.Equal("2026-12-13 08:00:00", work.StartTime);
            }
            // Table chartdataN fills LastChartPoint[N-1]: chartdata2 lands in index 1 for the
            // FM-8, and chartdata3 lands in index 2 for channel 2 of the CT-4.
            Assert.Equal("3.65|1.2", FM.LastChartPoint[1]);
            Assert.Equal("31.5", FM.LastBoardTempChartPoint[1]);
            Assert.Equal("3.70|0.5", CT.Channels[1].LastChartPoint[2]);
            // Channel 1 of the CT-4 never started, so it reloads without a chart path.
            Assert.Null(CT.Channels[0].WorkInfo.ChartDataPath);
        }

        [Fact]
        public void AdjustStateStartsAtNoAdjustAndSurvivesAFreshLoad()
        {
            Load();
            Assert.Equal(EnumCls.AutoAdjustState.NoAdjust, FM.AutoAdjustState);

            // The value set here must still be there after GetSetPara re-reads the settings, while
            // the CT-4, which was never set, stays at NoAdjust.
            FM.AutoAdjustState = (EnumCls.AutoAdjustState)2;
            SystemCls.GetSetPara();

            Assert.Equal((EnumCls.AutoAdjustState)2, FM.AutoAdjustState);
            Assert.Equal(EnumCls.AutoAdjustState.NoAdjust, CT.AutoAdjustState);
        }

        [Fact]
        public void RecipeBytesCarryHeaderStepsAndOnlyTheSelectedSections()
        {
            TestFiles.Reset();
            FlowInfoCls flow = Flow("Charge");
            byte[] plain = DevFunctionCls.FlowinfoToByte(flow);

            // Header layout: an int at offset 0, the two Channels bytes at 4 and 5, TotalSection
            // as an int at 6, and another int at 10; with no sections selected, all three ints are
            // 0.
            Assert.Equal(0, BitConverter.ToInt32(plain, 0));
            Assert.Equal(new byte[] { 1, 1 }, plain.Skip(4).Take(2));
            Assert.Equal(0, BitConverter.ToInt32(plain, 6));
            Assert.Equal(0, BitConverter.ToInt32(plain, 10));
            // tail: marker 1, step count, a normal step (20 bytes) and a pulse step (22 bytes)
            int steps = plain.Length - 50;
            // The step block starts 50 bytes from the end: 4 bytes for marker 1, 4 for the step
            // count 2, 20 for the normal step and 22 for the pulse step.
            Assert.Equal(new[] { 1, 2 }, new[] { BitConverter.ToInt32(plain, steps), BitConverter.ToInt32(plain, steps + 4) });
            Assert.Equal(0, plain[steps + 8]);
            // A normal step stores its type byte, then hours and minutes as one short (2 h 30 min
            // gives 150), then a seconds byte, then Current as a float at offset 12.
            Assert.Equal(150, BitConverter.ToInt16(plain, steps + 9));
            Assert.Equal(5, plain[steps + 11]);
            Assert.Equal(1.5f, BitConverter.ToSingle(plain, steps + 12));
            // The pulse step begins 20 bytes after the normal step's type byte, with its type byte
            // followed by pulse_count as an int.
            Assert.Equal((byte)FlowParaCls.StepTypeEnum.PulseAddCC, plain[steps + 28]);
            Assert.Equal(3, BitConverter.ToInt32(plain, steps + 29));

            flow.Section4_TotalCapacity.BatTotalCapacity = new[] { 12.5f };
            flow.Section4_TotalCapacity.CapacityAlarmValue = new[] { 1.5f };
            foreach (int bit in new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 16, 17, 18 })
            {
                flow.TotalSection = 1 << bit;
                byte[] bytes = DevFunctionCls.FlowinfoToByte(flow);
                // TotalSection is copied unchanged into the header at offset 6, the bytes from
                // offset 10 on match the plain recipe, and the appended part starts with the bit
                // number as its section number.
                Assert.Equal(1 << bit, BitConverter.ToInt32(bytes, 6));
                Assert.Equal(plain.Skip(10), bytes.Skip(10).Take(plain.Length - 10));
                Assert.Equal(bit, BitConverter.ToInt32(bytes, plain.Length));
            }
            flow.TotalSection = 8;
            byte[] capacity = DevFunctionCls.FlowinfoToByte(flow);
            // Bit 3 (TotalSection 8) appends section number 3, then each battery's capacity and
            // alarm as ints scaled by 10: 12.5 gives 125 and 1.5 gives 15.
            Assert.Equal(new[] { 3, 125, 15 }, Enumerable.Range(0, 3).Select(i => BitConverter.ToInt32(capacity, plain.Length + 4 * i)));
            Assert.Equal(plain.Length + 12, capacity.Length);

            // one battery with polarity 1 is enough to send the polarity section
            flow.TotalSection = 0;
            flow.Section15_BatPolarity.BatPolarity = new byte[] { 0, 1 };
            byte[] polarity = DevFunctionCls.FlowinfoToByte(flow);
            // The header gains bit 14 (16384), and the tail is the int 14 followed by the raw
            // polarity bytes 0 and 1.
            Assert.Equal(16384, BitConverter.ToInt32(polarity, 6));
            Assert.Equal(new byte[] { 14, 0, 0, 0, 0, 1 }, polarity.Skip(plain.Length));

            // The string round-trip keeps the pulse step as a PulseInfoCls, and text that does not
            // parse gives null.
            FlowInfoCls back = FlowParaCls.StringToFlowinfo(FlowParaCls.FlowinfoToString(Flow("Charge")));
            var pulse = Assert.IsType<FlowInfoCls.PulseInfoCls>(back.Section2_Steppara.StepInfo[1]);
            Assert.Equal(3, pulse.pulse_count);
            Assert.Null(FlowParaCls.StringToFlowinfo("not a flow"));
        }

        [Fact]
        public void WorkingSimulationPacketsHoldTenRecordsPadded()
        {
            var simulation = new FlowInfoCls.WorkingSimulationCls();
            for (int i = 0; i < 12; i++)
                simulation.DataInfoList.Add(new FlowInfoCls.WorkingSimulationCls.DataInfoCls { Index = i, Time_ms = 100 * i, Para = -i });

            // The first int of the packet echoes the 3, and records are taken from list index 10
            // on.
            byte[] packet = DevFunctionCls.WorkingSimulationinfoToByte(simulation, 3, 10);
            int[] values = Enumerable.Range(0, packet.Length / 4).Select(i => BitConverter.ToInt32(packet, 4 * i)).ToArray();

            Assert.Equal(1 + 10 * 3, values.Length);
            // Each record is three ints: Index plus one, Time_ms and Para. List entries 10 and 11
            // give 11,1000,-10 and 12,1100,-11, and each empty slot up to ten records is padded as
            // -1,0,0.
            Assert.Equal(new[] { 3, 11, 1000, -10, 12, 1100, -11, -1, 0, 0 }, values.Take(10));
            Assert.Equal(new[] { -1, 0, 0 }, values.Skip(28));
            // A null simulation gives a null packet.
            Assert.Null(DevFunctionCls.WorkingSimulationinfoToByte(null, 3, 0));
        }
    }
}
