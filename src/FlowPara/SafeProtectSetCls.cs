/*
 * Loads the selectable protection-limit schemes for work steps from a JSON file in the settings
 * directory into one shared static list. Each scheme carries an enable flag kept as text, an alarm
 * level and a list of typed parameters. InitSafeProtectSetScheme replaces mSchemeList as a whole,
 * so any reference taken to the old list beforehand keeps pointing at the old contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DAL;
using Newtonsoft.Json;
using PublicPara;

namespace FlowPara
{
    /// <summary>
    /// 工步的一项保护界限
    /// </summary>
    [Serializable]
    public class SafeProtectSetCls
    {
        /// <summary>
        /// "True"时启用
        /// </summary>
        public string mIsValid;
        /// <summary>
        /// 问题等级
        /// </summary>
        public int mAlarmLevel;
        /// <summary>
        /// The limit's parameters, in the order they appear in the JSON array; starts empty, so a
        /// scheme with no parameters has an empty list rather than null unless the JSON itself
        /// gives null.
        /// </summary>
        public List<SafeProtectParamCls> mParams = new List<SafeProtectParamCls>();
    }

    /// <summary>
    /// 保护界限的参数，mValueType为int/short/float/byte
    /// </summary>
    [Serializable]
    public class SafeProtectParamCls
    {
        public string mValueType;
        /// <summary>
        /// Kept as a string whatever mValueType names, so the JSON can hold every supported type in
        /// one field.
        /// </summary>
        public string mDefaultValue;
        /// <summary>
        /// short类型存储时的放大倍数
        /// </summary>
        public int Enlarge = 1;
    }

    /// <summary>
    /// 安全防护方案
    /// </summary>
    public static class SafeProtectSetScheme
    {
        /// <summary>
        /// 安全防护方案文件（JSON）
        /// </summary>
        public static readonly string SchemeFile = SystemCls.SetDirectory + "\\safeprotect.set";
        /// <summary>
        /// 可选的保护方案
        /// </summary>
        public static List<SafeProtectSetCls> mSchemeList = new List<SafeProtectSetCls>();

        /// <summary>
        /// 从方案文件读取保护方案，文件不存在时为空
        /// </summary>
        public static void InitSafeProtectSetScheme()
        {
            // With no file the list becomes a new empty list rather than null; when the file
            // exists, its full text is deserialized and replaces the whole list.
            mSchemeList = FileHelp.FileExist(SchemeFile)
                ? JsonConvert.DeserializeObject<List<SafeProtectSetCls>>(File.ReadAllText(FileHelp.LocalPath(SchemeFile)))
                : new List<SafeProtectSetCls>();
        }
    }
}
