/*
 * Groups the enumerations shared across the program, several of which declare no members, together
 * with a static stop-code table keyed by byte in which each code maps to an array of description
 * strings.
 */
using System.Collections.Generic;

namespace EnumPara
{
    /// <summary>
    /// 枚举定义
    /// </summary>
    public class EnumCls
    {
        /// <summary>
        /// 自动调零状态
        /// </summary>
        public enum AutoAdjustState { NoAdjust }
        /// <summary>
        /// 步次状态
        /// </summary>
        public enum WorkStepStateEnum { Unconnect }
        public enum DeviceExceptionEnum { }
        public enum ChannelStateEnum { }
        public enum BatExceptionAndStopCodeEnum { }
        public enum AdjustToolTypeEnum { }
        public enum DeviceStateEnum { }
        public enum MachineStateEnum { }

        /// <summary>
        /// 电池停止代码及其说明（由StopCodeDAO.Get填充）
        /// </summary>
        public static Dictionary<byte, string[]> BatStopCodeDic = new Dictionary<byte, string[]>();
    }
}
