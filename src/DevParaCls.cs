namespace PublicPara
{
    /// <summary>
    /// 设备参数类
    /// </summary>
    public class DevParaCls
    {
        /// <summary>
        /// Shared static value, so any change is seen by every user in the process.
        /// </summary>
        public static int NowdataMask = 9994851;
    }
}
