/*
 * Checks that the settings DAOs write, read back and delete their rows in the local settings
 * files. Each test starts from FirstRun's rows, and values containing single quotes are used to
 * show that they round-trip. Once a table is emptied, its Get method is expected to throw
 * Exception.
 */
using System;
using System.Net;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void DeviceInfoIsAddedDeletedAndKeepsBatPara()
        {
            TestFiles.FirstRun();
            // With an index, only that device's BatPara changes; without one, every device gets
            // the value.
            DeviceInfoDAO.UpdateBatPara("1|2", 2);
            Assert.Equal("", DeviceInfoDAO.GetBatParaString(1));
            Assert.Equal("1|2", DeviceInfoDAO.GetBatParaString(2));
            DeviceInfoDAO.UpdateBatPara("it's");
            Assert.Equal("it's", DeviceInfoDAO.GetBatParaString(1));
            Assert.Equal("it's", DeviceInfoDAO.GetBatParaString(2));

            DeviceInfoDAO.Delete();
            Assert.Throws<Exception>(() => DeviceInfoDAO.Get());
            // A device added after Delete is the only one read back, and its type name comes from
            // the second argument.
            DeviceInfoDAO.Add(TestFiles.NewDevice(7, "O'Neil"), "CT-4");
            Device device = Assert.Single(DeviceInfoDAO.Get());
            Assert.Equal(7, device.IndexNumber);
            Assert.Equal("O'Neil", device.ListNumber);
            Assert.Equal(IPAddress.Loopback, device.IP);
            Assert.Equal("CT-4", device.DeviceType.Name);
        }

        [Fact]
        public void DisplayDispatchServerAndLoginTimeoutAreReadBack()
        {
            TestFiles.FirstRun();
            // 2, 3 and 4 are the values FirstRun stored through DeviceDisplyDAO.Add.
            DeviceDisplyDAO.Get(out int line, out int row, out int col);
            Assert.Equal(new[] { 2, 3, 4 }, new[] { line, row, col });
            DeviceDisplyDAO.Delete();
            Assert.Throws<Exception>(() => DeviceDisplyDAO.Get(out line, out row, out col));

            // Without a remote IP only the remote-control flag is read; the rest keeps its values.
            DispatchInfoDAO.Delete();
            SystemCls.DispatchPara.RemoteIP = null;
            SystemCls.DispatchPara.PCTag = "it's new";
            DispatchInfoDAO.Add(true);
            SystemCls.DispatchPara.PCTag = "kept";
            DispatchInfoDAO.Get();
            Assert.True(SystemCls.DispatchPara.IsRemoteControl);
            Assert.Equal("kept", SystemCls.DispatchPara.PCTag);

            // The password is blanked in memory, so the value read back must come from the file.
            SystemCls.ServerSQLPara.Password = "";
            ServerInfoDAO.Get();
            Assert.Equal("pa'ss", SystemCls.ServerSQLPara.Password);
            ServerInfoDAO.Delete();
            Assert.Throws<Exception>(() => ServerInfoDAO.Get());

            LoginTimeoutDAO.TableCreate();
            SystemCls.AutoLogOut.LoginTime_m = 12;
            // The first argument turns auto logout on, and "0|1" becomes the authority flags false
            // and true; the minutes are taken from LoginTime_m, 12, at the time of the call.
            LoginTimeoutDAO.Update(1, "0|1");
            SystemCls.AutoLogOut.LoginTime_m = 0;
            LoginTimeoutDAO.Get();
            Assert.True(SystemCls.AutoLogOut.Enabled);
            Assert.Equal(new[] { false, true }, SystemCls.AutoLogOut.Authority);
            Assert.Equal(12, SystemCls.AutoLogOut.LoginTime_m);
        }
    }
}
