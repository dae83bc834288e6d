/*
 * Defines the SQLite table layouts and the read and write helpers for several settings tables:
 * server connection parameters, the device display grid, the process name list and the device
 * list. The settings tables live in SystemCls.SystemSetFile and the process list in
 * SystemCls.ProcessSetFile. Each class keeps its layout in a static field that InitTable fills, so
 * InitTable must run before TableCreate, Add, Get or Delete. TableCreate makes the table only when
 * the file or the table is absent, so existing rows survive restarts. Statements are built as
 * strings, with text values passed through SQLTextHelp.Escape to double single quotes.
 */
using DAL;
using System;
using System.Windows.Forms;
using SQLiteTableStruct = DAL.SQLiteHelp.SQLiteTableStruct;
using ColumnStruct = DAL.SQLiteHelp.ColumnStruct;
using ColumnType = DAL.SQLiteHelp.ColumnType;

namespace PublicPara
{
    /// <summary>
    /// 服务器参数数据库操作
    /// </summary>
    public class ServerInfoDAO
    {
    
        //********************************************************************
        //********************************************************************
        //*******************sqlite数据库存储相关程序**************************
        //********************************************************************
        //********************************************************************
        #region

        //*******************系统设置参数**************************
        private static SQLiteTableStruct mTb_ServerSQLInfo; 
        /// <summary>
        /// Holds no layout until InitTable runs, and every other member reads its file and table
        /// name from here.
        /// </summary>
        public static SQLiteTableStruct Tb_ServerSQLInfo
        {
            get { return ServerInfoDAO.mTb_ServerSQLInfo; }
        }

        /// <summary>
        /// 初始化服务器表格结构
        /// </summary>
        public static void InitTable()
        {
            // Fields are set directly on the array elements, which works because ColumnStruct
            // elements exist as values as soon as the array is allocated.
            ColumnStruct[] columns = new ColumnStruct[5]; //5列
            columns[0].columnName = "servername";
            columns[0].columnType = ColumnType.TEXT;

            columns[1].columnName = "dbname";
            columns[1].columnType = ColumnType.TEXT;

            columns[2].columnName = "username";
            columns[2].columnType = ColumnType.TEXT;

            columns[3].columnName = "password";
            columns[3].columnType = ColumnType.TEXT;

            // The note column stores ServerSQLPara.HaveDB, as Add and Get show.
            columns[4].columnName = "note";
            columns[4].columnType = ColumnType.TEXT;


            // The table is declared as ServerSQLInfo while the queries below say serversqlinfo;
            // SQLite matches table names without regard to case, so both refer to the same table.
            mTb_ServerSQLInfo = new SQLiteTableStruct(SystemCls.SystemSetFile, "ServerSQLInfo", columns, 0);
        }


