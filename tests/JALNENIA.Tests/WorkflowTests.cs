/*
 * End-to-end tests of SRVWorkflow against the stub database. The constructor writes a fresh
 * template: draft node S, approval node B handled by the approver, end node E, paths S→B and B→E,
 * and commands for S and B. Each test then creates a message from it and drives it with Create,
 * Commit, Save, Rollback, Retake and CreateForm. Results are checked through Exec, Int and Str,
 * which number their arguments @p0, @p1 and so on.
 */
using System;
using System.Data;
using System.Linq;
using JALNENIA.SRV;
using LZTools.Dal;
using Xunit;

namespace JALNENIA.Tests
{
    /// <summary>
    /// 每个测试建自己的模板（起草 S → 审批 B → 结束 E）并由此建立公文
    /// </summary>
    [Collection("Database")]
    public class WorkflowTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these ids differ per test and rows of
        /// different tests never collide.
        /// </summary>
        private readonly string user = DatabaseFixture.NewId("u");
        private readonly string approver = DatabaseFixture.NewId("a");
        private readonly string template = DatabaseFixture.NewId("t");
        private readonly string msg = DatabaseFixture.NewId("m");

        /// <summary>
        /// 业务模块的命令，程序集在类库旁边（不带 .dll）
        /// </summary>
        private static string Cmd(string type)
        {
            // Example: Cmd("OkCommand") gives JALNENIA.Tests,JALNENIA.Tests.OkCommand.
            return "JALNENIA.Tests,JALNENIA.Tests." + type;
        }

        private static Pair[] Paras(object[] values)
        {
            // Example: values ("x", 5) become @p0="x" and @p1=5.
            return values.Select((v, i) => new Pair("@p" + i, v)).ToArray();
        }

        internal static int Exec(string sql, params object[] values)
        {
            return CommonSrv.ExecuteNonQuery(sql, Paras(values));
        }

        internal static int Int(string sql, params object[] values)
        {
            return CommonSrv.ExecuteScalarInt(sql, Paras(values));
        }

        internal static string Str(string sql, params object[] values)
        {
            return CommonSrv.ExecuteScalarStr(sql, Paras(values));
        }

        public WorkflowTests()
        {
            Exec("insert into Messages (Id, Title, IsTemplate, TypeKey) values (@p0, @p1, 1, 'leave')", template, "请假单-" + template);
            // Only B gets a fixed handler. S's HandlerBy is blank, and Create is expected to fill
            // it with the creating user.
            Exec("insert into Nodes (MessageId, Code, Name, Type, HandlerBy, ModuleId, Comment) values (@p0,'S','起草',0,'','qj','填写请假单'),(@p0,'B','审批',1,@p1,'',''),(@p0,'E','结束',2,'','','')",
                template, approver);
            // There is no S→E path and no path back from B; CheckCodeStopsCommitBeforeCommandRuns
            // commits along the missing S→E path.
            Exec("insert into NodePath (MessageId, NodeCode, TargetNode, Name) values (@p0,'S','B','送审批'),(@p0,'B','E','')", template);
            foreach (string node in new[] { "S", "B" })
                Exec("insert into NodeCommand (MessageId, NodeCode, Command, CommandSave, CommandView, CommandRollback, CommandRetake) values (@p0,@p1,@p2,@p2,@p3,@p2,@p2)",
                    template, node, Cmd("OkCommand"), Cmd("TestForm"));
        }

        internal WorkFlowData Data(string node, string target, string userId)
        {
            return new WorkFlowData { MessageId = msg, TemplateId = template, NodeCode = node, TargetNode = target, UserId = userId, Data = "申请单" };
        }

        internal string ToDo(string userId)
        {
            // Gives the node code of the user's MessageHandle row with Status 0, or "" when there
            // is none; the tests read "" as an empty to-do list.
            return Str("select NodeCode from MessageHandle where MessageId=@p0 and UserId=@p1 and Status=0", msg, userId);
        }

        private void Start()
        {
            Start(msg, user);
        }

        private void Start(string messageId, string userId)
        {
            WorkFlowData data = Data(null, null, userId);
            data.MessageId = messageId;
            Assert.True(SRVWorkflow.Create(data) > 0);
        }

