/*
 * Checks that SubpackageService splits a file into numbered packets and hands them out by packet
 * index, with result and error states along the way.
 */
using System;
using System.IO;
using System.Linq;
using PublicPara.Model;
using PublicPara.Service;
using Xunit;

namespace PublicPara.Tests
{
    public class PacketTests
    {
        [Fact]
        public void AFileGoesOutInPacketsAsTheMachineAsksForThem()
        {
            string file = Path.GetTempFileName();
            // 3000 bytes whose values run 0 to 255 and then repeat.
            byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, data);
            SubpackageData package = SubpackageService.GetInstance(7, 66);
            try
            {
                Assert.True(package.InitFromFile(file));
                // a file that another reader holds open, read-only, loads as well
                using (File.OpenRead(file)) Assert.True(new SubpackageData().InitFromFile(file));
                // GetInstance returns the same object for the same pair of ids.
                Assert.Same(package, SubpackageService.GetInstance(7, 66));
                // The file splits into 1327 + 1327 + 346 = 3000 bytes.
                Assert.Equal(new[] { 1327, 1327, 346 }, package.DataBytes.Select(b => b.Length));

                object[] order = SubpackageService.GetOrder(7, 66, 2);
                Assert.Equal(66, order[0]);
                byte[] frame = (byte[])order[1];
                // The first 16 bytes, read as four Int32s, are 3000, 3, 3 and 346; 346 is the
                // length of packet 2.
                Assert.Equal(new[] { 3000, 3, 3, 346 }, Enumerable.Range(0, 4).Select(i => BitConverter.ToInt32(frame, 4 * i)));
                // Packet 2 starts at byte 2654 = 2 × 1327 of the file.
                Assert.Equal(data.Skip(2654), frame.Skip(16));
                Assert.Equal("", package.GetMessageById());

                // An index past the last packet, a different first id or a different second id all
                // return null.
                Assert.Null(SubpackageService.GetOrder(7, 66, 3));
                Assert.Null(SubpackageService.GetOrder(8, 66, 0));
                Assert.Null(SubpackageService.GetOrder(7, 67, 0));
                ResultInfo done = package.GetResultInfo();
                Assert.True(done.IsSuccess);
                Assert.Equal(3, done.Code);
                Assert.Equal("发送完成", done.Msg);

                // A negative index records an error state instead of sending a packet.
                SubpackageService.GetOrder(7, 66, -2);
                ResultInfo error = package.GetResultInfo();
                Assert.False(error.IsSuccess);
                Assert.Equal(SubpackageEnum.NandFlash和sd卡损坏.ToString(), error.Msg);
                package.ReceiveState = -7;
                Assert.Equal("未定义状态：-7", package.GetMessageById());

                object[] stop = package.GetStopOrder();
                Assert.Equal(66, stop[0]);
                // The stop order carries 16 zero bytes.
                Assert.Equal(new byte[16], stop[1]);
                Assert.False(new SubpackageData().InitFromFile(file + ".missing"));
            }
            finally
            {
                SubpackageService.Remove(package.Pno);
                File.Delete(file);
            }
            // After Remove, the ids no longer find a package.
            Assert.Null(SubpackageService.GetOrder(7, 66, 0));
        }
    }
}
