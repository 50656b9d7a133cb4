/*
 * Gives the Database test collection one shared setup that points CommonSrv at the stub database,
 * plus unique ids for test rows.
 */
using System;
using LZTools.Dal;
using SqlServerStub;
using Xunit;

namespace JALNENIA.Tests
{
    /// <summary>
    /// 像业务程序一样在启动时把替身数据库交给 CommonSrv
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            CommonSrv.ProviderFactory = SqlServerStubFactory.Instance;
            CommonSrv.ConnectionString = SqlServerStubFactory.ConnectionString;
        }

        /// <summary>
        /// 每个测试自己的唯一编号
        /// </summary>
        public static string NewId(string prefix)
        {
            // Example: NewId("m") gives m followed by the first 12 hex digits of a new GUID, 13
            // characters in all.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
