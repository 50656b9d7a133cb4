// SQL Server 的替身（stand-in for SQL Server's SqlCommand）：包装 MySqlConnector 的命令，执行前只改写
// MariaDB 没有的两种 T-SQL 写法：exec dbo.NAME @a, @b 和连接字符串字面量的 +。
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStub
{
    /// <summary>
    /// 替身的命令
    /// </summary>
    public sealed class SqlServerStubCommand : DbCommand
    {
        private static readonly Regex Exec = new Regex(@"^\s*exec\s+(dbo\.\w+)\s*(.*?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        // 整个字符串字面量先被吃掉，所以字面量里面的 + 不会被改写
        private static readonly Regex JoinLiteral = new Regex(@"'(?:[^']|'')*'(\s*\+)?|\+(?=\s*')");

        private readonly MySqlCommand inner = new MySqlCommand();

        /// <summary>
        /// exec 改为 call，连接字符串字面量的 + 改为 ||
        /// </summary>
        public static string ToMariaDb(string sql)
        {
            sql = Exec.Replace(sql, "call $1($2)");
            return JoinLiteral.Replace(sql, m =>
                m.Value == "+" ? "||" : m.Groups[1].Success ? m.Value.Substring(0, m.Value.Length - 1) + "||" : m.Value);
        }

        public override string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return inner.Connection; }
            set { inner.Connection = (MySqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            // Unlike SqlClient's SqlCommand, which sends CommandText as given, each execute here
            // first rewrites the text with ToMariaDb and stores the result back, so CommandText
            // read afterwards shows the rewritten SQL. ExecuteScalar and ExecuteDbDataReader do
            // the same.
            inner.CommandText = ToMariaDb(inner.CommandText);
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            inner.CommandText = ToMariaDb(inner.CommandText);
            return inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            inner.CommandText = ToMariaDb(inner.CommandText);
            return inner.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
