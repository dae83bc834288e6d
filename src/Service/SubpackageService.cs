/*
 * Keeps a static pool of SubpackageData objects for large transfers split into packets, keyed by
 * device ID and command code. GetInstance(deviceIndex, cmd) returns the pooled entry for that pair
 * or creates and registers a new one, GetOrder records the position the device reports and asks
 * the entry for what to send next, and Remove drops a finished entry. State lives only in the
 * shared dictionary, so entries persist across calls until removed.
 */
using PublicPara.Model;
using System.Collections.Generic;

namespace PublicPara.Service
{
    /// <summary>
    /// 大数据分包接收打包数据缓存池
    /// </summary>
    public static class SubpackageService
    {
        /// <summary>
        /// 生成唯一标识符
        /// </summary>
        /// <param name="deviceIndex">设备ID</param>
        /// <param name="cmd">命令</param>
        /// <returns></returns>
        public static string GetPnoByDevice(int deviceIndex, int cmd)
        {
            // The command is written in uppercase hex after the device ID, so device 3 with
            // command 255 gives the key "3_FF".
            return string.Format("{0}_{1:X}", deviceIndex, cmd);
        }

        /// <summary>
        /// 获取分包实例对象
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static SubpackageData GetInstance(int deviceIndex, int cmd)
        {
            string key = GetPnoByDevice(deviceIndex, cmd);
            // An existing entry is reused, so packets for the same device and command share one
            // buffer.
            if (PackagePool.ContainsKey(key))
                return PackagePool[key];
            else
                return GetInstance(key);
        }

        /// <summary>
        /// 获取分包实例对象
        /// </summary>
        /// <param name="pno"></param>
        /// <returns></returns>
        public static SubpackageData GetInstance(string pno = "")
        {
            SubpackageData data = new SubpackageData(pno);
            // The entry is keyed by its own Pno; Dictionary.Add throws an ArgumentException if
            // that key is already in the pool.
            PackagePool.Add(data.Pno, data);
            return data;
        }
        /// <summary>
        /// 移除数据包
        /// </summary>
        /// <param name="pno"></param>
        public static void Remove(string pno)
        {
            // Removing a key that is not pooled does nothing.
            if (PackagePool.ContainsKey(pno))
                PackagePool.Remove(pno);
        }

        /// <summary>
        /// 获取一组站点命令
        /// </summary>
        /// <returns></returns>
        public static object[] GetOrder(int deviceIndex, int cmd, int index)
        {
            object[] orders = null;
            string pno = GetPnoByDevice(deviceIndex, cmd);
            // With no pooled entry for the pair, null is returned and no entry is created.
            if (PackagePool.ContainsKey(pno))
            {
                SubpackageData subpackage = PackagePool[pno];
                if (subpackage != null)
                {
                    //更新为机台返回的位置，表示机台下一步需要哪些数据
                    subpackage.ReceiveState = index;
                    // ReceiveState is set before GetOrder so the order is built from the position
                    // just reported.
                    orders = subpackage.GetOrder();
                }
            }
            return orders;
        }

        private readonly static Dictionary<string, SubpackageData> PackagePool = new Dictionary<string, SubpackageData>();
    }
}