        /// <summary>
        /// 创建服务器表格
        /// </summary>
        public static void TableCreate()
        {
            // A missing file gets the table created outright; an existing file is checked first so
            // a second call does not try to create the table again.
            if (!FileHelp.FileExist(SystemCls.SystemSetFile))
            {
                SQLiteHelp.CreateTable(ServerInfoDAO.Tb_ServerSQLInfo);
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.SystemSetFile, ServerInfoDAO.Tb_ServerSQLInfo.TableName))
                {
                    SQLiteHelp.CreateTable(ServerInfoDAO.Tb_ServerSQLInfo);
                }
            }
        }

        /// <summary>
        /// 服务器基本数据存入数据库
        /// </summary>
        public static void Add()
        {
            // Inserts a new row without clearing old ones, so callers that want a single stored
            // row must call Delete first; Get reads only the first row.
            SQLiteHelp.ExecuteNonQuery(ServerInfoDAO.Tb_ServerSQLInfo.SourceName, "insert into serversqlinfo (servername,dbname,username,password,note)" +
                                                "values('" + SQLTextHelp.Escape(SystemCls.ServerSQLPara.ServerName) + "','" + SQLTextHelp.Escape(SystemCls.ServerSQLPara.DBName) + "','" + SQLTextHelp.Escape(SystemCls.ServerSQLPara.UserName) + "','" + SQLTextHelp.Escape(SystemCls.ServerSQLPara.Password) + "','" + SQLTextHelp.Escape(SystemCls.ServerSQLPara.HaveDB) + "')");
        }

        /// <summary>
        /// 数据库取出服务器参数
        /// </summary>
        public static void Get()
        {
            System.Data.DataTable dt;
            try
            {
                dt = SQLiteHelp.ExecuteDataTable(ServerInfoDAO.Tb_ServerSQLInfo.SourceName, "select * from serversqlinfo");
                // An empty or null result throws only in remote-control mode, with the message in
                // English when UI_Language is "en"; otherwise the method returns and ServerSQLPara
                // keeps its current values.
                if (dt == null || dt.Rows.Count<=0)
                {
                    if (SystemCls.DispatchPara.IsRemoteControl)
                    {
                        if (SystemCls.UI_Language == "en")
                        {
                            throw (new Exception("No paramenters in serversqlinfo table"));

                        }
                        else
                        {
                            throw (new Exception("serversqlinfo表中没有参数"));

                        }                       
                    }

                    return;
                }
                // Only row 0 is read, so any extra rows from repeated Add calls are ignored.
                SystemCls.ServerSQLPara.ServerName = dt.Rows[0]["servername"].ToString();
                SystemCls.ServerSQLPara.DBName = dt.Rows[0]["dbname"].ToString();
                SystemCls.ServerSQLPara.UserName = dt.Rows[0]["username"].ToString();
                SystemCls.ServerSQLPara.Password = dt.Rows[0]["password"].ToString();
                SystemCls.ServerSQLPara.HaveDB = dt.Rows[0]["note"].ToString();
            }
            catch (Exception)
            {
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// 删除服务器表格参数
        /// </summary>
        public static void Delete()
        {
            // Removes every row, leaving the table in place.
            SQLiteHelp.ExecuteNonQuery(ServerInfoDAO.Tb_ServerSQLInfo.SourceName, "delete from serversqlinfo");
        }
        #endregion sqlite数据库存储相关程序结束
    }


    /// <summary>
    /// 设备显示数据库操作
    /// </summary>
    public class DeviceDisplyDAO
    {

        //********************************************************************
        //********************************************************************
        //*******************sqlite数据库存储相关程序**************************
        //********************************************************************
        //********************************************************************
        #region

        //*******************系统设置参数**************************
        private static SQLiteTableStruct mTb_DeviceDisplay;
        public static SQLiteTableStruct Tb_DeviceDisplay
        {
            get { return DeviceDisplyDAO.mTb_DeviceDisplay; }
        }

        /// <summary>
        /// 初始化设备显示表格结构
        /// </summary>
        public static void InitTable()
        {
            // Three INTEGER columns hold the grid layout used by Add and Get.
            ColumnStruct[] columns = new ColumnStruct[3]; //3列
            columns[0].columnName = "showline";
            columns[0].columnType = ColumnType.INTEGER;

            columns[1].columnName = "showrow";
            columns[1].columnType = ColumnType.INTEGER;

            columns[2].columnName = "showcol";
            columns[2].columnType = ColumnType.INTEGER;


            mTb_DeviceDisplay = new SQLiteTableStruct(SystemCls.SystemSetFile, "devicedisplay", columns, 0);
        }


        /// <summary>
        /// 创建设备显示表格
        /// </summary>
        public static void TableCreate()
        {
            // Same create-if-absent pattern as ServerInfoDAO.TableCreate, against the
            // devicedisplay table.
            if (!FileHelp.FileExist(SystemCls.SystemSetFile))
            {
                SQLiteHelp.CreateTable(DeviceDisplyDAO.Tb_DeviceDisplay);
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.SystemSetFile, DeviceDisplyDAO.Tb_DeviceDisplay.TableName))
                {
                    SQLiteHelp.CreateTable(DeviceDisplyDAO.Tb_DeviceDisplay);
                }
            }
        }

        /// <summary>
        /// 设备显示数据存入数据库
        /// </summary>
        public static void Add(int Line, int Row, int Column)
        {
            // The column list is written as row, col, line and the values follow that order, so
            // Row goes into showrow even though Line is the first parameter; integers are placed
            // in the text without quotes.
            SQLiteHelp.ExecuteNonQuery(DeviceDisplyDAO.Tb_DeviceDisplay.SourceName, "insert into " + DeviceDisplyDAO.Tb_DeviceDisplay.TableName + " (showrow,showcol,showline)" +
                                         "values(" + Row + "," + Column + "," + Line + ")");
        }

        /// <summary>
        /// 数据库取出设备显示参数
        /// </summary>
        public static void Get(out int Line, out int Row, out int Column)
        {
            System.Data.DataTable dt;
            try
            {
                dt = SQLiteHelp.ExecuteDataTable(DeviceDisplyDAO.Tb_DeviceDisplay.SourceName, "select * from " + DeviceDisplyDAO.Tb_DeviceDisplay.TableName);
                // Unlike ServerInfoDAO.Get, an empty table throws here whatever the remote-control
                // setting, so callers must handle the exception on first run.
                if (dt.Rows.Count <= 0)
                {
                    if (SystemCls.UI_Language == "en")
                    {
                        throw (new Exception("No paramenters in DeviceInfo table"));
                    }
                    else
                    {
                        throw (new Exception("DeviceDisplay表中没有参数"));
                    }
                }
                // Values are parsed from their text form, so int.Parse throws a FormatException if
                // a stored value is not an integer.
                Line = int.Parse(dt.Rows[0]["showline"].ToString());
                Column = int.Parse(dt.Rows[0]["showcol"].ToString());
                Row = int.Parse(dt.Rows[0]["showrow"].ToString());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 删除设备显示表格参数
        /// </summary>
        public static void Delete()
        {
            SQLiteHelp.ExecuteNonQuery(DeviceDisplyDAO.Tb_DeviceDisplay.SourceName, "delete from " + DeviceDisplyDAO.Tb_DeviceDisplay.TableName);
        }
        #endregion sqlite数据库存储相关程序结束

    }
    /// <summary>
    /// Reads the list of process names from the processlist table in the process settings file; it
    /// has InitTable, TableCreate and Get but no Add or Delete.
    /// </summary>
    public class ProcessListDAO
    {
        //********************************************************************
        //********************************************************************
        //*******************sqlite数据库存储相关程序**************************
        //********************************************************************
        //********************************************************************
        #region

        //*******************工步名称列表参数**************************
        private static SQLiteTableStruct mTb_ProcessList; //工步名称列表表格
        public static SQLiteTableStruct Tb_ProcessList
        {
            get { return ProcessListDAO.mTb_ProcessList; }
        }

        /// <summary>
        /// 表初始化
        /// </summary>
        public static void InitTable()
        {
            // Two TEXT columns: the process name and a battery type.
            ColumnStruct[] columns = new ColumnStruct[2]; //2列
            columns[0].columnName = "processname";
            columns[0].columnType = ColumnType.TEXT;

            columns[1].columnName = "batterytype";
            columns[1].columnType = ColumnType.TEXT;

            // This table lives in ProcessSetFile, a different database file from the other tables
            // here.
            mTb_ProcessList = new SQLiteTableStruct(SystemCls.ProcessSetFile, "processlist", columns, 1);
        }


        /// <summary>
        /// 创建工步名称列表表格
        /// </summary>
        public static void TableCreate()
        {
            if (!FileHelp.FileExist(SystemCls.ProcessSetFile))
            {
                SQLiteHelp.CreateTable(ProcessListDAO.mTb_ProcessList);
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.ProcessSetFile, ProcessListDAO.mTb_ProcessList.TableName))
                {
                    SQLiteHelp.CreateTable(ProcessListDAO.mTb_ProcessList);
                }
            }
        }

        /// <summary>
        /// 数据库取出工步列表参数
        /// </summary>
        public static string[] Get()
        {
            System.Data.DataTable dt;
            string[] Names=null;
            // Sorting by rowid returns the names in insertion order.
            dt = SQLiteHelp.ExecuteDataTable(ProcessListDAO.Tb_ProcessList.SourceName, "select * from processlist order by rowid");//存储时未排序，此处从数据库读数据，按照rowid排序
            // An empty table yields a zero-length array; null is returned only when
            // ExecuteDataTable itself returns null.
            if (dt != null && dt.Rows.Count >= 0)//无参数时，也返回0个参数的names数组
            {
                Names = new string[dt.Rows.Count];
                for (int i = 0; i < Names.Length; i++)
                {
                    // Only processname is copied; batterytype is read from the database but not
                    // returned.
                    Names[i] = dt.Rows[i]["processname"].ToString();
                }
                return Names;
            }
            else
            {
                return null;
            }
        }
        #endregion sqlite数据库存储相关程序结束

    }



    /// <summary>
    /// 设备参数数据库操作
    /// </summary>
    public class DeviceInfoDAO
    {
        //********************************************************************
        //********************************************************************
        //*******************sqlite数据库存储相关程序**************************
        //********************************************************************
        //********************************************************************
        #region

        //*******************系统设置参数**************************
        private static SQLiteTableStruct mTb_DeviceInfo;
        public static SQLiteTableStruct Tb_DeviceInfo
        {
            get { return DeviceInfoDAO.mTb_DeviceInfo; }
        }

        /// <summary>
        /// 初始化设备参数表格结构
        /// </summary>
        public static void InitTable()
        {
            // Eleven columns; batpara, batpolarity and noteinfo are declared here but are not
            // written by the Add methods.
            ColumnStruct[] columns = new ColumnStruct[11]; 
            columns[0].columnName = "indexnumber";
            columns[0].columnType = ColumnType.INTEGER;

            columns[1].columnName = "listnumber";
            columns[1].columnType = ColumnType.TEXT;

            columns[2].columnName = "ip";
            columns[2].columnType = ColumnType.TEXT;

            columns[3].columnName = "port";
            columns[3].columnType = ColumnType.INTEGER;

            columns[4].columnName = "devicetype";
            columns[4].columnType = ColumnType.TEXT;

            columns[5].columnName = "visiable";
            columns[5].columnType = ColumnType.INTEGER;

            columns[6].columnName = "remotenumber";
            columns[6].columnType = ColumnType.TEXT;


            columns[7].columnName = "batpara";
            columns[7].columnType = ColumnType.TEXT;

            columns[8].columnName = "batpolarity";
            columns[8].columnType = ColumnType.TEXT;

            columns[9].columnName = "connecttype";
            columns[9].columnType = ColumnType.TEXT;

            columns[10].columnName = "noteinfo"; //备注信息字段
            columns[10].columnType = ColumnType.TEXT;


            // Device rows live in SystemSetFile beside the server and display tables.
            mTb_DeviceInfo = new SQLiteTableStruct(SystemCls.SystemSetFile, "DeviceInfo", columns, 1);
        }


        /// <summary>
        /// 创建设备参数表格
        /// </summary>
        public static void TableCreate()
        {
            // Same create-if-absent pattern as the other TableCreate methods, against the
            // DeviceInfo table.
            if (!FileHelp.FileExist(SystemCls.SystemSetFile))
            {
                SQLiteHelp.CreateTable(DeviceInfoDAO.Tb_DeviceInfo);
            }
            else
            {
                if (!SQLiteHelp.TableExist(SystemCls.SystemSetFile, DeviceInfoDAO.Tb_DeviceInfo.TableName))
                {
                    SQLiteHelp.CreateTable(DeviceInfoDAO.Tb_DeviceInfo);
                }
            }
        }

        /// <summary>
        /// 设备参数存入数据库
        /// </summary>
        public static void Add(Device DeviceInfo, string DeviceTypeName)
        {

            // Only eight columns are inserted, so batpara and noteinfo keep their default until
            // UpdateBatPara writes batpara; Visible is stored as 1 or 0 and read back by comparing
            // the text with "1".
            string SQlStr;
            //屏蔽不用的列名，使用时屏蔽与此处相同名称的列名，使得输入时不会报错
            SQlStr = "insert into " + DeviceInfoDAO.Tb_DeviceInfo.TableName + //连接数据库名称
                    " (indexnumber,listnumber,ip,port,devicetype,visiable,remotenumber,connecttype)" + //连接数据库的列名
                    "values(" + //正式添加
                   DeviceInfo.IndexNumber + ",'" +
                   SQLTextHelp.Escape(DeviceInfo.ListNumber) + "','" +
                   DeviceInfo.IP + "'," +

                   DeviceInfo.Port + ",'" +
                   SQLTextHelp.Escape(DeviceTypeName) + "'," +
                    (DeviceInfo.Visible ? 1 : 0) + ",'" +
                   SQLTextHelp.Escape(DeviceInfo.RemoteNumber) + "','" +

                     SQLTextHelp.Escape(DeviceInfo.ConnectType) +"')";//加上'' 才与数据库里面保持一致
            SQLiteHelp.ExecuteNonQuery(DeviceInfoDAO.Tb_DeviceInfo.SourceName, SQlStr);
        }

        /// <summary>
        /// Batch form: DeviceTypeNames is read by the same index as DeviceInfos, so it must be at
        /// least as long or an IndexOutOfRangeException is thrown before anything is written.
        /// </summary>
        public static void Add(Device[] DeviceInfos, string[] DeviceTypeNames)
        {
            // One insert statement per device; the whole array goes to a single ExecuteNonQuery
            // call.
            string[] SQLstr = new string[DeviceInfos.Length];
            for (int i = 0; i < DeviceInfos.Length; i++)
            {
                SQLstr[i] = "insert into " + DeviceInfoDAO.Tb_DeviceInfo.TableName + //连接数据库名称
                       " (indexnumber,listnumber,ip,port,devicetype,visiable,remotenumber,connecttype)" + //连接数据库的列名
                       "values(" + //正式添加
                      DeviceInfos[i].IndexNumber + ",'" +
                      SQLTextHelp.Escape(DeviceInfos[i].ListNumber) + "','" +
                      DeviceInfos[i].IP + "'," +

                      DeviceInfos[i].Port + ",'" +
                      SQLTextHelp.Escape(DeviceTypeNames[i]) + "'," +
                       (DeviceInfos[i].Visible ? 1 : 0) + ",'" +
                      SQLTextHelp.Escape(DeviceInfos[i].RemoteNumber) + "','" +
                       SQLTextHelp.Escape(DeviceInfos[i].ConnectType) + "')";
            }
            //屏蔽不用的列名，使用时屏蔽与此处相同名称的列名，使得输入时不会报错
            SQLiteHelp.ExecuteNonQuery(DeviceInfoDAO.Tb_DeviceInfo.SourceName, SQLstr);
        }

        /// <summary>
        /// 数据库取出设备参数
        /// </summary>
        public static Device[] Get()
        {
            System.Data.DataTable dt;

            DeviceTypeCls deviceTypeCls = null;
            try
            {
                // A missing settings file is reported before any query, with an English message
                // when UI_Language is "en".
                if (!FileHelp.FileExist(SystemCls.SystemSetFile))
                {
                    if (SystemCls.UI_Language == "en")
                    {
                        throw (new Exception("The software has not set parameters, please set parameters first"));
                    }
                    else
                    {
                        throw (new Exception("软件未进行参数设置，请先设置参数"));
                    }
                }
                // The table name comes from the layout, so InitTable must have run.
                dt = SQLiteHelp.ExecuteDataTable(DeviceInfoDAO.Tb_DeviceInfo.SourceName, "select * from " + DeviceInfoDAO.Tb_DeviceInfo.TableName);
                // An empty table throws, so Get never returns a zero-length array.
                if (dt.Rows.Count <= 0)
                {
                    if (SystemCls.UI_Language == "en")
                    {
                        throw (new Exception("No paramenters in DeviceInfo table"));
                    }
                    else
                    {
                        throw (new Exception("DeviceInfo表中没有参数"));
                    }
                    //DeviceInfoDAO.Tb_DeviceInfo.SourceName 即SystemCls.SystemSetFile,数据库文件全称
                }
                // One Device per row, kept in the order the rows are returned.
                Device[] DeviceInfos = new Device[dt.Rows.Count];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DeviceInfos[i] = new Device();
                    DeviceInfos[i].IndexNumber = int.Parse(dt.Rows[i]["indexnumber"].ToString());
                    DeviceInfos[i].ListNumber = dt.Rows[i]["listnumber"].ToString();

                    //要求检查IP格式
                    DeviceInfos[i].RemoteNumber = dt.Rows[i]["remotenumber"].ToString();
                    // IPAddress.Parse throws a FormatException on text that is not a valid
                    // address, which ends the whole load.
                    DeviceInfos[i].IP = System.Net.IPAddress.Parse(dt.Rows[i]["ip"].ToString());
                    DeviceInfos[i].Port = int.Parse(dt.Rows[i]["port"].ToString());
                    DeviceInfos[i].ConnectType = dt.Rows[i]["connecttype"].ToString();
                    DeviceInfos[i].NoteInfo = dt.Rows[i]["noteinfo"].ToString();
                    string deviceTypeStr = dt.Rows[i]["devicetype"].ToString();
                    // List.Find returns the first type whose Name equals the stored text, so the
                    // comparison is exact and case-sensitive.
                    deviceTypeCls = SystemCls.DeviceTypeList.Find(obj => obj.Name == deviceTypeStr);

                    // An unknown type name throws and aborts the load, so no partial device array
                    // is returned.
                    if (deviceTypeCls == null)
                    {
                        if (SystemCls.UI_Language == "en")
                        {
                            throw (new Exception("Device type not found in device type table:" + deviceTypeStr));
                        }
                        else
                        {
                            throw (new Exception("设备类型表中找不到已设置的设备类型:" + deviceTypeStr));
                        }                       
                    }
                    else
                    {
                        // Each device gets its own deep copy of the type, so changes to one
                        // device's type do not reach the shared list entry or other devices.
                        DeviceInfos[i].DeviceType = deviceTypeCls.DeepClone();

                        //下面初始化的变量不能在新建时初始化
    
                        DeviceInfos[i].Visible = (string.Compare(dt.Rows[i]["visiable"].ToString(), "1") == 0);
                        //*****************字符类型不能直接转整型，要通过转bool再转整型***********************

                        DeviceInfos[i].Channels = new Channel[DeviceInfos[i].DeviceType.ChannelCount];
                        // Each channel is numbered from 1 (j + 1) and sized from its entry in
                        // BatCountInChannel, plus the type's board and environment temperature
                        // counts.
                        for (int j = 0; j < DeviceInfos[i].Channels.Length; j++)
                        {
                            DeviceInfos[i].Channels[j] = new Channel(DeviceInfos[i].DeviceType.BatCountInChannel[j], j + 1, DeviceInfos[i].DeviceType.BoardTemperatureCount, DeviceInfos[i].DeviceType.EnvironmentTemperatureCount);
                        }
                        int BatVisibleIndex = 0;

                        //下面初始化的变量不能在新建时初始化
                        for (int j = 0; j < DeviceInfos[i].Channels.Length; j++)
                        {
                            for (int k = 0; k < DeviceInfos[i].Channels[j].BatCount; k++)
                            {
                                //*****************电池可见放在通道的属性里吧，或者放在电池数据结构**************
                                //*****************后续刷新显示在将通道属性赋值给窗体对象**************
                                DeviceInfos[i].Channels[j].BatVisible[k] = (DeviceInfos[i].DeviceType.BatVisible[BatVisibleIndex] == 0) ? true : false;
                                BatVisibleIndex++;
                            }
                        }
                        //设置真实电池索引，便于显示
                        BatVisibleIndex = 0;
                        // RealBatIndex numbers the visible batteries 1, 2, 3… across all channels
                        // in order and gives hidden ones 0; visibility [visible, hidden, visible]
                        // gives [1, 0, 2].
                        for (int j = 0; j < DeviceInfos[i].Channels.Length; j++)
                        {
                            for (int k = 0; k < DeviceInfos[i].Channels[j].BatCount; k++)
                            {
                                if (DeviceInfos[i].Channels[j].BatVisible[k])
                                {
                                    BatVisibleIndex++;
                                    DeviceInfos[i].Channels[j].RealBatIndex[k] = BatVisibleIndex;

                                }
                                else
                                {
                                    DeviceInfos[i].Channels[j].RealBatIndex[k] = 0;
                                }
                            }
                        }
                        //******************通道最近历史数据********************

                        DeviceInfos[i].InitLastCharts();
                        // Per-channel chart points are set up only for ControlType 1; other
                        // devices keep only what InitLastCharts set up.
                        if (DeviceInfos[i].DeviceType.ControlType == 1)//新型设备才会有通道对应数据
                        {
                            for (int j = 0; j < DeviceInfos[i].Channels.Length; j++)
                            {
                                DeviceInfos[i].Channels[j].InitLastChartPoint(DeviceInfos[i].DeviceType.HaveChannelData);
                            }
                        }

                        // One version entry set is sized per board from the type's BoardCount.
                        DeviceInfos[i].Master_Version = new Master_VersionCls(DeviceInfos[i].DeviceType.BoardCount);//各个从板版本号
                    }

                }

                return DeviceInfos;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// 获取某个设备工步信息
        /// </summary>
        /// <param name="mIndexNumber">设备ID</param>
        /// <returns>电池步次信息</returns>
        public static string GetBatParaString(int mIndexNumber)
        {
            // Reads the batpara column of the row whose indexnumber matches; a null result becomes
            // an empty string.
            string SQLStr = "select batpara from deviceinfo where indexnumber=" + mIndexNumber;
            object outValue = SQLiteHelp.ExecuteScalar(SystemCls.SystemSetFile, SQLStr);
            return outValue == null ? string.Empty : outValue.ToString();
        }

        /// <summary>
        /// 更新设备工步信息，mIndexNumber默认值为-1，表示更新所有的设备工步信息，mIndexNumber>=0，更新选定设备的工步信息
        /// </summary>
        /// <param name="batPara"></param>
        /// <param name="mIndexNumber"></param>
        public static void UpdateBatPara(string batPara, int mIndexNumber = -1)
        {
            // The value is escaped; with the default -1 there is no where clause, so every device
            // row receives the same batpara.
            string SQLStr = "update deviceinfo set batpara='" + SQLTextHelp.Escape(batPara) + "'";
            // Only exactly -1 means all rows; any other value, including other negatives, is used
            // as a row filter.
            if (mIndexNumber != -1)//mIndexNumber != -1
            {
                SQLStr += " where indexnumber=" + mIndexNumber;
            }
            SQLiteHelp.ExecuteNonQuery(Tb_DeviceInfo.SourceName, SQLStr);
        }

        /// <summary>
        /// 删除设备参数
        /// </summary>
        public static void Delete()
        {
            // Removes every device row; the table itself stays.
            SQLiteHelp.ExecuteNonQuery(DeviceInfoDAO.Tb_DeviceInfo.SourceName, "delete from " + DeviceInfoDAO.Tb_DeviceInfo.TableName);

            return; //空
        }

        #endregion sqlite数据库存储相关程序结束
    }

    /// <summary>
    /// SQL文本转义
    /// </summary>
    internal static class SQLTextHelp
    {
        /// <summary>
        /// 单引号转义，空值返回空字符串
        /// </summary>
        public static string Escape(string value)
        {
            // Doubling quotes keeps a value inside its quoted literal, so "it's" becomes "it''s";
            // null becomes an empty string, which is stored as ''.
            return value == null ? string.Empty : value.Replace("'", "''");
        }
    }
}
