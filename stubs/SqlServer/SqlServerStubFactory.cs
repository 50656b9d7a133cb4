// SQL Server 的替身（stand-in for SQL Server's SqlClient provider）：连接和参数用 MySqlConnector，
// 命令交给本机 MariaDB 执行；MariaDB 由 start.sh 启动。
using System.Data.Common;
using MySqlConnector;

namespace SqlServerStub
{
    /// <summary>
    /// 替身的提供程序工厂
    /// </summary>
    public sealed class SqlServerStubFactory : DbProviderFactory
    {
        /// <summary>
        /// 唯一实例
        /// </summary>
        public static readonly SqlServerStubFactory Instance = new SqlServerStubFactory();

        /// <summary>
        /// 指向本机 start.sh 所启动数据库的连接字符串
        /// </summary>
        public const string ConnectionString = "Server=127.0.0.1;Port=3307;Database=dbo;User ID=jalnenia;Password=jalnenia";

        public override DbConnection CreateConnection()
        {
            return new MySqlConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlServerStubCommand();
        }
    }
}
