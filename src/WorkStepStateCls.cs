/*
 * Holds one device's step progress: overall state, per-battery exception codes, step text and
 * realtime data, step and cycle numbers, and elapsed time split into seconds and milliseconds. The
 * constructor sizes every per-battery array to the same battery count, and GetTime turns the
 * elapsed time into a display string.
 */
namespace PublicPara
{
    /// <summary>
    /// 工作步次状态类,已经不用了，不再维护2016-8-6
    /// </summary>
    [System.Serializable]
    public class WorkStepStateCls
    {
        //设备工作状态
        private EnumPara.EnumCls.WorkStepStateEnum mWorkStepState;
        /// <summary>
        /// 设备工作状态，默认
        /// </summary>
        public EnumPara.EnumCls.WorkStepStateEnum WorkStepState
        {
            get { return mWorkStepState; }
            set { mWorkStepState = value; }
        }

        //电池工作状态
        private EnumPara.EnumCls.BatExceptionAndStopCodeEnum[] mBatException;
        /// <summary>
        /// 电池工作状态,未连接为空
        /// </summary>
        public EnumPara.EnumCls.BatExceptionAndStopCodeEnum[] BatException
        {
            get { return mBatException; }
            set { mBatException = value; }
        }


        //电池工作状态
        private string[] mBatCurStepState;
        /// <summary>
        /// 电池工作状态,未连接为空
        /// </summary>
        public string[] BatCurStepState
        {
            get { return mBatCurStepState; }
            set { mBatCurStepState = value; }
        }


        //该设备正在执行的步次号（1-n）
        private byte mStepNo;
        /// <summary>
        /// 该设备正在执行的步次号（1-n）
        /// </summary>
        public byte StepNo
        {
            get { return mStepNo; }
            set { mStepNo = value; }
        }

        //该设备正在执行的循环号（1-n）
        private short mCyclyNo;
        /// <summary>
        /// 该设备正在执行的循环号（1-n）
        /// </summary>
        public short CyclyNo
        {
            get { return mCyclyNo; }
            set { mCyclyNo = value; }
        }

        //该设备从开始至当前的时间 单位（s）
        private int mWorktime_S;
        /// <summary>
        /// 该设备从开始至当前的时间 单位（s）
        /// </summary>
        public int Worktime_S
        {
            get { return mWorktime_S; }
            set { mWorktime_S = value; }
        }
        //该设备从开始至当前的时间 单位（ms）
        private short mWorktime_MS;
        /// <summary>
        /// 该设备从开始至当前的时间 单位（ms）
        /// </summary>
        public short Worktime_MS
        {
            get { return mWorktime_MS; }
            set { mWorktime_MS = value; }
        }
        //该设备从开始执行工步开始算起，其各电池的实时数据
        private RealtimeDataCls[] mbat_RealtimeDatas;
        /// <summary>
        /// 该设备从开始执行工步开始算起，其各电池的实时数据
        /// </summary>
        public RealtimeDataCls[] Bat_RealtimeDatas
        {
            get { return mbat_RealtimeDatas; }
            set { mbat_RealtimeDatas = value; }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public WorkStepStateCls(int BatCount)
        {
            // A new instance starts as Unconnect until a state is assigned.
            WorkStepState = EnumPara.EnumCls.WorkStepStateEnum.Unconnect;

            // Each realtime entry gets its own object, so the array holds no null slots;
            // BatException starts at the enum's zero value and BatCurStepState at null strings.
            Bat_RealtimeDatas = new RealtimeDataCls[BatCount];
            for (int i = 0; i < Bat_RealtimeDatas.Length; i++)
            {
                Bat_RealtimeDatas[i] = new RealtimeDataCls();
            }
            BatException = new EnumPara.EnumCls.BatExceptionAndStopCodeEnum[BatCount];
            BatCurStepState = new string[BatCount];
        }

        /// <summary>
        /// 获取执行当前工步时间字符串
        /// </summary>
        /// <returns></returns>
        public string GetTime()
        {
            // Elapsed seconds are split into minutes, hours and days by integer division; for
            // 90061 s this gives 1501 min, 25 h, 1 d and 1 s.
            int workTimeM = Worktime_S / 60;
            int workTimeH = workTimeM / 60;
            int workTimeD = workTimeH / 24;
            int workTimeS = Worktime_S % 60;

            // Each field takes the remainder within its unit and is zero-padded: 90061 s and 5 ms
            // give "01:01:01.005".
            string workTimeString = string.Format("{0}:{1}:{2}.{3}", (workTimeH % 24).ToString("00"), (workTimeM % 60).ToString("00"), workTimeS.ToString("00"), Worktime_MS.ToString("000"));

            // Days are prefixed only when at least one whole day has passed, so the example
            // becomes "1d 01:01:01.005".
            if (workTimeD > 0)
            {
                workTimeString = workTimeD.ToString() + "d " + workTimeString;
            }
            return workTimeString;
        }
    }
}
