/*
 * Splits a file into fixed-size chunks and builds the command frames that send them one at a time.
 * InitFromFile loads the chunks. ReceiveState then acts as the progress cursor: the zero-based
 * index of the next chunk, a negative error code, or PackageNum once everything is sent. GetOrder
 * frames the chunk at that cursor, GetStopOrder builds an all-zero header, and GetResultInfo and
 * GetMessageById turn the cursor into a result.
 */
using EnumPara;
using System;

namespace PublicPara.Model
{
    /// <summary>
    /// 新的分包数据模型，专用于高速打包传输。
    /// </summary>
    public class SubpackageData
    {
        /// <summary>
        /// 每包最大容量。
        /// </summary>
        public static int MaxCapacity = 1327;

        /// <summary>
        /// 指令
        /// </summary>
        public int Cmd { get; set; }

        /// <summary>
        /// 唯一编号（GUID）
        /// </summary>
        public string Pno { get; set; }

        /// <summary>
        /// 数据总长度（byte数量）
        /// </summary>
        public int DataLength { get; set; }

        /// <summary>
        /// 包总数。
        /// </summary>
        public int PackageNum { get; set; }

        /// <summary>
        /// 分包数据Bytes。
        /// </summary>
        public byte[][] DataBytes { get; set; }

        /// <summary>
        /// 同级接收状态。
        /// </summary>
        public int ReceiveState { get; set; }
        /// <summary>
        /// 最后发送时间。
        /// </summary>
        public DateTime LastSendTime { get; set; }

        //记录最后发送的分包.
        private int _lastSendIndex = 0;

        /// <summary>
        /// 初始化，仅指定下位机指令
        /// </summary>
        public SubpackageData(string pno = "")
        {
            this.Cmd = 66;
            // Pno falls back to a new GUID string when none is given.
            this.Pno = string.IsNullOrEmpty(pno) ? Guid.NewGuid().ToString() : pno;
            this.LastSendTime = DateTime.Now;
        }

        /// <summary>
        /// 指定设备获取编号。
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public string GetPnoByDevice(int deviceIndex)
        {
            // The result is the device index followed by Cmd in hexadecimal, so device 3 with Cmd
            // 66 gives "3_42".
            return string.Format("{0}_{1:X}", deviceIndex, this.Cmd);
        }

        /// <summary>
        /// 从文件读取。
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool InitFromFile(string filePath)
        {
            bool result = true;
            System.IO.BinaryReader reader = null;
            System.Collections.Generic.List<byte[]> datas = new System.Collections.Generic.List<byte[]>();
            int dataLength = 0;
            try
            {
                reader = new System.IO.BinaryReader(new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read));
                byte[] bytes = null;

                // ReadBytes returns a short array only at the end and an empty one past it. A
                // 3000-byte file gives chunks of 1327, 1327 and 346, and an empty file gives zero
                // packages. MaxCapacity is static, so changing it changes chunking for every
                // instance.
                while ((bytes = reader.ReadBytes(Model.SubpackageData.MaxCapacity)).Length > 0)
                {
                    dataLength += bytes.Length;//计算总大小.
                    datas.Add(bytes);
                }

                // These fields are assigned only after the whole read, so a failure leaves the
                // previous data in place.
                this.DataLength = dataLength;
                this.DataBytes = datas.ToArray();
                this.PackageNum = this.DataBytes.Length;
            }
            catch (Exception ee)
            {
                // Errors are written to the console and reported to the caller only through the
                // false return.
                System.Console.WriteLine(ee);
                result = false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// 获取状态码。
        /// </summary>
        /// <returns></returns>
        public ResultInfo GetResultInfo()
        {
            // Any non-negative cursor counts as success, even in the middle of a transfer.
            ResultInfo result = new ResultInfo()
                                    {
                                        IsSuccess = this.ReceiveState >= 0,
                                        Code = this.ReceiveState,
                                        Msg = this.GetMessageById()
                                    };
            return result;
        }

        public string GetMessageById()
        {
            if (this.ReceiveState < 0)
            {
                // Enum.TryParse accepts any numeric string, so the IsDefined check is what
                // separates named codes from unnamed ones.
                SubpackageEnum EError;
                // Negative codes not defined in SubpackageEnum are reported as undefined states.
                if (Enum.TryParse(this.ReceiveState.ToString(), out EError) && Enum.IsDefined(typeof(SubpackageEnum), EError))
                {
                    return EError.ToString();
                }
                else
                {
                    return "未定义状态：" + this.ReceiveState;
                }
            }
            // A non-negative state gives the completion text only when the cursor equals
            // PackageNum, and an empty string while sending.
            return this.ReceiveState == this.PackageNum ? "发送完成" : "";
        }
        //获取指令。

        public object[] GetOrder()
        {
            object[] result = null;

            // Outside 0 to PackageNum - 1 (an error or a finished transfer), the result is null.
            // DataBytes must already be loaded by InitFromFile.
            if (this.ReceiveState >= 0 && this.ReceiveState < this.DataBytes.Length)
            {
                System.Collections.Generic.List<byte> bytesBuffer = new System.Collections.Generic.List<byte>();

                // The header is four 4-byte integers in BitConverter's native byte order: total
                // length, package count, 1-based package number and chunk length. With cursor 2 on
                // the 3000-byte file, this gives 3000, 3, 3, 346 followed by 346 bytes, 362 in
                // all.
                bytesBuffer.AddRange(BitConverter.GetBytes(this.DataLength));
                bytesBuffer.AddRange(BitConverter.GetBytes(this.PackageNum));
                bytesBuffer.AddRange(BitConverter.GetBytes(this.ReceiveState + 1));
                bytesBuffer.AddRange(BitConverter.GetBytes(this.DataBytes[this.ReceiveState].Length));
                bytesBuffer.AddRange(this.DataBytes[this.ReceiveState]);

                // GetOrder does not advance ReceiveState, so calling it again frames the same
                // chunk.
                this.LastSendTime = DateTime.Now;

                this._lastSendIndex = this.ReceiveState + 1;

                result = new object[] { this.Cmd, bytesBuffer.ToArray(), };
            }

            return result;
        }
        /// <summary>
        /// 获取主动结束的指令。
        /// </summary>
        /// <returns></returns>
        public object[] GetStopOrder()
        {
            System.Collections.Generic.List<byte> bytesBuffer = new System.Collections.Generic.List<byte>();
            // This uses the same 16-byte header layout as GetOrder, with every field zero and no
            // payload.
            bytesBuffer.AddRange(BitConverter.GetBytes(0));
            bytesBuffer.AddRange(BitConverter.GetBytes(0));
            bytesBuffer.AddRange(BitConverter.GetBytes(0));
            bytesBuffer.AddRange(BitConverter.GetBytes(0));
            return new object[] { this.Cmd, bytesBuffer.ToArray() };
        }
    }
}
