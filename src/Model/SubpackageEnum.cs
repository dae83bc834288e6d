/*
 * Status codes for sub-package transfer: zero is initial, negatives are failures.
 */
namespace PublicPara.Model
{
    public enum SubpackageEnum
    {
        初始化状态 = 0,
        内存不足 = -1,
        NandFlash和sd卡损坏 = -2,
        版本错误 = -3,
        接收异常 = -4,
        文件写入错误=-5,
        长时间无回复 = -1001,
        请求分包序号超过最大值 = -1002
    }
}
