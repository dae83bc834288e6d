/*
 * Checks that DebugDataCls stores its debug settings in debugdataset.ini under a section named by
 * the device, and maps the read-mode values to display text.
 */
using System.Linq;
using DAL;
using PublicPara;
using Xunit;

namespace PublicPara.Tests
{
    public class DebugDataTests
    {
        [Fact]
        public void DebugSettingsAreWrittenOnFirstUseAndReadBack()
        {
            TestFiles.Reset();
            string ini = TestFiles.InFolder("debugdataset.ini");
            string[] keys = { "autoreadmode", "serieschannelcount", "autoreadflag", "isautoread" };

            DebugDataCls debug = new DebugDataCls("6100");
            // Constructing writes the four defaults into the device's section, with the flags
            // stored as the text "False".
            Assert.Equal(new[] { "0", "1", "False", "False" }, keys.Select(k => FileHelp.ReadIniFile("6100", k, ini)));

            // SavePara writes the mode, channel count and flag; setting IsAutoRead writes that
            // value on its own.
            debug.SavePara(DebugDataCls.AutoReadType.Both, 3, true);
            debug.IsAutoRead = true;
            DebugDataCls again = new DebugDataCls("6100");
            Assert.Equal(DebugDataCls.AutoReadType.Both, again.AutoReadMode);
            Assert.Equal(3, again.SeriesChannelCount);
            Assert.True(again.AutoReadFlag);
            Assert.True(again.IsAutoRead);
            // A different section keeps its own defaults and is unaffected by the 6100 changes.
            DebugDataCls other = new DebugDataCls("6200");
            Assert.Equal(DebugDataCls.AutoReadType.OnlyMainBorad, other.AutoReadMode);
            Assert.False(other.IsAutoRead);
        }

        [Fact]
        public void AutoReadTypesHaveChineseAndEnglishText()
        {
            // The cast 7 is not a named value, so both texts for it are empty.
            var types = new[] { DebugDataCls.AutoReadType.OnlyMainBorad, DebugDataCls.AutoReadType.OnlyByPass, DebugDataCls.AutoReadType.Both, (DebugDataCls.AutoReadType)7 };
            Assert.Equal(new[] { "只读主板", "只读旁路板", "主板和旁路版", "" }, types.Select(DebugDataCls.AutoReadTypeToChinese));
            Assert.Equal(new[] { "Only MainBorad", "Only Bypass", "Both", "" }, types.Select(DebugDataCls.AutoReadTypeToEnglish));
        }
    }
}
