/*
 * Checks which EventTrigger events fire when SystemCls's selected device, tab page, trigger mode
 * and logged-in user change, by recording each event in order.
 */
using System;
using System.Collections.Generic;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    public class EventTests
    {
        [Fact]
        public void SelectionTabAndUserChangesRaiseTheirEvents()
        {
            var raised = new List<string>();
            Action<int> focus = i => raised.Add("focus " + i), data = i => raised.Add("data " + i), manual = i => raised.Add("manual " + i), io = i => raised.Add("io " + i), ng = i => raised.Add("ng " + i);
            Action message = () => raised.Add("message"), tab = () => raised.Add("tab"), user = () => raised.Add("user");
            EventTrigger.DeviceShowFormSetFocusEvent += focus; EventTrigger.DataFormChangeDeveiceEvent += data; EventTrigger.ManualOperateFormChangeDeveiceEvent += manual;
            EventTrigger.IOFormChangeDeveiceEvent += io; EventTrigger.NGFormChangeDeveiceEvent += ng;
            EventTrigger.SetMessageFormRowColEvent += message; EventTrigger.MainFormTabPageChangeEvent += tab; EventTrigger.UserChangeEvent += user;
            try
            {
                // With trigger 0, selecting device 1 raises nothing, as the expected list shows.
                SystemCls.SelectedTrigger = 0;
                SystemCls.SelectedDeviceIndexNumber = 1;
                // Under trigger 2, each device change raises the focus event, then the event for
                // the current tab's form if there is one, then the message event.
                SystemCls.SelectedTrigger = 2;
                int index = 2;
                foreach (string page in new[] { "tp_Data", "tp_manualoperate", "tp_io", "tp_ng", "tp_other" })
                {
                    SystemCls.SelectedTabPageName = page;
                    SystemCls.SelectedDeviceIndexNumber = index++;
                }
                // The value is already 6 from the loop, and setting it again adds nothing.
                SystemCls.SelectedDeviceIndexNumber = 6;
                // Under trigger 1, device 7 raises only the message event.
                SystemCls.SelectedTrigger = 1;
                SystemCls.SelectedDeviceIndexNumber = 7;
                // Back at trigger 0, device 8 raises nothing, though the property still changes.
                SystemCls.SelectedTrigger = 0;
                SystemCls.SelectedDeviceIndexNumber = 8;
                // Setting the same user name twice raises the user event both times.
                SystemCls.LogInUserName = "admin";
                SystemCls.LogInUserName = "admin";

                Assert.Equal(new[] {
                    "tab", "focus 2", "data 2", "message", "tab", "focus 3", "manual 3", "message",
                    "tab", "focus 4", "io 4", "message", "tab", "focus 5", "ng 5", "message", "tab", "focus 6", "message",
                    "message", "user", "user" }, raised);
                Assert.Equal(8, SystemCls.SelectedDeviceIndexNumber);
            }
            finally
            {
                // The trigger and the event lists are static, so they are reset and the handlers
                // removed even if an assertion fails.
                SystemCls.SelectedTrigger = 0;
                EventTrigger.DeviceShowFormSetFocusEvent -= focus; EventTrigger.DataFormChangeDeveiceEvent -= data; EventTrigger.ManualOperateFormChangeDeveiceEvent -= manual;
                EventTrigger.IOFormChangeDeveiceEvent -= io; EventTrigger.NGFormChangeDeveiceEvent -= ng;
                EventTrigger.SetMessageFormRowColEvent -= message; EventTrigger.MainFormTabPageChangeEvent -= tab; EventTrigger.UserChangeEvent -= user;
            }
        }
    }
}
