/*
 * Holds one channel's battery masks, battery index mapping, run state and last plotted chart
 * points. The constructor only sizes the per-battery arrays. ChannelState, WorkInfo and the
 * chart-point arrays stay null until InitAfterWorkCompleted or InitLastChartPoint runs. Chart
 * sizes depend on how many BatVisible entries are true at that moment.
 */
using System;
using System.Linq;

namespace PublicPara
{
    /// <summary>
    /// 通道对象
    /// </summary>
    public class Channel
    {
        public int ListNumber;//通道在设备通道列表中的编号 作为显示
        private int BoardTemperatureCount;//板温数
        private int EnvTemperatureCount;//环温数
        public int BatCount;//此通道当前工作电池数
        public bool Enable;             //通道启用则可连接 
        public bool[] BatVisible;//电池可见
        public bool[] BatEnable;//电池启用
        public ChannelStateCls ChannelState;//通道状态类
        public WorkInfoCls WorkInfo;        //通道上次工作信息
        public string[] LastChartPoint;     //各通道最后画线的点
        //各个通道保存温度曲线上最后点
        public string[] LastBoardTempChartPoint;
        public string[] LastEnvTempChartPoint;

        public int[] RealBatIndex;//编号内置为真实编号
        public Channel(int batcount, int listNumber, int boardTemperatureCount, int evnTemperatureCount)
        {
            this.ListNumber = listNumber;
            this.BatCount = batcount;
            this.BoardTemperatureCount = boardTemperatureCount;
            this.EnvTemperatureCount = evnTemperatureCount;
            // All mask entries start false, so visible counts stay zero until a caller fills these
            // arrays.
            BatVisible = new bool[BatCount];
            BatEnable = new bool[BatCount];
            this.RealBatIndex = new int[BatCount];
        }
        /// <summary>
        /// 单通道工作完成后调用 创建新的实例
        /// </summary>
        /// <param name="HaveChannelData"></param>
        public void InitAfterWorkCompleted(bool HaveChannelData)
        {
            // Chart arrays are rebuilt first. ChannelState is sized by every battery in the
            // channel, while WorkInfo gets only the visible count.
            InitLastChartPoint(HaveChannelData);
            this.ChannelState = new ChannelStateCls(this.BatCount);
            WorkInfo = new WorkInfoCls(this.BatVisible.Count(o => o));
        }

        /// <summary>
        /// 初始化图表数据
        /// </summary>
        /// <param name="HaveChannelData">是否有通道数据</param>
        public void InitLastChartPoint(bool HaveChannelData)
        {
            //通道数+电池数
            if (HaveChannelData)
            {
                // One extra slot holds the channel's own curve. For example, visibility
                // {true,false,true,true} gives 3 + 1 = 4 slots.
                this.LastChartPoint = new string[this.BatVisible.Count(o => o) + 1];
            }
            else
            {
                this.LastChartPoint = new string[this.BatVisible.Count(o => o)];
            }
           
            // Every slot starts as an empty string, so callers never see null battery points.
            for (int i = 0; i < this.LastChartPoint.Length; i++)
            {
                this.LastChartPoint[i] = string.Empty;
            }
            // The temperature point arrays keep null elements, unlike LastChartPoint, which is
            // filled with empty strings above.
            this.LastBoardTempChartPoint = new string[this.BoardTemperatureCount];
            this.LastEnvTempChartPoint = new string[this.EnvTemperatureCount];
        }
    }
}
