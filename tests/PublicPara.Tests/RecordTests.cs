/*
 * Checks how result records convert to text and back, that deep copies share no arrays with their
 * originals, and how time text, time arrays and name checks behave.
 */
using System;
using System.Linq;
using FlowPara;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    public class RecordTests
    {
        [Fact]
        public void ResultRecordsGoToTextAndBackWithTheirStepResults()
        {
            // The step array is sized [batteries, steps], here 2 by 3.
            var result = new ResultDataCls { ProcessName = "Formation", BatCount = 2, BatCode = new[] { "B1", "B2" }, StepResultData = new ResultDataCls.StepResultStruct[2, 3] };
            result.StepResultData[1, 2].EndV = "4.2";
            result.StepResultData[1, 2].StopCode = 3;
            result.StepResultData[1, 2].T2Limit = true;

            // Converts to text and back, so only values the text form keeps come through.
            ResultDataCls back = DevFunctionCls.StringToResultData(DevFunctionCls.ResultDataToString(result));

            Assert.Equal(new[] { "B1", "B2" }, back.BatCode);
            Assert.Equal(new[] { 2, 3 }, new[] { back.StepResultData.GetLength(0), back.StepResultData.GetLength(1) });
            // The one filled step must come back equal, field by field.
            Assert.Equal(result.StepResultData[1, 2], back.StepResultData[1, 2]);
            // Text that is not a record gives null rather than an exception.
            Assert.Null(DevFunctionCls.StringToResultData("not a record"));
        }

        /// <summary>
        /// A copy must be a different array with the same elements in the same order.
        /// </summary>
        static void Copied(Array original, Array copy)
        {
            Assert.NotSame(original, copy);
            Assert.Equal(original.Cast<object>(), copy.Cast<object>());
        }

        [Fact]
        public void DeepCopiesShareNoArrayWithTheOriginal()
        {
            TestFiles.Reset();
            // InitPara reads the freshly reset test files to fill DeviceTypeList.
            SystemCls.InitPara();
            DeviceTypeCls type = SystemCls.DeviceTypeList[0];
            // Sets a value before copying so the comparison covers real content and not only
            // defaults.
            type.T_R[1, 2] = "r";
            DeviceTypeCls typeCopy = type.DeepClone();
            Copied(type.T_R, typeCopy.T_R);
            Copied(type.BatVisible, typeCopy.BatVisible);

            var state = new DeviceStateCls(type);
            state.BoardTemperatureValue[1] = 30.5f;
            state.DeviceWorkStepState.BatCurStepState[0] = "CC";
            DeviceStateCls stateCopy = state.DeepClone();
            Copied(state.BoardTemperatureValue, stateCopy.BoardTemperatureValue);
            Copied(state.IODisplayValue, stateCopy.IODisplayValue);
            Copied(state.DeviceWorkStepState.BatCurStepState, stateCopy.DeviceWorkStepState.BatCurStepState);

            var machine = new MachineControlStateCls { IODisplayInfo = new[] { "door" }, IODisplayValue = new byte[] { 1 }, BatTemp = new[] { 25f }, BoardTemp = new[] { 30f }, EnvTemp = new[] { 20f } };
            MachineControlStateCls machineCopy = machine.DeepClone();
            Copied(machine.IODisplayInfo, machineCopy.IODisplayInfo);
            Copied(machine.EnvTemp, machineCopy.EnvTemp);

            var work = new WorkInfoCls(type) { FlowInfo = new FlowParaCls.FlowInfoCls { FlowName = "Charge" } };
            work.BatCode[0] = "B1";
            WorkInfoCls workCopy = work.DeepClone();
            Copied(work.BatCode, workCopy.BatCode);
            // The flow info is copied too, not shared, and keeps its name.
            Assert.NotSame(work.FlowInfo, workCopy.FlowInfo);
            Assert.Equal("Charge", workCopy.FlowInfo.FlowName);

            var channel = new ChannelStateCls(2);
            channel.Ch_WorkStepState.BatCurStepState[1] = "DC";
            ChannelStateCls channelCopy = channel.DeepClone();
            Copied(channel.Ch_WorkStepState.BatCurStepState, channelCopy.Ch_WorkStepState.BatCurStepState);
            // Channel realtime data must be a separate object in the copy.
            Assert.NotSame(channel.CH_RealtimeData, channelCopy.CH_RealtimeData);
        }

        [Fact]
        public void WorkTimeTextShowsWholeDaysOnlyWhenThereAreAny()
        {
            // 90061 s is 1 day (86400 s) plus 3661 s, which is 1 h 1 min 1 s; 5 ms shows as .005.
            Assert.Equal("1d 01:01:01.005", SystemCls.GetTime(90061, 5));
            // 86399 s is one second short of a day, so no day part is shown.
            Assert.Equal("23:59:59.000", SystemCls.GetTime(86399, 0));
            var step = new WorkStepStateCls(1) { Worktime_S = 90061, Worktime_MS = 5 };
            Assert.Equal("1d 01:01:01.005", step.GetTime());
            step.Worktime_S = 3725;
            // 3725 s is 1 h 2 min 5 s; the 5 ms is kept from before.
            Assert.Equal("01:02:05.005", step.GetTime());

            var model = new DebugDataModel { time = 5, TotalPoints = 3 };
            model.GetTimeArray();
            // Each entry is time multiplied by 1, 2 and 3, up to TotalPoints.
            Assert.Equal(new[] { 5, 10, 15 }, model.timeArray);
            model.TotalPoints = -1;
            // A negative point count throws the base Exception type exactly.
            Assert.Throws<Exception>(() => model.GetTimeArray());
        }

        [Fact]
        public void ANameWithASpecialCharacterIsFound()
        {
            string chars;
            Assert.True(SystemCls.ContainSpecialChar("Charge:1", out chars));
            // The output string lists every checked character, not just the ':' that was found.
            Assert.Equal("'|,:{}/$", chars);
            // A space is not one of the checked characters.
            Assert.False(SystemCls.ContainSpecialChar("Charge 1", out chars));
        }
    }
}
