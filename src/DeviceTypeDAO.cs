/*
 * Loads device type definitions from a SQLite file into DeviceTypeCls objects. InitTable describes
 * the table in SystemCls.DeviceTypeFile. Get uses that description's SourceName to read every row
 * of devicetypelist, parsing numeric columns, a per-channel battery count string, a visibility
 * mask and a T_R value grid. An empty table, or any row that fails to parse, throws out of Get,
 * and rows parsed before the failure stay in the caller's list.
 */
using System.Collections.Generic;
using System.Data;
using System;

using DAL;
using static DAL.SQLiteHelp;

namespace PublicPara
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public class DeviceTypeDAO
    {
        private static SQLiteTableStruct mTb_DeviceType;
        /// <summary>
        /// 设备类型列表 表结构
        /// </summary>
        public static SQLiteTableStruct Tb_DeviceType
        {
            get { return DeviceTypeDAO.mTb_DeviceType; }
        }
        /// <summary>
        /// 初始化表结构
        /// </summary>
        public static void InitTable()
        {
            // The array size must match the highest index filled below, which is 16.
            ColumnStruct[] FillStructs = new ColumnStruct[17];
            for (int i = 0; i < FillStructs.Length; i++) FillStructs[i] = new ColumnStruct();

            FillStructs[0].columnName = "name";
            FillStructs[0].columnType = ColumnType.String;

            FillStructs[1].columnName = "controlType";
            FillStructs[1].columnType = ColumnType.Int32;

            FillStructs[2].columnName = "channelConnect";
            FillStructs[2].columnType = ColumnType.Int32;

            FillStructs[3].columnName = "ChannelCount";
            FillStructs[3].columnType = ColumnType.Int32;

            FillStructs[4].columnName = "BatCountPerCH";
            FillStructs[4].columnType = ColumnType.Int32;

            FillStructs[5].columnName = "TotalBatCount";
            FillStructs[5].columnType = ColumnType.Int32;

            FillStructs[6].columnName = "EnvironmentTemperatureCount";
            FillStructs[6].columnType = ColumnType.Int32;

            FillStructs[7].columnName = "BoardTemperatureCount";
            FillStructs[7].columnType = ColumnType.Int32;

            FillStructs[8].columnName = "HaveBatTemperature";
            FillStructs[8].columnType = ColumnType.Int32;

            FillStructs[9].columnName = "HaveChannelData";
            FillStructs[9].columnType = ColumnType.Int32;

            FillStructs[10].columnName = "HaveBatteryData";
            FillStructs[10].columnType = ColumnType.Int32;

            FillStructs[11].columnName = "TrayCount";
            FillStructs[11].columnType = ColumnType.Int32;

            FillStructs[12].columnName = "IO";
            FillStructs[12].columnType = ColumnType.String;

            FillStructs[13].columnName = "T_R";
            FillStructs[13].columnType = ColumnType.String;

            FillStructs[14].columnName = "BoardCount";
            FillStructs[14].columnType = ColumnType.Int32;

            FillStructs[15].columnName = "TempPerBoard";
            FillStructs[15].columnType = ColumnType.Int32;

            FillStructs[16].columnName = "ChannelPerBoard";
            FillStructs[16].columnType = ColumnType.Int32;
            mTb_DeviceType = new SQLiteTableStruct(SystemCls.DeviceTypeFile, "DeviceType", FillStructs, 1);
        }
        /// <summary>
        /// 读取设备类型表
        /// </summary>
        public static void Get(List<DeviceTypeCls> DeviceTypes)
        {
            try
            {
                // Every column below is looked up by name, so each must exist in devicetypelist.
                // The DataRow indexer throws for an unknown name.
                DataTable DataTable_DeviceType = SQLiteHelp.ExecuteDataTable(Tb_DeviceType.SourceName,
                                                                      string.Format("select * from devicetypelist"));
                if (DataTable_DeviceType == null || DataTable_DeviceType.Rows.Count <= 0)
                {
                    // The error text follows the UI language: English for "en", Chinese otherwise.
                    if (SystemCls.UI_Language == "en") throw new Exception("Device type table content read failed");
                    
                    throw new Exception("设备类型表内容读取失败");
                }

                for (int i = 0; i < DataTable_DeviceType.Rows.Count; i++)
                {
                    DeviceTypeCls DeviceType = new DeviceTypeCls();

                    string strControlType = DataTable_DeviceType.Rows[i]["controltype"].ToString();
                    // Any value other than "1", including an empty cell, gives control type 0.
                    DeviceType.ControlType = strControlType == "1" ? 1 : 0;

                    // Battery data is always enabled, whatever the HaveBatteryData column holds.
                    DeviceType.HaveBatteryData = true; 

                    DeviceType.HaveChannelData = DataTable_DeviceType.Rows[i]["HaveChannelData"].ToString() == "1";

                    DeviceType.Name = DataTable_DeviceType.Rows[i]["name"].ToString();
                    // int.Parse and byte.Parse throw on empty or non-numeric cells, and byte.Parse
                    // also throws on values above 255. Either case aborts the whole load.
                    DeviceType.ChannelCount = int.Parse(DataTable_DeviceType.Rows[i]["channelcount"].ToString());
                    DeviceType.EnvironmentTemperatureCount = byte.Parse(DataTable_DeviceType.Rows[i]["environmenttemperaturecount"].ToString());
                    DeviceType.BoardTemperatureCount = byte.Parse(DataTable_DeviceType.Rows[i]["boardtemperaturecount"].ToString());
                    DeviceType.HaveBatTemperature = byte.Parse(DataTable_DeviceType.Rows[i]["havebattemperature"].ToString());
                    DeviceType.TrayCount = byte.Parse(DataTable_DeviceType.Rows[i]["traycount"].ToString());
                    DeviceType.IO = DataTable_DeviceType.Rows[i]["IO"].ToString();
                    DeviceType.ChannelConnect = byte.Parse(DataTable_DeviceType.Rows[i]["channelconnect"].ToString());
                    DeviceType.ChannelSeriesCount = int.Parse(DataTable_DeviceType.Rows[i]["channelseriescount"].ToString());

                    string boardChannelCount = DataTable_DeviceType.Rows[i]["boardchannelcount"].ToString();
                    // This column is optional; an empty cell leaves BatPerBoard at its default.
                    if (!string.IsNullOrEmpty(boardChannelCount)) DeviceType.BatPerBoard = byte.Parse(boardChannelCount);


                    string strT_R = DataTable_DeviceType.Rows[i]["T_R"].ToString();
                    if (!string.IsNullOrWhiteSpace(strT_R))
                    {
                        // At least 4 comma-separated groups are needed, each with at least 150
                        // '|'-separated values. Fewer throw IndexOutOfRangeException, and extra
                        // values are ignored.
                        string[] strT_Rs = strT_R.Split(',');
                        for (int j = 0; j < 4; j++)
                        {
                            string[] strT_Rs1 = strT_Rs[j].Split('|');
                            for (int k = 0; k < 150; k++)
                            {
                                DeviceType.T_R[j, k] = strT_Rs1[k];
                            }
                        }
                    }

                    #region 每通道电池数

                    strT_R = DataTable_DeviceType.Rows[i]["serialchannel"].ToString();
                    if (!string.IsNullOrWhiteSpace(strT_R))
                    {
                        // A trailing comma is dropped so it cannot create an empty last entry. For
                        // example, "1:8,2:8,3:6," gives three entries.
                        if (strT_R.EndsWith(",")) strT_R = strT_R.Remove(strT_R.Length - 1);
                        string[] result = strT_R.Split(',');
                        // Counts are used only when there is one entry per channel. With
                        // ChannelCount 3, the example yields 8, 8 and 6, and the part before each
                        // colon is ignored.
                        if (result.Length == DeviceType.ChannelCount)
                        {
                            for (int j = 0; j < result.Length; j++)
                            {
                                string[] result1 = result[j].Split(':');
                                // A malformed entry keeps that channel's default count.
                                if (result1.Length != 2) continue;
                                DeviceType.BatCountInChannel[j] = int.Parse(result1[1]);
                            }
                        }
                    }

                    #endregion

                    #region 电池掩码获取

                    string[] refNum = null;
                    // A database NULL arrives as DBNull, whose text is empty, so it also takes
                    // this branch.
                    if (DataTable_DeviceType.Rows[i]["BatVisible"] == null ||
                        string.IsNullOrEmpty(DataTable_DeviceType.Rows[i]["BatVisible"].ToString()))
                    {
                        refNum = new string[DeviceType.TotalBatCount];
                        for (int j = 0; j < refNum.Length; j++)
                        {
                            refNum[j] = "0";
                        }
                    }
                    else
                    {
                        refNum = DataTable_DeviceType.Rows[i]["BatVisible"].ToString().Split('|');
                        // A mask of the wrong length is replaced by all zeros rather than padded.
                        // For example, "1|1|0" for 4 batteries becomes 0|0|0|0.
                        if (refNum.Length != DeviceType.TotalBatCount)
                        {
                            refNum = new string[DeviceType.TotalBatCount];
                            for (int j = 0; j < refNum.Length; j++)
                            {
                                refNum[j] = "0";
                            }
                        }
                    }
                    DeviceType.BatVisible = new byte[refNum.Length];
                    // Each mask entry must parse as a byte.
                    for (int j = 0; j < refNum.Length; j++) DeviceType.BatVisible[j] = byte.Parse(refNum[j]);

                    #endregion

                    DeviceType.FlowControlType = int.Parse(DataTable_DeviceType.Rows[i]["FlowControlType"].ToString());
                    // A type is added only after its whole row has parsed.
                    DeviceTypes.Add(DeviceType);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
