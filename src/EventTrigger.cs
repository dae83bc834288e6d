/*
 * Static event hub that lets forms and other code notify each other without holding references: a
 * sender calls a Do method and each handler subscribed to the matching event runs. Each Do method
 * checks for subscribers first, so raising an event with none attached does nothing. Handlers run
 * synchronously on the calling thread, and one that throws stops the rest and passes the exception
 * to the caller. Because the events are static, a subscriber stays referenced until it removes its
 * handler.
 */
using System;
using DAL;
using EnumPara;

namespace PublicPara
{
    public class EventTrigger
    {
        #region 设置条码、增加错误信息、TrayIn时加载信息

        /// <summary>
        /// Parameterless events only signal that something changed; handlers fetch any data they
        /// need themselves.
        /// </summary>
        public static event Action SetMessageFormRowColEvent;
        public static void DoSetMessageFormRowCol()
        {
            if (SetMessageFormRowColEvent != null)
                SetMessageFormRowColEvent();
        }
        #endregion

        #region BatteryInfoForm批参指标发生变化
        public static event Action BatteryInfoFormBatparaRefleshEvent;
        public static void DoBatteryInfoFormBatparaReflesh()
        {
            if (BatteryInfoFormBatparaRefleshEvent != null)
                BatteryInfoFormBatparaRefleshEvent();
        }
        #endregion

        #region DeviceShowForm将某批针置于最前面
        /// <summary>
        /// The int events pass DeviceIndex through unchanged, with no range check before handlers
        /// get it.
        /// </summary>
        public static event Action<int> DeviceShowFormSetFocusEvent;
        public static void DoDeviceShowFormSetFocus(int DeviceIndex)
        {
            if (DeviceShowFormSetFocusEvent != null)
                DeviceShowFormSetFocusEvent(DeviceIndex);
        }

        #endregion

        #region  DataForm有批次被选择了需要显示
        public static event Action<int> DataFormChangeDeveiceEvent;
        public static void DoDataFormChangeDeveice(int DeviceIndex)
        {
            if (DataFormChangeDeveiceEvent != null)
                DataFormChangeDeveiceEvent(DeviceIndex);
        }
        #endregion

        #region  调整工具需要显示top1批次的状态数据
        public static event Action<int> ManualOperateFormChangeDeveiceEvent;
        public static void DoManualOperateFormChangeDeveice(int DeviceIndex)
        {
            if (ManualOperateFormChangeDeveiceEvent != null)
                ManualOperateFormChangeDeveiceEvent(DeviceIndex);
        }
        #endregion

        #region  IOForm要查询批次的状态信息
        public static event Action<int> IOFormChangeDeveiceEvent;
        public static void DoIOFormChangeDeveice(int DeviceIndex)
        {
            if (IOFormChangeDeveiceEvent != null)
                IOFormChangeDeveiceEvent(DeviceIndex);
        }
        #endregion

        #region  NGForm要查询批次的状态信息
        public static event Action<int> NGFormChangeDeveiceEvent;
        public static void DoNGFormChangeDeveice(int DeviceIndex)
        {
            if (NGFormChangeDeveiceEvent != null)
                NGFormChangeDeveiceEvent(DeviceIndex);
        }
        #endregion

        #region  以下都是用户改变的事件
        public static event Action UserChangeEvent;
        public static void DoUserChange()
        {
            if (UserChangeEvent != null)
                UserChangeEvent();
        }
        #endregion

        #region  以下都是MainForm的tabControl1.selectIndex发生改变
        public static event Action MainFormTabPageChangeEvent;
        public static void DoMainFormTabPageChange()
        {
            if (MainFormTabPageChangeEvent != null)
                MainFormTabPageChangeEvent();
        }
        #endregion

        #region 需要退盘事件
        /// <summary>
        /// RemoteNumber is forwarded as given, including null or empty strings.
        /// </summary>
        public static event Action<string> RequestTrayOutEvent;
        public static void DoRequestTrayOut(string RemoteNumber)
        {
            if (RequestTrayOutEvent != null)
                RequestTrayOutEvent(RemoteNumber);
        }
        #endregion

        #region 需要请求片盘信息事件
        public static event Action<string> RequestTrayInfoEvent;
        public static void DoRequestTrayInfo(string RemoteNumber)
        {
            if (RequestTrayInfoEvent != null)
                RequestTrayInfoEvent(RemoteNumber);
        }
        #endregion
    }
}
