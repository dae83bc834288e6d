/*
 * Runs one SQL query on a PostgreSQL server and returns the rows as a DataTable, building the
 * connection string from host, database, user and password with a five-second connect timeout.
 */
using System;
using System.Data;
using Npgsql;

namespace DAL
{
    /// <summary>
    /// 流程集服务器（PostgreSQL）操作
    /// </summary>
    public static class SqlHelp
    {
        /// <summary>
        /// 查询服务器，连接或查询失败返回null
        /// </summary>
        public static DataTable ExecuteDataTable(string ServerName, string DBName, string UserName, string Password, string Sql)
        {
            try
            {
                NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
                builder.Host = ServerName;
                builder.Database = DBName;
                builder.Username = UserName;
                builder.Password = Password;
                builder.Timeout = 5;
                using (NpgsqlConnection conn = new NpgsqlConnection(builder.ConnectionString))
                using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(Sql, conn))
                {
                    DataTable table = new DataTable();
                    // Fill opens and closes the connection itself; any failure returns null, so
                    // callers cannot tell an unreachable server from a bad query.
                    adapter.Fill(table);
                    return table;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
