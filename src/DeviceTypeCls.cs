/*
 * Holds the layout of one device type and derives battery, board and IO counts from it on demand.
 * Per-channel battery counts are cached and rebuilt whenever ChannelCount no longer matches the
 * cache length. DeepClone returns an independent copy through a binary serialize-and-deserialize
 * round trip, and that needs the Serializable attribute on the class and on everything it holds. A
 * realtime data class and the order-type enum share the namespace.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace PublicPara
{
    /// <summary>
    /// 设备类型（由DeviceTypeDAO.Get从设备类型文件读取）
    /// </summary>
    [Serializable]
    public class DeviceTypeCls
    {
        public string Name;
        /// <summary>
        /// 0：整机控制 1：按通道控制
        /// </summary>
        public int ControlType;
        public int ChannelConnect;
        public int ChannelCount;
        /// <summary>
        /// 每通道的电池数（未设置serialchannel时各通道相同）
        /// </summary>
        public int ChannelSeriesCount;
        public int EnvironmentTemperatureCount;
        public int BoardTemperatureCount;
        public byte HaveBatTemperature;
        public bool HaveChannelData;
        public bool HaveBatteryData;
        public int TrayCount;
        /// <summary>
        /// 开关量：显示数|控制数，各板之间用逗号分隔，如"8,8|4,4"
        /// </summary>
        public string IO = "";
        public string[,] T_R = new string[4, 150];
        public int BatPerBoard;
        /// <summary>
        /// 电池掩码，0为可见
        /// </summary>
        public byte[] BatVisible = new byte[0];
        public int FlowControlType;

        private int[] mBatCountInChannel;
        /// <summary>
        /// 各通道的电池数，每通道默认ChannelSeriesCount个
        /// </summary>
        public int[] BatCountInChannel
        {
            get
            {
                if (mBatCountInChannel == null || mBatCountInChannel.Length != ChannelCount)
                {
                    // For example, ChannelCount 4 and ChannelSeriesCount 6 give {6,6,6,6}. If
                    // ChannelSeriesCount later changes while ChannelCount stays the same, the
                    // cached values stay as they were.
                    mBatCountInChannel = Enumerable.Repeat(ChannelSeriesCount, ChannelCount).ToArray();
                }
                return mBatCountInChannel;
            }
        }
        /// <summary>
        /// 电池总数
        /// </summary>
        public int TotalBatCount { get { return BatCountInChannel.Sum(); } }
        /// <summary>
        /// 可见电池数
        /// </summary>
        public int RealTotalBatCount { get { return BatVisible.Count(v => v == 0); } }
        /// <summary>
        /// 从板数
        /// </summary>
        public int BoardCount { get { return BatPerBoard > 0 ? (TotalBatCount + BatPerBoard - 1) / BatPerBoard : 0; } }
        public int[] IODisplayCount { get { return IOCount(0); } }
        public int[] IOControlCount { get { return IOCount(1); } }

        private int[] IOCount(int Part)
        {
            string[] parts = IO.Split('|');
            // With IO "8,8|4,4", part 0 gives display counts {8,8} and part 1 gives control counts
            // {4,4}; a missing or blank part gives an empty array, and a non-numeric entry makes
            // int.Parse throw.
            if (parts.Length <= Part || parts[Part].Trim() == "") return new int[0];
            return parts[Part].Split(',').Select(int.Parse).ToArray();
        }

        public DeviceTypeCls DeepClone()
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, this);
            // The stream is rewound to the start so that Deserialize reads the bytes just written.
            stream.Position = 0;
            return formatter.Deserialize(stream) as DeviceTypeCls;
        }
    }

    /// <summary>
    /// 实时数据
    /// </summary>
    [Serializable]
    public class RealtimeDataCls
    {
    }

    /// <summary>
    /// 发送给设备的指令类型
    /// </summary>
    public enum WorkOrderEnum { Flow }
}
