/*
 * Holds a serializable snapshot of the machine state, IO labels and values, and battery, board and
 * other temperature arrays. DeepClone returns a copy that shares no arrays with the source.
 */
using System;

namespace PublicPara
{
    [Serializable]
    public class MachineControlStateCls
    {
        /// <summary>
        /// 机台状态
        /// </summary>
        public EnumPara.EnumCls.MachineStateEnum MachineState;
        /// <summary>
        /// IO显示信息
        /// </summary>
        public string[] IODisplayInfo;
        /// <summary>
        /// IO实时值
        /// </summary>
        public byte[] IODisplayValue;

        /// <summary>
        /// 电池台温度
        /// </summary>
        public float[] BatTemp;
        /// <summary>
        /// 板温度
        /// </summary>
        public float[] BoardTemp;

        public float[] EnvTemp;

        public MachineControlStateCls DeepClone()
        {
            // MemberwiseClone copies the enum by value but shares every array reference, so each
            // array is then replaced by its own copy, and null arrays stay null.
            MachineControlStateCls clone = (MachineControlStateCls)this.MemberwiseClone();
            clone.IODisplayInfo = IODisplayInfo == null ? null : (string[])IODisplayInfo.Clone();
            clone.IODisplayValue = IODisplayValue == null ? null : (byte[])IODisplayValue.Clone();
            clone.BatTemp = BatTemp == null ? null : (float[])BatTemp.Clone();
            clone.BoardTemp = BoardTemp == null ? null : (float[])BoardTemp.Clone();
            clone.EnvTemp = EnvTemp == null ? null : (float[])EnvTemp.Clone();
            return clone;
        }
    }
}
