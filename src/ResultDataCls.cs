using FlowPara;

namespace PublicPara
{
    /// <summary>
    /// Result record for one channel; arrays are indexed by battery or channel within the device.
    /// </summary>
    public class ResultDataCls
    {
        public string ProcessName;      //线程名
        public int ChannelCount;        //单设备的通道数
        public FlowParaCls.FlowInfoCls Flow;   //流程信息 
        public string LotNo;
        /// <summary>
        /// TrayCodes through BatPolarity are parallel arrays and are expected to hold BatCount
        /// entries.
        /// </summary>
        public string[] TrayCodes;     //测试条码
        public string[] BatCode;       //电池信息
        public string[] BatPara;       //电池参数
        public string[] BatPolarity;   //电池极性
        public int BatCount;          //电池个数
        public string StartTime;       //开始时间
        public string EndTime;         //结束时间
        public string DeviceListNumber;//设备列表序号
        public string RemoteNumber;    //远程服务端序号

        /// <summary>
        /// Holds one step's result. Most measured values are strings, so consumers parse them where
        /// they need numbers.
        /// </summary>
        public struct StepResultStruct
        {
            public string StartV;      //起始电压
            public string StartI;      //起始电流
            public string EndV;        //结束电压
            public string EndI;        //结束电流
            public string EndC;        //结束容量
            public string EndTime;     //步次持续时间
            public string ConsVTime;   //恒压段时间
            public string ConsVCap;    //恒压段容量
            public string ConsCTime;   //恒流段时间 
            public string ConsCCap;    //恒流段容量
            public string Temperature; //温度
            public string EndCode;      //结束条件
            public byte StopCode;       //结束代号
            public string Energy;       //能量
            public bool T1Limit;        //T1超限
            public bool T2Limit;        //T2超限
            public bool T3Limit;        //T3超限
            public bool ConsVPoint;     //恒压值
            public string AbsoluteTime; //步次绝对时间
            public int CycleNum;        //循环次数
            public int OriginalStepNum; //原始步次号
            public string MaxBatTemp;   //最高电池温度
            public string MinBatTemp;   //最低电池温度
            public string AverageV;//平均电压
            public string MidV;    //平台均压
        }
        /// <summary>
        /// Two-dimensional array of step results; its bounds are fixed by whoever allocates it.
        /// </summary>
        public StepResultStruct[,] StepResultData;

        /// <summary>
        /// NGCode and ISNG are parallel per-battery arrays, and their entries should stay aligned.
        /// </summary>
        public string[] NGCode;         //NG代码
        public bool[] ISNG;             //是否NG
        public bool HaveChannelData;    //此时间段内通道是否有数据
        public string[] T1Vol;          //T1电压
        public string[] T2Vol;          //T2电压
        public string[] T3Vol;          //T3电压
        /// <summary>
        /// Kept as a byte flag rather than a bool; MaxBatTemp and MinBatTemp are only meaningful
        /// when it is set.
        /// </summary>
        public byte HaveBatTemp;        //是否存在电池温度
        public int ChannelIndexInDevice;//设备内的通道索引
    }
}
