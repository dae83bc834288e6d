/*
 * Runs SQLite work against a file path, opening a new connection for each call and disposing it
 * before the call returns. SQLiteTableStruct describes a table layout, which is turned into
 * "create table if not exists" statements. Parameter values are bound by position as @p0, @p1 and
 * so on. The DataTable queries open with FailIfMissing and turn failures into null, while the
 * other methods let exceptions through. An array of statements runs inside one transaction.
 */
using System;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace DAL
{
    /// <summary>
    /// SQLite数据库操作（每次调用打开并关闭连接）
    /// </summary>
    public static class SQLiteHelp
    {
        /// <summary>
        /// 列的数据类型：前四个为文本，其余为整数
        /// </summary>
        public enum ColumnType { TEXT, Text, String, _text, INT, INTEGER, Integer, Int32, _int }

        /// <summary>
        /// 列结构
        /// </summary>
        public struct ColumnStruct
        {
            public string columnName;
            public ColumnType columnType;
        }

        /// <summary>
        /// 表结构，PrimarykeyIndex从1开始计数，0表示没有主键
        /// </summary>
        public class SQLiteTableStruct
        {
            public string SourceName { get; set; }
            public string TableName { get; private set; }
            public ColumnStruct[] Columns { get; private set; }
            /// <summary>
            /// The primary key index counts from 1, so 2 marks the second column as PRIMARY KEY,
            /// and 0 marks no column.
            /// </summary>
            public int PrimarykeyIndex { get; private set; }

            public SQLiteTableStruct(string TableName, ColumnStruct[] Columns, int PrimarykeyIndex)
                : this(null, TableName, Columns, PrimarykeyIndex) { }

            public SQLiteTableStruct(string SourceName, string TableName, ColumnStruct[] Columns, int PrimarykeyIndex)
            {
                this.SourceName = SourceName;
                this.TableName = TableName;
                this.Columns = Columns;
                this.PrimarykeyIndex = PrimarykeyIndex;
            }
        }

        private static SqliteConnection Open(string FilePath, bool FailIfMissing = false)
        {
            // With FailIfMissing a missing file makes Open throw; without it SQLite creates an
            // empty database file.
            SqliteConnection conn = new SqliteConnection("Data Source=" + FileHelp.LocalPath(FilePath) + (FailIfMissing ? ";FailIfMissing=True" : ""));
            conn.Open();
            return conn;
        }

        private static SqliteCommand Command(SqliteConnection Conn, string Sql, object[] Parameters)
        {
            SqliteCommand cmd = new SqliteCommand(Sql, Conn);
            // The i-th value is bound as "@p" + i, so the SQL must use exactly these names in this
            // order.
            for (int i = 0; i < Parameters.Length; i++) cmd.Parameters.AddWithValue("@p" + i, Parameters[i]);
            return cmd;
        }

        private static string ColumnSql(ColumnStruct Column, bool PrimaryKey)
        {
            // This depends on the declaration order of the enum: the first four members (TEXT,
            // Text, String, _text) compare less than or equal to _text and map to TEXT, and INT
            // onward map to INTEGER.
            bool isText = Column.columnType <= ColumnType._text;
            return "\"" + Column.columnName + "\" " + (isText ? "TEXT" : "INTEGER") + (PrimaryKey ? " PRIMARY KEY" : "");
        }

        private static string CreateTableSql(string Name, ColumnStruct[] Columns, int PrimarykeyIndex)
        {
            // The table name is double-quoted with embedded quotes doubled, so a"b becomes "a""b";
            // "if not exists" makes a repeat call do nothing for an existing table.
            return "create table if not exists \"" + Name.Replace("\"", "\"\"") + "\" (" +
                   string.Join(",", Columns.Select((c, i) => ColumnSql(c, i + 1 == PrimarykeyIndex))) + ")";
        }

        /// <summary>
        /// 在表结构的SourceName文件中创建表
        /// </summary>
        public static void CreateTable(SQLiteTableStruct Table)
        {
            // Uses SourceName as the file, which stays null for structs built with the
            // three-argument constructor until it is set.
            ExecuteNonQuery(Table.SourceName, CreateTableSql(Table.TableName, Table.Columns, Table.PrimarykeyIndex));
        }

        /// <summary>
        /// 在同一文件中创建多个结构相同的表
        /// </summary>
        public static void CreateTable(string FilePath, string[] Names, ColumnStruct[] Columns, int PrimarykeyIndex)
        {
            // Every table goes through the array overload of ExecuteNonQuery, so they are all
            // created in one transaction.
            ExecuteNonQuery(FilePath, Names.Select(n => CreateTableSql(n, Columns, PrimarykeyIndex)).ToArray());
        }

        /// <summary>
        /// 表是否存在（不区分大小写）
        /// </summary>
        public static bool TableExist(string FilePath, string TableName)
        {
            using (SqliteConnection conn = Open(FilePath))
            using (SqliteCommand cmd = Command(conn, "select count(*) from sqlite_master where type='table' and lower(name)=lower(@p0)", new object[] { TableName }))
            {
                // Counts tables whose name matches the given one, ignoring case, so "Data" finds a
                // table named "data".
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// 执行一条语句，Parameters依次绑定到@p0、@p1…
        /// </summary>
        public static int ExecuteNonQuery(string FilePath, string Sql, params object[] Parameters)
        {
            using (SqliteConnection conn = Open(FilePath))
            using (SqliteCommand cmd = Command(conn, Sql, Parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中执行多条语句
        /// </summary>
        public static int ExecuteNonQuery(string FilePath, string[] Sqls)
        {
            int count = 0;
            using (SqliteConnection conn = Open(FilePath))
            using (SqliteTransaction tran = conn.BeginTransaction())
            {
                foreach (string sql in Sqls)
                {
                    using (SqliteCommand cmd = new SqliteCommand(sql, conn, tran))
                    {
                        count += cmd.ExecuteNonQuery();
                    }
                }
                // Commit is reached only if every statement succeeded; if one throws, disposing
                // the uncommitted transaction rolls back the earlier ones.
                tran.Commit();
            }
            return count;
        }

        /// <summary>
        /// 查询，失败返回null
        /// </summary>
        public static DataTable ExecuteDataTable(string FilePath, string Sql, params object[] Parameters)
        {
            try
            {
                using (SqliteConnection conn = Open(FilePath, true))
                {
                    // Fill finishes reading the rows before the using block disposes the
                    // connection, so the returned table holds no connection.
                    return Fill(conn, Sql, Parameters);
                }
            }
            catch (Exception) { return null; }
        }

        private static DataTable Fill(SqliteConnection Conn, string Sql, object[] Parameters)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(Command(Conn, Sql, Parameters)))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// 每条语句一个结果，失败的语句对应null
        /// </summary>
        public static DataTable[] ExecuteDataTable(string FilePath, string[] Sqls)
        {
            DataTable[] tables = new DataTable[Sqls.Length];
            try
            {
                using (SqliteConnection conn = Open(FilePath, true))
                {
                    for (int i = 0; i < Sqls.Length; i++)
                    {
                        // A failing statement leaves null at its own index and later statements
                        // still run; if opening the file fails, every entry stays null.
                        try { tables[i] = Fill(conn, Sqls[i], new object[0]); }
                        catch (Exception) { tables[i] = null; }
                    }
                }
            }
            catch (Exception) { }
            return tables;
        }

        /// <summary>
        /// 返回第一行第一列，没有值时返回null
        /// </summary>
        public static object ExecuteScalar(string FilePath, string Sql, params object[] Parameters)
        {
            using (SqliteConnection conn = Open(FilePath))
            using (SqliteCommand cmd = Command(conn, Sql, Parameters))
            {
                object value = cmd.ExecuteScalar();
                // DBNull becomes null, so a SQL NULL and an empty result look the same to the
                // caller.
                return value == DBNull.Value ? null : value;
            }
        }
    }
}
