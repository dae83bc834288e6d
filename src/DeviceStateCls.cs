/*
 * Holds one device's live status snapshot: work state, exception code, environment and board
 * temperature readings with their states, switch display and control bytes, and a per-battery step
 * status object. The constructor sizes every array from a DeviceTypeCls, and DeepClone gives a
 * copy whose arrays and step object are separate from the source.
 */
using System;

namespace PublicPara
{
    /// <summary>
    /// 设备状态类
    /// </summary>
    [Serializable]
    public class DeviceStateCls
    {
        public EnumPara.EnumCls.DeviceStateEnum DeviceState;//设备工作状态
        public EnumPara.EnumCls.DeviceExceptionEnum DeviceException;//设备异常及停止代码
        public float[] EnvironmentTemperatureValue;//环境温度值
        public float[] BoardTemperatureValue;//板子1-2温度值
        public byte[] EnvironmentTemperatureState;//环境温度状态
        public byte[] BoardTemperatureState;//板子1-2温度状态
        public byte[] IODisplayValue;//开关量显示
        public byte[] IOControlValue;//开关量控制显示
        public WorkStepStateCls DeviceWorkStepState;//设备步次状态,已经不用了，不再维护2016-8-6

        /// <summary>
        /// 实现深复制
        /// </summary>
        /// <returns></returns>
        public DeviceStateCls DeepClone()
        {
            //先浅复制，再用json把数组和步次状态替换为新对象
            DeviceStateCls deviceState = this.MemberwiseClone() as DeviceStateCls;
            // Replace makes Json.NET build new arrays and a new step status object instead of
            // filling the instances the shallow copy still shares with this one, so writes to the
            // clone do not reach the source.
            Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.ObjectCreationHandling = Newtonsoft.Json.ObjectCreationHandling.Replace;
            // The source is serialized to JSON and read back onto the shallow copy, so only
            // members Json.NET serializes get fresh instances.
            Newtonsoft.Json.JsonConvert.PopulateObject(Newtonsoft.Json.JsonConvert.SerializeObject(this), deviceState, settings);
            return deviceState;
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dtCls">设备类型</param>
        public DeviceStateCls(DeviceTypeCls dtCls)
        {
            // Each value array is paired with a state array of the same length, so index i in both
            // refers to the same sensor.
            EnvironmentTemperatureValue = new float[dtCls.EnvironmentTemperatureCount];
            EnvironmentTemperatureState = new byte[dtCls.EnvironmentTemperatureCount];
            BoardTemperatureValue = new float[dtCls.BoardTemperatureCount];
            BoardTemperatureState = new byte[dtCls.BoardTemperatureCount];
            // IODisplayCount and IOControlCount are arrays, so one byte slot is made per element
            // they hold.
            IODisplayValue = new byte[dtCls.IODisplayCount.Length];
            IOControlValue = new byte[dtCls.IOControlCount.Length];
            DeviceWorkStepState = new WorkStepStateCls(dtCls.TotalBatCount);

        }

    }
}
