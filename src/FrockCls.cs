/*
 * Holds one adjustment-tool command: the tool type, its order text and its data bytes; Clear
 * empties the last two but keeps FrockType.
 */
using DAL;
using EnumPara;

namespace PublicPara
{
    public class FrockCls
    {
        public EnumPara.EnumCls.AdjustToolTypeEnum FrockType;
        public string OrderStr;
        public byte[] DataBytes;

        public FrockCls(EnumPara.EnumCls.AdjustToolTypeEnum frockType,string orderStr,byte[] dataBytes)
        {
            FrockType = frockType;
            OrderStr = orderStr;
            DataBytes = dataBytes;
        }

        public void Clear()
        {
            OrderStr = "";
            DataBytes =null;
        }
    }
}
