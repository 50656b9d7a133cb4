/*
 * Runs one leave request through a three-node workflow in the database the stub factory points at.
 * It writes a template (nodes S, B and E, paths S→B and B→E, commands for S and B) with plain SQL,
 * creates a message from it, and commits it from S to B and then to E. Along the way it prints
 * to-do lists, error texts and the final status. CheckLeaveCommand is the command stored for both
 * S and B.
 */
using System;
using System.Data;
using JALNENIA;
using JALNENIA.SRV;
using LZTools.Dal;
using SqlServerStub;

namespace Example
{
    /// <summary>
    /// 业务模块的节点命令：检查请假单的天数
    /// </summary>
    public class CheckLeaveCommand : LZCommand
    {
        public override void Run()
        {
            Console.WriteLine("  业务命令收到：" + Data);
            // The command's result replaces Data: true only for a non-empty string, so the form
            // text that was passed in becomes a boolean.
            Data = Data is string form && form.Length > 0;
        }
    }

    /// <summary>
    /// 扮演一个业务模块：请假单从张三（起草）到李四（审批）再到结束
    /// </summary>
    public static class Program
    {
        private static void Exec(string sql, params Pair[] paras)
        {
            CommonSrv.ExecuteNonQuery(sql, paras);
        }

        private static void PrintToDo(string userId)
        {
            Console.WriteLine(userId + " 的待办：");
            foreach (DataRow row in SRVWorkflow.ListNodeToBeHandle(userId, null, null).Rows)
                Console.WriteLine("  " + row["Title"] + "，节点 " + row["NodeCode"]);
        }

        public static void Main()
        {
            // Both settings must be in place before any CommonSrv call, since every statement
            // opens its own connection from them.
            CommonSrv.ProviderFactory = SqlServerStubFactory.Instance;
            CommonSrv.ConnectionString = SqlServerStubFactory.ConnectionString;

            // 模板：起草 S → 审批 B → 结束 E，李四审批
            string template = Guid.NewGuid().ToString("N");
            // A command string is the assembly name, a comma, then the full type name.
            string command = "Example,Example.CheckLeaveCommand";
            Exec("insert into Messages (Id, Title, IsTemplate, TypeKey) values (@t, '请假单', 1, 'leave')", new Pair("@t", template));
            Exec("insert into Nodes (MessageId, Code, Name, Type, HandlerBy) values (@t,'S','起草',0,''),(@t,'B','审批',1,'lisi'),(@t,'E','结束',2,'')",
                new Pair("@t", template));
            Exec("insert into NodePath (MessageId, NodeCode, TargetNode, Name) values (@t,'S','B','送审批'),(@t,'B','E','同意')", new Pair("@t", template));
            Exec("insert into NodeCommand (MessageId, NodeCode, Command) values (@t,'S',@c),(@t,'B',@c)", new Pair("@t", template), new Pair("@c", command));

            WorkFlowData data = new WorkFlowData { MessageId = Guid.NewGuid().ToString("N"), TemplateId = template, UserId = "zhangsan", Data = "请假三天" };
            SRVWorkflow.Create(data);
            PrintToDo("zhangsan");

            data.NodeCode = "S";
            data.TargetNode = "B";
            Console.WriteLine("张三送审批：" + SRVWorkflow.GetErrorMessage(SRVWorkflow.Commit(data)));
            PrintToDo("lisi");

            data.NodeCode = "B";
            data.UserId = "lisi";
            data.TargetNode = "S";
            // The template has no path from B back to S, so this commit is expected to be refused,
            // and its error text is printed.
            Console.WriteLine("李四发往起草（没有这条路径）：" + SRVWorkflow.GetErrorMessage(SRVWorkflow.Commit(data)));
            data.TargetNode = "E";
            Console.WriteLine("李四同意：" + SRVWorkflow.GetErrorMessage(SRVWorkflow.Commit(data)));

            Console.WriteLine("公文状态：" + SRVWorkflow.Load(data.MessageId, "E", "lisi").MessageStatus + "（4 为正常结束）");
            Console.WriteLine("张三的已办：" + SRVWorkflow.FindMessagesHandled("zhangsan", null).Rows.Count + " 件");
        }
    }
}
