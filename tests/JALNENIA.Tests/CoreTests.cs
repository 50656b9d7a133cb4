/*
 * Tests of SRVWorkflow's cached FindFields list, its error texts and the FindEntity helpers. The
 * InitData tests insert Find_Fields rows under fresh ids and check when InitData reloads the
 * static list. The rest check plain values and need no rows.
 */
using JALNENIA.SRV;
using LZTools.Dal;
using Xunit;

namespace JALNENIA.Tests
{
    /// <summary>
    /// The collection fixture sets CommonSrv's provider and connection before these tests run, and
    /// xUnit keeps tests of one collection from running in parallel.
    /// </summary>
    [Collection("Database")]
    public class CoreTests
    {
        [Fact]
        public void InitDataReadsFindFieldsAndLooksUpByCommandId()
        {
            string commandId = DatabaseFixture.NewId("cmd");
            CommonSrv.ExecuteNonQuery("insert into Find_Fields (CommandId, TableName, Fields, Name) values (@c, 'Messages', 'Title', @n)",
                new Pair("@c", commandId), new Pair("@n", "标题查询"));

            SRVWorkflow.InitData(true);

            Assert.Contains(SRVWorkflow.FindFields, f => f.CommandId == commandId && f.Name == "标题查询" && f.TableName == "Messages");
            // An unknown command id is expected to give an empty node code.
            Assert.Equal("", SRVWorkflow.GetNodeCode("no-such-command"));
        }

        [Fact]
        public void InitDataReloadsOnlyWhenForcedOrEmpty()
        {
            string insert = "insert into Find_Fields (CommandId, Name) values (@c, 'x')";
            CommonSrv.ExecuteNonQuery(insert, new Pair("@c", DatabaseFixture.NewId("cmd")));
            SRVWorkflow.InitData(true);
            int before = SRVWorkflow.FindFields.Count;
            string commandId = DatabaseFixture.NewId("cmd");
            CommonSrv.ExecuteNonQuery(insert, new Pair("@c", commandId));

            // FindFields already holds rows, so InitData(false) is expected not to reload: the
            // count stays as before although a row was added. InitData(true) then picks the new
            // row up.
            SRVWorkflow.InitData(false);
            Assert.Equal(before, SRVWorkflow.FindFields.Count);

            SRVWorkflow.InitData(true);
            Assert.Contains(SRVWorkflow.FindFields, f => f.CommandId == commandId);
        }

        [Fact]
        public void ErrorMessagesCoverEveryReturnedCode()
        {
            const string unknown = "未知的错误信息！";
            Assert.Equal("加载程序集错误！", SRVWorkflow.GetErrorMessage(405));
            // Each listed code is expected to have its own text, while 123456 gets the text for an
            // unknown message.
            foreach (int code in new[] { 0, 1, 401, 402, 403, 404, 405, 406, 407, 501, 502, 503, 999, 1001, 1002, 1003, 1004 })
                Assert.NotEqual(unknown, SRVWorkflow.GetErrorMessage(code));
            Assert.Equal(unknown, SRVWorkflow.GetErrorMessage(123456));
        }

        [Fact]
        public void FindEntityValueEqualityAndHash()
        {
            // Without an action the value is wrapped as the like pattern %abc%; with Equal it is
            // kept as given.
            Assert.Equal("%abc%", new FindEntity("Title", "abc").Value);
            Assert.Equal("abc", new FindEntity("Title", "abc", FindEntityAction.Equal).Value);

            FindEntity a = new FindEntity("Title", "abc", FindEntityAction.Equal, FindRelation.Or, "(", "");
            FindEntity b = new FindEntity("Title", "abc", FindEntityAction.Equal, FindRelation.Or);
            // Equality and hash are expected to ignore the two extra strings ("(" and "") but not
            // the relation.
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.False(a.Equals(new FindEntity("Title", "abc", FindEntityAction.Equal, FindRelation.And)));
        }

        [Fact]
        public void FindEntityToolWords()
        {
            Assert.Equal("=", FindEntityTool.ToString(FindEntityAction.Equal));
            Assert.Equal(">= ", FindEntityTool.ToString(FindEntityAction.HighEqual));
            Assert.Equal("like", FindEntityTool.ToString(FindEntityAction.Like));
            Assert.Equal("or", FindEntityTool.ToString(FindRelation.Or));
            Assert.Equal("and", FindEntityTool.ToString(FindRelation.And));
        }
    }
}