        /// <summary>
        /// 结果中的公文编号；查询出错时结果为null，测试失败
        /// </summary>
        private static string[] Ids(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => (string)r["Id"]).OrderBy(id => id).ToArray();
        }

        private void SendToApprover()
        {
            Start();
            // Leaves the message at B with the approver's to-do open.
            Assert.Equal(1, SRVWorkflow.Commit(Data("S", "B", user)));
        }

        [Fact]
        public void CreateStartsMessageFromTemplate()
        {
            Start();
            Assert.Equal("S", ToDo(user));
            // Create is expected to copy the template's nodes under the new message id, give S to
            // the creator, record the template in FromTemplate, and return 0 for an unknown
            // template.
            Assert.Equal(user, Str("select HandlerBy from Nodes where MessageId=@p0 and Code='S'", msg));
            Assert.Equal(template, Str("select FromTemplate from Messages where Id=@p0 and IsTemplate=0", msg));

            WorkFlowData unknown = Data(null, null, user);
            unknown.MessageId = DatabaseFixture.NewId("m");
            unknown.TemplateId = "no-such-template";
            Assert.Equal(0, SRVWorkflow.Create(unknown));
        }

        [Fact]
        public void LoadReadsStepAndResolvesMarkers()
        {
            Start();
            // USER_RECENT_NODE is expected to resolve to the user's node, here S; for a user with
            // no node, Load gives error code 502.
            WorkFlowNodeData start = SRVWorkflow.Load(msg, SRVWorkflow.USER_RECENT_NODE, user);
            Assert.Equal(0, start.ErrorCode);
            Assert.Equal("S", start.Current.Code);
            Assert.Equal("起草", start.Current.Name);
            Assert.Equal("B", Assert.Single(start.Targets).Code);
            Assert.Equal("送审批", start.Targets[0].Name);
            Assert.Equal("qj", start.ModuleId);
            Assert.Equal("填写请假单", start.Comment);

            Assert.Equal(1, SRVWorkflow.Commit(Data("S", "B", user)));
            WorkFlowNodeData step = SRVWorkflow.Load(msg, "B", approver);
            // Once at B, Preview is S. The target name is expected to be the path's name when it
            // has one ("送审批"), and the node's name when the path name is empty ("结束").
            Assert.Equal("S", step.Preview.Code);
            Assert.Equal("结束", step.Targets[0].Name);
            Assert.Equal(2, step.Targets[0].Type);
            Assert.Equal("S", SRVWorkflow.GetNodeCode(msg, SRVWorkflow.CURRENT_HANDLED_NODE, user));
            Assert.Equal("B", SRVWorkflow.GetRecentNode(msg, SRVWorkflow.USER_RECENT_NODE, approver));
            Assert.Equal(502, SRVWorkflow.Load(msg, SRVWorkflow.USER_RECENT_NODE, "nobody").ErrorCode);
        }

        [Fact]
        public void AllowCallsAnswerForTheHandlerOnly()
        {
            Start();
            // At the first node S, AllowRollback is expected to be false even for its handler.
            Assert.True(SRVWorkflow.AllowCommit(msg, "S", user));
            Assert.False(SRVWorkflow.AllowCommit(msg, "S", approver));
            Assert.False(SRVWorkflow.AllowRollback(msg, "S", user));

            Assert.Equal(1, SRVWorkflow.Commit(Data("S", "B", user)));
            Assert.True(SRVWorkflow.AllowRollback(msg, "B", approver));
            Assert.False(SRVWorkflow.AllowRollback(msg, "B", user));
            Assert.True(SRVWorkflow.AllowGetBack(msg, "S", user));
            Assert.False(SRVWorkflow.AllowGetBack(msg, "S", approver));
        }

        [Fact]
        public void CommitRunsCommandAndMovesToNextHandlerThenFinishes()
        {
            Start();
            WorkFlowData data = Data("S", "B", user);
            data.Data = "申请单-" + msg;
            Assert.Equal(1, SRVWorkflow.Commit(data));
            // The data passed to Commit reaches the command unchanged, and the open to-do moves
            // from the drafter to the approver.
            Assert.Equal(data.Data, OkCommand.LastData);
            Assert.Equal("", ToDo(user));
            Assert.Equal("B", ToDo(approver));

            Assert.Equal(1, SRVWorkflow.Commit(Data("B", "E", approver)));
            // Committing B→E is expected to set the message Status to 4 and leave no open
            // MessageHandle row.
            Assert.Equal(4, Int("select Status from Messages where Id=@p0", msg));
            Assert.Equal(0, Int("select count(*) from MessageHandle where MessageId=@p0 and Status=0", msg));

            LZRuntimeManager runtimes = new LZRuntimeManager();
            // The runtime manager is expected to hand back the same object for the same assembly
            // name.
            Assert.Same(runtimes["JALNENIA.Tests"], runtimes["JALNENIA.Tests"]);
        }

        [Fact]
        public void SaveMarksStepWorkedOnAndChoosesPath()
        {
            Start();
            Assert.True(SRVWorkflow.Save(Data("S", "B", user)) > 0);
            // Save is expected to set S's Status to 2 and the chosen path's Status to 1, and to
            // give 0 to a user who is not S's handler.
            Assert.Equal(2, Int("select Status from Nodes where MessageId=@p0 and Code='S'", msg));
            Assert.Equal(1, Int("select Status from NodePath where MessageId=@p0 and NodeCode='S' and TargetNode='B'", msg));
            Assert.Equal(0, SRVWorkflow.Save(Data("S", "B", approver)));
        }

        [Fact]
        public void RollbackSendsBackToPreviousHandler()
        {
            SendToApprover();
            WorkFlowData back = Data("B", "", approver);
            back.Note = "请补充说明";
            // A rollback from B with no target reopens the drafter's to-do at S and closes the
            // approver's. It sets the message status and S's node status to 1 and stores Note in
            // WorkflowHistory under B.
            Assert.True(SRVWorkflow.Rollback(back) > 0);
            Assert.Equal("S", ToDo(user));
            Assert.Equal("", ToDo(approver));
            Assert.Equal(1, SRVWorkflow.Load(msg, "S", user).MessageStatus);
            Assert.Equal(1, Int("select Status from Nodes where MessageId=@p0 and Code='S'", msg));
            Assert.Equal("请补充说明", Str("select Note from WorkflowHistory where MessageId=@p0 and NodeCode='B'", msg));
        }

        [Fact]
        public void RollbackRefusedWithoutHandlerOrPreviousStep()
        {
            Start();
            // At S, the handler is expected to get 1003 and a non-handler 1001, and the to-do at S
            // stays open.
            Assert.Equal(1003, SRVWorkflow.Rollback(Data("S", "", user)));
            Assert.Equal(1001, SRVWorkflow.Rollback(Data("S", "", approver)));
            Assert.Equal("S", ToDo(user));
        }

        [Fact]
        public void RetakeBringsStepBackUntilNextHandlerOpensIt()
        {
            SendToApprover();
            Assert.True(SRVWorkflow.Retake(Data("S", "", user)) > 0);
            Assert.Equal("S", ToDo(user));
            Assert.Equal("", ToDo(approver));

            Assert.Equal(1, SRVWorkflow.Commit(Data("S", "B", user)));
            // CreateForm with false as its last argument sets the node Status to 2 (see
            // CreateFormReturnsViewAndMarksWorkedOnWhenWriting). After the approver does this at
            // B, retaking S is refused with 1004 and B stays open.
            Assert.IsType<TestForm>(SRVWorkflow.CreateForm(msg, "B", approver, false));
            Assert.False(SRVWorkflow.AllowGetBack(msg, "S", user));
            Assert.Equal(1004, SRVWorkflow.Retake(Data("S", "", user)));
            Assert.Equal("B", ToDo(approver));
        }

        [Fact]
        public void CreateFormReturnsViewAndMarksWorkedOnWhenWriting()
        {
            Start();
            // With true the form is returned and S's Status stays 0; with false it becomes 2.
            Assert.IsType<TestForm>(SRVWorkflow.CreateForm(msg, SRVWorkflow.USER_RECENT_NODE, user, true));
            Assert.Equal(0, Int("select Status from Nodes where MessageId=@p0 and Code='S'", msg));
            Assert.IsType<TestForm>(SRVWorkflow.CreateForm(msg, "S", user, false));
            Assert.Equal(2, Int("select Status from Nodes where MessageId=@p0 and Code='S'", msg));
        }

        [Fact]
        public void CurrentAndNextNodesOfUser()
        {
            Start();
            DataTable current = SRVWorkflow.GetCurrentNodes(Data(null, null, user));
            Assert.Equal("起草", current.Rows[0]["Name"]);
            Assert.Equal(user, current.Rows[0]["HandlerBy"]);
            // GetNextNodes is expected to give one row per outgoing path, named after the path and
            // carrying the next node's handler.
            DataTable next = SRVWorkflow.GetNextNodes(Data(null, null, user));
            Assert.Equal("送审批", Assert.Single(next.Rows.Cast<DataRow>())["Name"]);
            Assert.Equal(approver, next.Rows[0]["HandlerBy"]);
        }

        [Fact]
        public void CheckCodeStopsCommitBeforeCommandRuns()
        {
            Start();
            int runs = OkCommand.Runs;
            // A commit along the missing S→E path is expected to return 1002, and one by the
            // approver, who is not S's handler, 1001. Neither runs OkCommand, and the to-do stays
            // at S.
            Assert.Equal(1002, SRVWorkflow.Commit(Data("S", "E", user)));
            Assert.Equal(1001, SRVWorkflow.Commit(Data("S", "B", approver)));
            Assert.Equal(runs, OkCommand.Runs);
            Assert.Equal("S", ToDo(user));
        }

        [Fact]
        public void CommitStopsOnCommandErrors()
        {
            Start();
            // Each case rewrites S's Command. FalseCommand gives 0; a bare assembly name or a
            // three-part string gives 403; a missing assembly gives 405; a type that is not an
            // LZCommand gives 406.
            var cases = new[]
            {
                (Cmd("FalseCommand"), 0),
                ("JALNENIA.Tests", 403),
                ("a,b,c", 403),
                ("NoSuchAssembly,X.Y", 405),
                (Cmd("TestForm"), 406),
            };
            foreach (var (command, code) in cases)
            {
                Exec("update NodeCommand set Command=@p1 where MessageId=@p0 and NodeCode='S'", msg, command);
                Assert.Equal(code, SRVWorkflow.Commit(Data("S", "B", user)));
                Assert.Equal("S", ToDo(user));
            }
            // None of the failed commits writes a LastOperate row.
            Assert.Equal(0, Int("select count(*) from LastOperate where MessageId=@p0", msg));

            Exec("delete from NodeCommand where MessageId=@p0 and NodeCode='S'", msg);
            // With no NodeCommand row for S at all, Commit is expected to return 401.
            Assert.Equal(401, SRVWorkflow.Commit(Data("S", "B", user)));
        }

        [Fact]
        public void NoCommandMarkerCommitsWithoutRunning()
        {
            Start();
            // With LZ_NO_COMMAND as the type name, Commit is expected to succeed and move the
            // message to B. It does so without loading the assembly "none" and without running
            // OkCommand.
            Exec("update NodeCommand set Command='none,LZ_NO_COMMAND' where MessageId=@p0 and NodeCode='S'", msg);
            int runs = OkCommand.Runs;
            Assert.Equal(1, SRVWorkflow.Commit(Data("S", "B", user)));
            Assert.Equal(runs, OkCommand.Runs);
            Assert.Equal("B", ToDo(approver));
        }

        [Fact]
        public void EntrustedHandlerGetsTheToDoRow()
        {
            string deputy = DatabaseFixture.NewId("d");
            // The entrust, valid from yesterday to tomorrow, is expected to route the B to-do row
            // to the deputy, with EntrustBy set to the approver, and leave the approver with none.
            Exec("insert into WorkflowEntrust (TemplateId, EntrustBy, EntrustTo, StartTime, EndTime) values (@p0, @p1, @p2, @p3, @p4)",
                template, approver, deputy, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            SendToApprover();
            Assert.Equal("B", ToDo(deputy));
            Assert.Equal(approver, Str("select EntrustBy from MessageHandle where MessageId=@p0 and UserId=@p1", msg, deputy));
            Assert.Equal("", ToDo(approver));
        }

        [Fact]
        public void MailboxListsShowOnlyTheUsersMessages()
        {
            SendToApprover();
            string draft = DatabaseFixture.NewId("m");
            Start(draft, user);
            // The template id is part of the template title, so using it as the key limits every
            // list to this test's messages.
            string key = template;

            Assert.Equal(new[] { draft }, Ids(SRVWorkflow.FindMessagesUnsent(user, key)));
            Assert.Empty(Ids(SRVWorkflow.FindMessagesUnsent(approver, key)));

            // With field Title, the approver sees only the message at B. With a null field, the
            // drafter sees only the draft. A key that matches no title gives nothing.
            DataTable toDo = SRVWorkflow.ListNodeToBeHandle(approver, "Title", key);
            Assert.Equal(new[] { msg }, Ids(toDo));
            Assert.Equal("B", toDo.Rows[0]["NodeCode"]);
            Assert.Equal(new[] { draft }, Ids(SRVWorkflow.ListNodeToBeHandle(user, null, key)));
            Assert.Empty(Ids(SRVWorkflow.ListNodeToBeHandle(user, null, "no-such-title")));

            // With -1 the sender gets both messages they created; with 4 (the normal-end status)
            // none, since neither has ended; the approver gets none.
            Assert.Equal(new[] { draft, msg }.OrderBy(id => id), Ids(SRVWorkflow.FindMessagesBySender(user, -1, key)));
            Assert.Empty(Ids(SRVWorkflow.FindMessagesBySender(user, 4, key)));
            Assert.Empty(Ids(SRVWorkflow.FindMessagesBySender(approver, -1, key)));

            Assert.Equal(new[] { msg }, Ids(SRVWorkflow.FindMessagesHandled(user, key)));
            Assert.Empty(Ids(SRVWorkflow.FindMessagesHandled(approver, key)));
        }

        [Fact]
        public void SearchAndSearchByTemplateOnBothHandlerBranches()
        {
            SendToApprover();
            DateTime from = DateTime.Now.AddHours(-1), to = DateTime.Now.AddHours(1);
            // These are the instance methods, unlike the static Search used in the next test.
            SRVWorkflow srv = new SRVWorkflow();

            // Each pair changes one argument: the matching value ("leave", the approver) finds the
            // message, and the other value ("other", "nobody") finds nothing.
            Assert.Equal(new[] { msg }, Ids(srv.Search("", template, "leave", 0, from, to, "")));
            Assert.Empty(Ids(srv.Search("", template, "other", 0, from, to, "")));
            Assert.Equal(new[] { msg }, Ids(srv.Search("", template, "", 0, from, to, approver)));
            Assert.Empty(Ids(srv.Search("", template, "", 0, from, to, "nobody")));
            Assert.Equal(new[] { msg }, Ids(srv.Search(approver, template, "", 0, from, to, "")));
            Assert.Empty(Ids(srv.Search("nobody", template, "", 0, from, to, "")));
            Assert.Equal(new[] { msg }, Ids(srv.Search(user, "", "", 0, from, to, approver)));

            Assert.Equal(new[] { msg }, Ids(srv.SearchByTemplate("", "", template, 0, from, to, "")));
            // Status 4 finds nothing, since the message is still at B.
            Assert.Empty(Ids(srv.SearchByTemplate("", "", template, 4, from, to, "")));
            Assert.Equal(new[] { msg }, Ids(srv.SearchByTemplate(approver, "", template, 0, from, to, "")));
            Assert.Equal(new[] { msg }, Ids(srv.SearchByTemplate("", "", template, 0, from, to, approver)));
        }

        [Fact]
        public void StaticSearchFiltersByOrganisationTypeAndDates()
        {
            // The issuer id begins with 12; the first argument "1200,5600" is expected to find the
            // message and "3400" not.
            string issuer = "12" + DatabaseFixture.NewId("x");
            Start(msg, issuer);
            DateTime from = DateTime.Now.AddHours(-1), to = DateTime.Now.AddHours(1);

            Assert.Equal(new[] { msg }, Ids(SRVWorkflow.Search("1200,5600", null, template, "leave", 0, from, to, null)));
            Assert.Empty(Ids(SRVWorkflow.Search("3400", null, template, "leave", 0, from, to, null)));
            Assert.Empty(Ids(SRVWorkflow.Search(null, null, template, "other", 0, from, to, null)));
            // A window two to three days before now excludes the message created just now.
            Assert.Empty(Ids(SRVWorkflow.Search(null, null, template, "leave", 0, from.AddDays(-3), from.AddDays(-2), null)));
            Assert.Equal(new[] { msg }, Ids(SRVWorkflow.Search(null, issuer, template, "", 0, from, to, issuer)));
        }
    }
}
