/*
 * Defines a charge-flow recipe as a FlowInfoCls made of numbered sections, each a plain class of
 * fields. Json.NET turns a recipe into text and back. The serializer settings use
 * TypeNameHandling.Auto, so a step stored as a derived class such as PulseInfoCls keeps its type
 * through the round trip. Every section and most collections start non-null and empty, so a newly
 * built recipe serialises with defaults throughout. ProcessInfoCls groups named recipes into a
 * flow set.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FlowPara
{
    /// <summary>
    /// 流程参数
    /// </summary>
    public class FlowParaCls
    {
        /// <summary>
        /// 工步类型
        /// </summary>
        public enum StepTypeEnum { Rest, PulseAddCC }

        /// <summary>
        /// 流程集
        /// </summary>
        public class ProcessInfoCls
        {
            public string ProcessName;
            /// <summary>
            /// AllFlowList has no initializer and stays null until it is assigned.
            /// </summary>
            public List<FlowInfoCls> AllFlowList;
        }

        // 工步以派生类保存（如脉冲工步），文本中带上类型名才能还原
        private static readonly JsonSerializerSettings mJsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// 流程信息转成JSON字符串
        /// </summary>
        public static string FlowinfoToString(FlowInfoCls Flowinfo)
        {
            // With Auto a "$type" entry is written only where the runtime type differs from the
            // declared one, such as a PulseInfoCls in the StepInfo list; plain steps carry no type
            // name.
            return JsonConvert.SerializeObject(Flowinfo, mJsonSettings);
        }

        /// <summary>
        /// JSON字符串转成流程信息，失败返回null
        /// </summary>
        public static FlowInfoCls StringToFlowinfo(string FlowString)
        {
            try
            {
                // Malformed text returns null instead of throwing, and so does a null string,
                // because the resulting ArgumentNullException is caught as well.
                return JsonConvert.DeserializeObject<FlowInfoCls>(FlowString, mJsonSettings);
            }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// 流程信息，各段对应下发给设备的工艺参数
        /// </summary>
        [Serializable]
        public class FlowInfoCls
        {
            public string FlowName;
            public byte ControlType;
            /// <summary>
            /// Starts as an empty array; the example program sizes it to the device type's
            /// ChannelCount, one byte per channel.
            /// </summary>
            public byte[] Channels = new byte[0];
            /// <summary>
            /// 扩展段位，每一位表示一个可选段
            /// </summary>
            public int TotalSection;

            /// <summary>
            /// Each section is created together with the flow, so a new FlowInfoCls never holds a
            /// null section unless JSON sets one to null.
            /// </summary>
            public Section1_WorkparaCls Section1_Workpara = new Section1_WorkparaCls();
            public Section2_StepparaCls Section2_Steppara = new Section2_StepparaCls();
            public Section3_TimeCheckCls Section3_TimeCheck = new Section3_TimeCheckCls();
            public Section4_TotalCapacityCls Section4_TotalCapacity = new Section4_TotalCapacityCls();
            public Section5_NegativePressureCls Section5_NegativePressure = new Section5_NegativePressureCls();
            public Section6_TrendProtectCls Section6_TrendProtect = new Section6_TrendProtectCls();
            public Section7_CCParaCls Section7_CCPara = new Section7_CCParaCls();
            public Section8_CCCVParaCls Section8_CCCVPara = new Section8_CCCVParaCls();
            public Section9_DCParaCls Section9_DCPara = new Section9_DCParaCls();
            public Section11_StepAddParaCls Section11_StepAddPara = new Section11_StepAddParaCls();
            public Section12_FY_AdditionCls Section12_FY_Addition = new Section12_FY_AdditionCls();
            public Section15_BatPolarityCls Section15_BatPolarity = new Section15_BatPolarityCls();
            public Section17_FinalProtectCls Section17_FinalProtect = new Section17_FinalProtectCls();
            public Section18_ContackCheckCls Section18_ContackCheck = new Section18_ContackCheckCls();
            public Section19_RateCls Section19_Rate = new Section19_RateCls();

            /// <summary>
            /// 第一段，工作参数
            /// </summary>
            [Serializable]
            public class Section1_WorkparaCls
            {
                public float TotalCapacityAlarm;
                public float SampleInterval_V;
                public int SampleInterval_Time;
                public float SampleInterval_I;
                public float SampleInterval_C;
                public float SampleInterval_P;
                public byte WarningStopFlag;
                public byte OpenVAbnormalStopFlag;
                public byte OverVOpenCyleFlag;
                public byte OfflineAlarmFlag;
                public float AlarmTempLowLimit;
                public float AlarmTempUpLimit;
                public int CylPressTimes;
                public int OfflineAlarmTime;
                public byte LeakageOpenCyleFlag;
                public float VoltageAbnormalAbs;
                public float AlarmPower;
                public float AlarmResistance;
                public byte res4;
                public float CurrentAbnormalAbs;
                public float OpenVoltageLowLimit;
                public float OpenVoltageUpLimit;
                public float SampleInterval_Temp;
                public int SampleInterval_Temp_Time;
                public byte TempAlarmCyleOpenFlag;
                public byte TempForChartFlag;
                public byte SaveCurveWhileHalt;
                public byte Voltage_UploadStep;
                public byte Capacity_UploadStep;
                public byte Current_UploadStep;
                public float BoardMaxTemp;
                public int TempControlDelay;
                public float BatteryMaxTemp;
                public float Cable_Res_Up;
                public float Cable_Res_Low;
                public float BatteryMinTemp;
                /// <summary>
                /// The battery parameter bytes default to an empty array, so they serialise as []
                /// rather than null.
                /// </summary>
                public byte[] BatteryPara = new byte[0];
            }

            /// <summary>
            /// 第二段，步次参数
            /// </summary>
            [Serializable]
            public class Section2_StepparaCls
            {
                /// <summary>
                /// StepNum is stored apart from StepInfo.Count, and no code here keeps the two
                /// equal; the example sets it to 1 for its single step.
                /// </summary>
                public int StepNum;
                /// <summary>
                /// When reading JSON, Json.NET adds items to this existing list by default; because
                /// the list starts empty, the result holds exactly the steps in the text.
                /// </summary>
                public List<StepInfoCls> StepInfo = new List<StepInfoCls>();
            }

            /// <summary>
            /// 工步
            /// </summary>
            [Serializable]
            public class StepInfoCls
            {
                /// <summary>
                /// A plain step keeps the enum's first value, Rest, unless the code sets StepType.
                /// </summary>
                public StepTypeEnum StepType;
                public int WorkTime_Hour;
                public int WorkTime_Minute;
                public byte WorkTime_Second;
                public float Current;
                public float VoltageUpLimit;
                public float VoltageLowLimit;
                public float StopCurrent;
            }

            /// <summary>
            /// 脉冲工步
            /// </summary>
            [Serializable]
            public class PulseInfoCls : StepInfoCls
            {
                public int pulse_count;
                public byte pulse_type;
                public int pulse_time;
                public float pulse_current_up;
                public float pulse_current_down;
                public int pulse_res;

                public PulseInfoCls()
                {
                    // Marks every pulse step by type; when a step is deserialised, the constructor
                    // runs first and the StepType value from JSON then overwrites this.
                    StepType = StepTypeEnum.PulseAddCC;
                }
            }

            /// <summary>
            /// 第三段，时间检查
            /// </summary>
            [Serializable]
            public class Section3_TimeCheckCls
            {
                /// <summary>
                /// A flow starts with three time-check slots; JSON arrays are replaced rather than
                /// appended to, so a flow read back holds as many slots as the text does.
                /// </summary>
                public TimeCheckCls[] TimeCheck = { new TimeCheckCls(), new TimeCheckCls(), new TimeCheckCls() };
            }

            /// <summary>
            /// Each instance fills one slot of Section3_TimeCheckCls; all fields default to zero.
            /// </summary>
            [Serializable]
            public class TimeCheckCls
            {
                public byte Enable;
                public byte Handle;
                public int StepNumber;
                public int Time;
                public float UpLimit;
                public float LowLimit;
            }

            /// <summary>
            /// 第四段，各电池总容量及报警值
            /// </summary>
            [Serializable]
            public class Section4_TotalCapacityCls
            {
                /// <summary>
                /// Both arrays start empty; nothing here ties their lengths to the battery or
                /// channel counts.
                /// </summary>
                public float[] BatTotalCapacity = new float[0];
                public float[] CapacityAlarmValue = new float[0];
            }

            /// <summary>
            /// 第五段，负压
            /// </summary>
            [Serializable]
            public class Section5_NegativePressureCls
            {
                public float UPAlarm;
                public float LOWAlarm;
                public float DesiredValue;
                public int DefineTime;
                public float AllowLeak;
                public int JudgeTime;
                public int Pump_ONTime;
                public int Pump_OFFTime;
                public int Break_ONTime;
                public int Break_OFFTime;
                public int res4;
                public int res5;
                public byte ControlMode_Flow;
                public byte res1;
                public int res2;
                public int res3;
            }

            /// <summary>
            /// 第六段，趋势保护
            /// </summary>
            [Serializable]
            public class Section6_TrendProtectCls
            {
                public int StartTime;
                public float Vol_Sin_C_Down;
                public float Vol_Mul_C_Down;
                public int Times_Mul_C_Down;
                public float Vol_Sin_D_Up;
                public float Vol_Mul_D_Up;
                public int Times_Mul_D_Up;
                public int res1;
                public int res2;
                public int res3;
            }

            /// <summary>
            /// 第七段，恒流参数
            /// </summary>
            [Serializable]
            public class Section7_CCParaCls
            {
                public float VolDownLimit;
                public int DeltaVStart;
                public float DeltaVSet;
                public int DeltaVTimes;
                public byte MidVolEnable;
                public byte res;
                public float MidV_UpLimit;
                public float MidV_LowLimit;
                public int MidV_StartTime;
                public int MidV_EndTime;
                public int MidV_Interval;
                public short resshort1;
                public short resshort2;
                public int resint;
            }

            /// <summary>
            /// 第八段，恒流恒压参数
            /// </summary>
            [Serializable]
            public class Section8_CCCVParaCls
            {
                public int res1;
                public int res2;
                public int res3;
                public int res4;
                public float CC_VolDownLimit;
                public int CC_DeltaVStart;
                public float CC_DeltaVSet;
                public int CC_DeltaVTimes;
                public float CV_CurUpLimit;
                public int CV_DeltaIStart;
                public float CV_DeltaISet;
                public int CV_DeltaITimes;
                public byte CC_MidVolEnable;
                public byte res;
                public float CC_MidV_UpLimit;
                public float CC_MidV_LowLimit;
                public int CC_MidV_StartTime;
                public int CC_MidV_EndTime;
                public int CC_MidV_Interval;
                public short resshort1;
                public short resshort2;
                public int resint;
            }

            /// <summary>
            /// 第九段，放电参数
            /// </summary>
            [Serializable]
            public class Section9_DCParaCls
            {
                public float VolUpLimit;
                public int DeltaVStart;
                public float DeltaVSet;
                public int DeltaVTimes;
                public byte resbyte1;
                public byte resbyte2;
                public byte resbyte3;
                public byte resbyte4;
                public short resshort1;
                public short resshort2;
                public short resshort3;
                public short resshort4;
                public int resint1;
                public int resint2;
            }

            /// <summary>
            /// 第11段，工步增加的保护参数
            /// </summary>
            [Serializable]
            public class Section11_StepAddParaCls
            {
                /// <summary>
                /// Starts empty and, like StepInfo, is filled by appending when read from JSON.
                /// </summary>
                public List<StepAddInfoCls> StepAddInfo = new List<StepAddInfoCls>();
            }

            /// <summary>
            /// Entry of the Section11 list; mList has no initializer, so it is null by default and
            /// serialises as null.
            /// </summary>
            [Serializable]
            public class StepAddInfoCls
            {
                public List<SafeProtectSetCls> mList;
            }

            /// <summary>
            /// 第12段
            /// </summary>
            [Serializable]
            public class Section12_FY_AdditionCls
            {
                public int StepNum;
                /// <summary>
                /// Starts empty; StepNum, like the one in section 2, is kept apart from the list's
                /// count.
                /// </summary>
                public List<FY_AddCls> FY_Add_List = new List<FY_AddCls>();
            }

            /// <summary>
            /// Entry of FY_Add_List; its fields default to zero.
            /// </summary>
            [Serializable]
            public class FY_AddCls
            {
                public float AlarmUP;
                public float AlarmLow;
                public float WorkUp;
                public float WorkLow;
                public int TimeLimit;
                public byte res1;
                public byte res2;
                public short res3;
                public int res4;
            }

            /// <summary>
            /// 第15段，电池极性
            /// </summary>
            [Serializable]
            public class Section15_BatPolarityCls
            {
                /// <summary>
                /// Empty by default; polarity bytes are added only when a recipe sets them.
                /// </summary>
                public byte[] BatPolarity = new byte[0];
            }

            /// <summary>
            /// 第17段，终止保护
            /// </summary>
            [Serializable]
            public class Section17_FinalProtectCls
            {
                public float FinalVolUp;
                public float FinalVolLow;
                public float FinalCurrent;
                public float FinalVolLimit;
                public float FinalCurrentLimit;
                public float FinalCCLimit;
                public float FinalDCLimit;
                public int res1;
                public int res2;
                public int res3;
                public int res4;
                public int res5;
            }

            /// <summary>
            /// 第18段，接触检查
            /// </summary>
            [Serializable]
            public class Section18_ContackCheckCls
            {
                public int Check_Mode;
                public int Max_NG_Cell;
                public float Voltage;
                public float Current;
                public int Delay;
                public float V_Uplimit;
                public float V_Lowlimit;
                public float I_Uplimit;
                public float I_Lowlimit;
                public int res1;
                public float DeltaV;
                public int res2;
                public int res3;
                public int res4;
                public int res5;
                public int res6;
                public int res7;
            }

            /// <summary>
            /// 第19段，倍率
            /// </summary>
            [Serializable]
            public class Section19_RateCls
            {
                public byte Charge;
                public byte DisCharge;
                public short res1;
                public float Set_Charge;
                public float Set_DisCharge;
                public float Start_Charge;
                public float Start_DisCharge;
                public int res2;
                public int res3;
                public int res4;
                public int res5;
            }

            /// <summary>
            /// 工况模拟数据
            /// </summary>
            [Serializable]
            public class WorkingSimulationCls
            {
                /// <summary>
                /// Starts empty; rows are appended in the order they are added, and Index is stored
                /// in each row rather than taken from its position.
                /// </summary>
                public List<DataInfoCls> DataInfoList = new List<DataInfoCls>();

                /// <summary>
                /// One row of DataInfoList, holding three integers that all default to zero.
                /// </summary>
                [Serializable]
                public class DataInfoCls
                {
                    public int Index;
                    public int Time_ms;
                    public int Para;
                }
            }
        }
    }
}
