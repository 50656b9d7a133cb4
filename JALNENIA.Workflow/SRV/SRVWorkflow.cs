/*
 * Runs a database-backed workflow: it creates workflow instances, resolves which node a user is
 * on, loads that node with its reachable targets, and moves it forward, back or retakes it. It
 * also runs inbox, outbox and search queries over messages. Commit, Rollback and Retake each ask a
 * SQL check function for a code first, and return codes in 1000..10000 straight to the caller.
 * Otherwise they run a node-specific command, and call the matching stored procedure only when
 * that command reports success. Node commands and form views are "runtimeKey,TypeName" strings
 * that RunCommand and CreateForm split and instantiate by reflection through the shared runMgr.
 * Find-field settings are cached in two static collections that InitData fills lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JALNENIA.DMN;
using System.Data;
using LZTools.Dal;
using JALNENIA.Common;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace JALNENIA.SRV
{
    /// <summary>
    ///     流程建立类
    /// </summary>
    [Serializable]
    public class SRVWorkflow
    {
        /// <summary>
        /// USER_RECENT_NODE 用户最近的节点代码
        /// </summary>
        public static string USER_RECENT_NODE = "LZ_USER_RECENT_NODE";

        /// <summary>
        /// CURRENT_HANDLED_NODE 当前已处理节点代码
        /// </summary>
        public static string CURRENT_HANDLED_NODE = "LZ_CURRENT_HANDLED_NODE";

        #region 错误代码

        /// <summary>
        ///     自定义错误代码常量
        /// </summary>
        private const int MIN_USER_DEFINE_ERROR_CODE = 1000;

        /// <summary>
        ///     自定义错误代码上限
        /// </summary>
        private const int MAX_USER_DEFINE_ERROR_CODE = 10000;

        /// <summary>
        ///     运行错误
        /// </summary>
        private enum ExecuteError
        {
            //数据加载错误
            LoadDataError = 401,
            // 没有执行的命令
            NoExecuteCommand = 402,
            // 执行命令的格式错误
            CommandFormatError = 403,
            // 没有程序集名
            NoAssemblyName = 404,
            // 加载程序集错误
            LoadAssemblyError = 405,
            // 建立命令类错误
            CreateCommandError = 406,
            /// <summary>
            /// Internal failure codes; Commit uses Enum.IsDefined against this enum to tell an
            /// internal failure apart from a success value.
            /// </summary>
            CommandIsNotILZCommand = 407,

            // 没有接收者
            NoReceiver = 501,
            // 流程建立失败
            CreateWorkflowError = 502,
            // 没有找到指定的节点
            NotFindWorkflow = 503,
            /// <summary>
            /// RunCommand returns 0 when its command reports false or yields neither bool nor int.
            /// Because 0 is defined here, Commit treats such a result as a failure and stops before
            /// its stored procedure.
            /// </summary>
            RunCommandFailed = 0,
            UnKnowError = 999,
        }

        /// <summary>
        /// One manager shared by every call; it is indexed by the first comma-separated part of a
        /// command string to find the runtime whose assembly holds the command type.
        /// </summary>
        private static LZRuntimeManager runMgr = new LZRuntimeManager();

        /// <summary>
        /// FindFields 查询字段
        /// </summary>
        public static List<DMNFindFields> FindFields = new List<DMNFindFields>();

        /// <summary>
        /// Lookup by CommandId over the same objects held in FindFields; InitData fills both
        /// together, so they stay in step.
        /// </summary>
        private static Dictionary<string, DMNFindFields> FindFieldsDic = new Dictionary<string, DMNFindFields>();

        #endregion

        #region /* 流程相关的方法 */
        /// <summary>
        /// Inserts a new workflow instance through dt_workflow_new and returns the ExecuteNonQuery
        /// result. Unlike the later methods, it passes data fields through without replacing null
        /// with "".
        /// </summary>
        public static int Create( WorkFlowData data)
        {
            Pair[] paras = 
            {   new Pair("@msgid",   data.MessageId ),
                new Pair("@msgtmpid",   data.TemplateId),
                new Pair("@userid",   data.UserId),
                new Pair("@note",   data.Note),
            };
            // The argument order must match the procedure's parameter order, because the
            // parameters are bound by name but placed positionally in the exec text.
            return CommonSrv.ExecuteNonQuery("exec dbo.dt_workflow_new @msgid, @msgtmpid,@userid, @note", paras);
        }

        /// <summary>
        /// 加载最近的节点代码
        /// </summary>
        /// <param name="messageId">事件id</param>
        /// <param name="nodeCode">节点代码</param>
        /// <param name="userId">提交用户编号</param>
        /// <returns>
        /// 返回最近的节点代码
        /// </returns>
        public static string GetRecentNode(string messageId, string nodeCode, string userId)
        {
            // Passes the arguments through unchanged; it does not substitute the marker constants
            // the way GetNodeCode does.
            return QueryCurrentNode(messageId, nodeCode, userId);
        }

        /// <summary>
        /// 以参数方式调用 fun_GetCurrentNode
        /// </summary>
        private static string QueryCurrentNode(string messageId, string nodeCode, string userId)
        {
            // Null arguments become "" so the SQL function always receives non-null strings.
            return QueryScalarStr("select dbo.fun_GetCurrentNode(@msgid, @node, @userid)",
                new Pair("@msgid", messageId ?? ""),
                new Pair("@node", nodeCode ?? ""),
                new Pair("@userid", userId ?? ""));
        }

        /// <summary>
        /// 执行带参数的查询并返回第一行第一列的字符串
        /// </summary>
        private static string QueryScalarStr(string sql, params Pair[] paras)
        {
            DataTable dt = CommonSrv.ExecuteQuery(sql, paras);
            // Null table, no rows and a NULL first cell all give "", so callers only ever need to
            // test for the empty string.
            if (dt == null || dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value)
                return "";
            return Convert.ToString(dt.Rows[0][0]);
        }

        /// <summary>
        /// 通过nodeCode获取节点代码
        /// </summary>
        /// <param name="messageId">事件ID</param>
        /// <param name="nodeCode">传入节点代码</param>
        /// <param name="userId">用户ID</param>
        /// <returns>返回节点代码</returns>
        public static string GetNodeCode(string messageId, string nodeCode, string userId)
        {
            // The marker value itself is sent as @node; fun_GetCurrentNode works out the real node
            // from the message and user.
            if (nodeCode == SRVWorkflow.USER_RECENT_NODE)
            {
                nodeCode = QueryCurrentNode(messageId, nodeCode, userId);
            }

            // Runs after the first check, so if the first lookup returns the CURRENT_HANDLED_NODE
            // marker, it is resolved here as well.
            if (nodeCode == SRVWorkflow.CURRENT_HANDLED_NODE)
            {
                nodeCode = QueryCurrentNode(messageId, nodeCode, userId);
            }

            // Codes that are neither marker come back unchanged, e.g. "N3" stays "N3".
            return nodeCode;
        }
        /// <summary>
        /// 加载事件处理节点信息
        /// </summary>
        /// <param name="messageId">事件id</param>
        /// <param name="nodeCode">节点代码</param>
        /// <param name="userId">处理者代码，当时USER_RECENT_NODE，则用来查找node</param>
        /// <returns> 
        /// 返回 WorkFlowNodeData
        /// </returns>
        public static WorkFlowNodeData Load( string messageId, string nodeCode,string userId)
        {
            // The result is filled in stages; early returns leave Targets, ErrorCode and any
            // fields already set, so callers should check ErrorCode first.
            WorkFlowNodeData wfNodeData = new WorkFlowNodeData();
            wfNodeData.Targets = new List<WorkFlowNode>();
            wfNodeData.ErrorCode = 0;
            // Markers are resolved before anything is loaded, so every later query uses a real
            // node code.
            nodeCode = GetNodeCode(messageId, nodeCode, userId);
            // An empty resolved code (no current node for this user) is reported as
            // CreateWorkflowError, 502, with no targets.
            if (string.IsNullOrEmpty(nodeCode))
            {
                wfNodeData.ErrorCode = (int)ExecuteError.CreateWorkflowError;
                return wfNodeData;
            }

            // 本节点可投递的节点
            List<DMNNodePath> dmnPath = SRVMessages.LoadNodePath(messageId, nodeCode);
            // Each path out of this node becomes one target. Code and Name come from the path row,
            // so LoadWorkflowNode keeps the path name and fills only Status, SendMode and Type
            // from the target node.
            foreach (DMNNodePath p in dmnPath)
            {
                WorkFlowNode nodeData = new WorkFlowNode();
                nodeData.Code = p.TargetNode;
                nodeData.Name = p.Name;
                LoadWorkflowNode(ref nodeData, SRVNodes.Load(messageId, p.TargetNode));
                wfNodeData.Targets.Add(nodeData);
            }
            // 流程节点状态，不同的
            wfNodeData.MessageStatus = CommonSrv.ExecuteScalarInt(
                "select Status from Messages where Id = @msgid",
                new Pair[] { new Pair("@msgid", messageId ?? "") });

            // A null result means the node definition is missing. The method then returns
            // LoadDataError with targets and MessageStatus already filled, but ModuleId and
            // Comment empty.
            DMNNodes dmn = SRVNodes.Load(messageId, nodeCode);
            if (dmn == null)
            {
                wfNodeData.ErrorCode = (int)ExecuteError.LoadDataError;

                // 当前节点看作是已经处理过的节点
                wfNodeData.ModuleId = "";
                wfNodeData.Comment = "";
                return wfNodeData;
            }
            wfNodeData.ModuleId = dmn.ModuleId;
            wfNodeData.Comment = dmn.Comment;
            // 当前节点
            LoadWorkflowNode(ref wfNodeData.Current, dmn);
            wfNodeData.Current.Code = nodeCode;

            // 上一节点
            wfNodeData.Preview.Code = QueryScalarStr(
                "select NodeFrom from LastOperate where MessageId = @msgid and NodeTo = @node",
                new Pair("@msgid", messageId ?? ""),
                new Pair("@node", nodeCode ?? ""));
            wfNodeData.Preview.Status = 0;

            return wfNodeData;
        }

        /// <summary>
        /// 加载流程节点数据
        /// </summary>
        /// <param name="node">工作流节点对象</param>
        /// <param name="dmn">DMN节点对象</param>        
        private static void LoadWorkflowNode(ref WorkFlowNode node, DMNNodes dmn)
        {
            // A null definition leaves the node untouched, so a target whose node row is missing
            // keeps only the Code and Name from its path.
            if (dmn != null)
            {
                // A name already set (from the path) wins over the node's own name.
                if (string.IsNullOrEmpty(node.Name))
                    node.Name = dmn.Name;
                node.Status = dmn.Status;
                node.SendMode = dmn.SendMode;
                node.Type = dmn.Type;
            }
        }

        /// <summary>
        /// 判断是否允许退回,现只判断是否有可退回节点
        /// </summary>
        /// <param name="messageId">事件编号</param>
        /// <param name="nodeCode">节点编码</param>
        /// <returns>允许退回返回true 否则返回false</returns>
        public static bool AllowRollback(string messageId, string nodeCode, string userId)
        {
            if ((messageId == null) || (nodeCode == SRVWorkflow.USER_RECENT_NODE)
                || (nodeCode == SRVWorkflow.CURRENT_HANDLED_NODE))
                return false;   // 没有上次节点
            
            string command = "select dbo.fun_AllowRollback(@msgid, @node, @userid)";
            int result = CommonSrv.ExecuteScalarInt(command, new Pair[]
                {   new Pair("@msgid", messageId),
                    new Pair("@node", nodeCode ?? ""),
                    new Pair("@userid", userId ?? "") });
            // Any positive function result counts as allowed; zero or negative means no node to
            // return to.
            return (result > 0);
        }

        /// <summary>
        /// Same pattern as AllowRollback, asking fun_AllowCommit whether this user may commit at
        /// this node; markers or a null messageId give false.
        /// </summary>
        public static bool AllowCommit(string messageId, string nodeCode, string userId)
        {
            if ((messageId == null) || (nodeCode == SRVWorkflow.USER_RECENT_NODE)
                || (nodeCode == SRVWorkflow.CURRENT_HANDLED_NODE))
                return false;   // 没有上次节点
            
            string command = "select dbo.fun_AllowCommit(@msgid, @node, @userid)";

            int result = CommonSrv.ExecuteScalarInt(command, new Pair[]
                {   new Pair("@msgid", messageId),
                    new Pair("@node", nodeCode ?? ""),
                    new Pair("@userid", userId ?? "") });
            // Positive means the commit is allowed.
            return (result > 0);
        }

        /// <summary>
        /// Same pattern again, using fun_AllowRetake to decide whether the node may be taken back;
        /// markers or a null messageId give false.
        /// </summary>
        public static bool AllowGetBack(string messageId, string nodeCode, string userId)
        {
            if ((messageId == null) || (nodeCode == SRVWorkflow.USER_RECENT_NODE)
                || (nodeCode == SRVWorkflow.CURRENT_HANDLED_NODE))
                return false;   // 没有上次节点

            string command = "select dbo.fun_AllowRetake(@msgid, @node, @userid)";
            int result = CommonSrv.ExecuteScalarInt(command, new Pair[]
                {   new Pair("@msgid", messageId),
                    new Pair("@node", nodeCode ?? ""),
                    new Pair("@userid", userId ?? "") });
            // Positive means retaking is allowed.
            return (result > 0);
        }

        /// <summary>
        /// 提交流程
        /// </summary>
        /// <param name="data">流程数据接口，具体查看dll</param>
        /// <returns> 成功返回 1</returns>
        public static int Commit(WorkFlowData data)
        {
            // The command definition is loaded before the check, so a missing definition returns
            // LoadDataError without calling fun_check_commit.
            DMNNodeCommand nodeCommand = SRVNodeCommand.Load(data.MessageId, data.NodeCode);
            if (nodeCommand == null)
                return (int)ExecuteError.LoadDataError;

            #region 检查是否有错误，有时候是非法操作，有时候是数据录入错误
            // The target node is wrapped in pipe characters inside SQL, e.g. "N2" becomes "|N2|".
            // A null target becomes "||" after the ?? "" substitution.
            string sql = "select dbo.fun_check_commit(@msgid, @node, '|' + @targetnode + '|', @userid, '')";
            Pair[] checkParas = 
            {   new Pair("@msgid", data.MessageId ?? ""),
                new Pair("@node", data.NodeCode ?? ""),
                new Pair("@targetnode", data.TargetNode ?? ""),
                new Pair("@userid", data.UserId ?? ""),
            };
            // The check result drives everything that follows: 1000..10000 is a user-defined
            // error, a value defined in ExecuteError is an internal error, and any other value
            // lets the commit proceed.
            int errorCode = CommonSrv.ExecuteScalarInt(sql, checkParas);
            WriteLogs.WriteWorkFlowLogs("检测提交数据，代码：" + errorCode.ToString()+"    命令："+sql);
            // 返回用户定义的错误代码
            if (errorCode >= MIN_USER_DEFINE_ERROR_CODE && errorCode <= MAX_USER_DEFINE_ERROR_CODE)
                return errorCode;
            #endregion

            // Example: a check result of 1 is not in ExecuteError, so the command runs. A check
            // result of 0 is defined (RunCommandFailed), so Commit returns 0 without running
            // anything.
            if (Enum.IsDefined(typeof(ExecuteError), errorCode) == false)
            {
                // Commit uses the node's Command entry, while Save, Rollback and Retake use
                // CommandSave, CommandRollback and CommandRetake.
                errorCode = RunCommand(nodeCommand.Command, data.Data);
                WriteLogs.WriteWorkFlowLogs("执行命令代码：" + errorCode.ToString());
                // When the command returns 1 (bool true), the value is not defined in
                // ExecuteError, so the commit procedure runs. When it returns 0, 402 or 405,
                // Commit stops and returns that code.
                if (Enum.IsDefined(typeof(ExecuteError), errorCode) == false)
                {
                    Pair[] paras = 
                    {   new Pair("@msgid",data.MessageId),
                        new Pair("@node", data.NodeCode),
                        new Pair("@targetnode", data.TargetNode),
                        new Pair("@userid", data.UserId),
                    };

                    // The procedure's scalar result replaces errorCode and becomes the method's
                    // return value.
                    errorCode = CommonSrv.ExecuteScalarInt(
                        "exec dbo.dt_workflow_commit @msgid, @node, @targetnode, @userid", paras);
                    WriteLogs.WriteWorkFlowLogs("提交过程：" + errorCode.ToString());
                }
            }

            return errorCode;
        }

        /// <summary>
        /// 保存流程
        /// </summary>
        /// <param name="data">流程数据接口，具体查看dll</param>
        /// <returns>执行结果代码</returns>
        public static int Save(WorkFlowData data)
        {
            // Save runs no check function; it goes straight to the node's save command.
            int re = 0;
            // 根据数据获取执行命令，运行命令
            DMNNodeCommand nodeCommand = SRVNodeCommand.Load(data.MessageId, data.NodeCode);
            if (nodeCommand == null)
                return (int)ExecuteError.LoadDataError;
            // Only an exact result of 1 counts as success here. A command returning some other
            // int, or an ExecuteError code, is returned as-is and no temporary save is recorded.
            re = RunCommand(nodeCommand.CommandSave, data.Data);
            if (re == 1)
            {
                Pair[] paras = 
                {   new Pair("@msgid", data.MessageId),
                    new Pair("@node", data.NodeCode),
                    new Pair("@targetnode", data.TargetNode),
                    new Pair("@userid", data.UserId),
                };
                // The ExecuteNonQuery result replaces the command result, so the caller sees the
                // procedure's result, not 1.
                re = CommonSrv.ExecuteNonQuery("exec dbo.dt_workflow_tempsave @msgid, @node, @targetnode, @userid", paras);
            }
            return re;
        }

        /// <summary>
        /// 回退
        /// </summary>
        /// <param name="data">流程数据接口，具体查看dll</param>
        /// <returns>执行结果代码</returns>
        public static int Rollback(WorkFlowData data)
        {
            // 获取状态值，并执行存储过程
            string sql = "select dbo.fun_check_rollback(@msgid, @node, '|' + @targetnode + '|', @userid, '')";
            // Same check shape as Commit, with the target wrapped as "|target|" and nulls replaced
            // by "".
            Pair[] checkParas = 
            {   new Pair("@msgid", data.MessageId ?? ""),
                new Pair("@node", data.NodeCode ?? ""),
                new Pair("@targetnode", data.TargetNode ?? ""),
                new Pair("@userid", data.UserId ?? ""),
            };
            // Only the 1000..10000 range stops Rollback here; unlike Commit, other check results
            // do not prevent the rollback command from running.
            int errorCode = CommonSrv.ExecuteScalarInt(sql, checkParas);
            WriteLogs.WriteWorkFlowLogs("检测退回数据，代码：" + errorCode.ToString()+"    命令："+sql);
            //  返回用户定义的错误代码
            if (errorCode >= MIN_USER_DEFINE_ERROR_CODE && errorCode <= MAX_USER_DEFINE_ERROR_CODE)
                return errorCode;

            // The command definition is loaded after the check, so a user-defined error is
            // returned even when the node has no command row.
            DMNNodeCommand nodeCommand = SRVNodeCommand.Load(data.MessageId, data.NodeCode);
            if (nodeCommand == null)
                return (int)ExecuteError.LoadDataError;
            errorCode = RunCommand(nodeCommand.CommandRollback, data.Data);
            // As in Save, only a command result of exactly 1 leads to dt_workflow_rollback; @note
            // carries the caller's reason into the procedure.
            if (errorCode == 1)
            {
                Pair[] paras = 
                {	new Pair("@msgid", data.MessageId),
                    new Pair("@node", data.NodeCode),
                    new Pair("@targetnode", data.TargetNode),
                    new Pair("@userid", data.UserId),
                    new Pair("@note", data.Note)
                };
                errorCode = CommonSrv.ExecuteNonQuery("exec dbo.dt_workflow_rollback @msgid, @node, @targetnode, @userid, @note", paras);
            }

            return errorCode;
        }

        /// <summary>
        /// Takes a node back: it checks with fun_check_retake, runs the node's CommandRetake, and
        /// on a result of 1 calls dt_workflow_retake. The result code travels the same way as in
        /// Rollback.
        /// </summary>
        public static int Retake(WorkFlowData data)
        {
            int re = 0;
            // 获取状态值，并执行存储过程
            string sql = "select dbo.fun_check_retake(@msgid, @node, '|' + @targetnode + '|', @userid, '')";
            Pair[] checkParas = 
            {   new Pair("@msgid", data.MessageId ?? ""),
                new Pair("@node", data.NodeCode ?? ""),
                new Pair("@targetnode", data.TargetNode ?? ""),
                new Pair("@userid", data.UserId ?? ""),
            };
            // As in Rollback, only the 1000..10000 range returns early.
            int errorCode = CommonSrv.ExecuteScalarInt(sql, checkParas);
            WriteLogs.WriteWorkFlowLogs("检测取回数据，代码：" + errorCode.ToString()+"    命令："+sql);
            if (errorCode >= MIN_USER_DEFINE_ERROR_CODE && errorCode <= MAX_USER_DEFINE_ERROR_CODE)
                return errorCode;


            DMNNodeCommand nodeCommand = SRVNodeCommand.Load(data.MessageId, data.NodeCode);
            if (nodeCommand == null)
                return (int)ExecuteError.LoadDataError;
            re = RunCommand(nodeCommand.CommandRetake, data.Data);
            if (re == 1)
            {
                // The retake procedure receives no target node, and @entrusting is always bound to
                // "".
                Pair[] paras = 
                {	new Pair("@msgid", data.MessageId),
                    new Pair("@node", data.NodeCode),
                    new Pair("@userid", data.UserId),
                    new Pair("@entrusting", "")
                };
                re = CommonSrv.ExecuteNonQuery("exec dbo.dt_workflow_retake @msgid, @node,@userid, @entrusting", paras);
            }

            // The result is the retake procedure's ExecuteNonQuery result on success, otherwise
            // the command's own code.
            return re;
        }

        #endregion

        #region /* 表单相关的方法 */
        /// <summary>
        /// 根据事件id和节点代码构造控件
        /// </summary>
        /// <param name="messageId">事件编号</param>
        /// <param name="nodeCode">节点代码</param>
        /// <param name="userId">读取数据的用户编号</param>
        /// <param name="readOnly">没有写数据的权限</param>
        /// <returns>控件实例</returns>
        public static object CreateForm(string messageId, string nodeCode, string userId, bool readOnly)
        {
            // Markers are resolved first so the view command is loaded for a real node.
            nodeCode = GetNodeCode(messageId, nodeCode, userId);
            DMNNodeCommand nodeCommand = SRVNodeCommand.Load(messageId, nodeCode);
            if (nodeCommand == null)
            {
                return GetErrorMessage((int)ExecuteError.LoadDataError);
            }
            string command = nodeCommand.CommandView;
            // A view command of "," (runtime and type both empty) is treated the same as no
            // command.
            if (string.IsNullOrEmpty(nodeCommand.CommandView) || nodeCommand.CommandView.Trim() == ",")
            {
                return (int)ExecuteError.NoExecuteCommand;
            }
            // Example: "Forms,MyNs.MyForm" gives runtime key "Forms" and type "MyNs.MyForm".
            // Unlike RunCommand, extra comma parts beyond the second are allowed here.
            string[] cmds = command.Split(new char[] { ',' });
            // 格式不正确
            if (cmds.Length < 2)
                return (int)ExecuteError.CommandFormatError;

            // This sentinel type name means the node has no form; the caller gets 1.
            if (cmds[1] == "LZ_NO_COMMAND")
                return 1;

            LZRuntime runTime = runMgr[cmds[0]];
            if (runTime == null || string.IsNullOrEmpty(runTime.Assembly))
            {
                return (int)ExecuteError.LoadAssemblyError;
            }
            // When the form is opened for writing, the node's Status is raised to 2 if it was
            // empty or below 2. This update runs before the assembly check, so it happens even if
            // the assembly then fails to load.
            if (!readOnly)
            {
                CommonSrv.ExecuteNonQuery("update Nodes set Status=2 where (Status='' or Status<2) and MessageId=@msgid and Code=@node",
                                          new Pair[] { new Pair("@msgid", messageId ?? ""), new Pair("@node", nodeCode ?? "") });
            }
            Assembly asm = runTime.LoadedAssembly;
            if (asm == null)
                return (int)ExecuteError.LoadAssemblyError;

            // CreateInstance returns null when the type is not found in the assembly, so callers
            // may get null rather than an error code.
            return asm.CreateInstance(cmds[1]);
        }

        #endregion

        #region 消息

        /// <summary>
        /// 查询发件箱
        /// </summary>
        /// <param name="MessageIssuedBy">发件人,可以为null</param>
        /// <param name="key">查询关健字,查询事件标题,可以是null</param>
        /// <returns></returns>
        public static DataTable FindMessagesUnsent(string MessageIssuedBy, string key)
        {
            // Errors are written to the workflow log and the caller gets null, not an empty table.
            try
            {
                string sql = "exec dbo.dt_message_unsend @MessageIssuedBy, @Key";
                return CommonSrv.ExecuteQuery(sql,
                    new Pair("@MessageIssuedBy", MessageIssuedBy),
                    new Pair("@Key", key));
            }
            catch (Exception e)
            {
                // The full exception text goes to the workflow log.
                WriteLogs.WriteWorkFlowLogs("发件列表错误：" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 查询待办
        /// </summary>
        /// <param name="EmplID">当事人编码</param>
        /// <param name="OrderBy">排序</param>
        /// <param name="key">查询关健字</param>
        /// <returns></returns>
        public static DataTable ListNodeToBeHandle(string EmplID, string OrderBy, string key)
        {
            // Like FindMessagesUnsent, errors are logged and null is returned instead of a table.
            try
            {
                string sql = "exec dbo.dt_message_nohandled @EmplID, @OrderBy, @Key";
                // Arguments go to dt_message_nohandled unchanged, including nulls; ordering is
                // left to the procedure's @OrderBy handling.
                return CommonSrv.ExecuteQuery(sql,
                    new Pair("@EmplID", EmplID),
                    new Pair("@OrderBy", OrderBy),
                    new Pair("@Key", key));
            }
            catch (Exception e)
            {
                WriteLogs.WriteWorkFlowLogs("收件列表错误："+e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据发送者查询消息
        /// </summary>
        /// <param name="Sender">消息发送者</param>
        /// <param name="Status">消息状态</param>
        /// <param name="key">查询关健字</param>
        /// <returns></returns>
        public static DataTable FindMessagesBySender(string Sender, int Status, string key)
        {
            try
            {
                string sql = "exec dbo.dt_message_sender @IssuedBy, @Status, @Key";
                // Status is passed as an int, so it reaches the procedure without conversion.
                return CommonSrv.ExecuteQuery(sql,
                    new Pair("@IssuedBy", Sender),
                    new Pair("@Status", Status),
                    new Pair("@Key", key));
            }
            catch (Exception e)
            {
                WriteLogs.WriteWorkFlowLogs("发件人查询错误：" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 查询已办
        /// </summary>
        /// <param name="EmplID">需要查找的当事人</param>
        /// <param name="key">查询关健字</param>
        /// <returns></returns>
        public static DataTable FindMessagesHandled(string EmplID, string key)
        {
            try
            {
                // The employee code is bound as @userid, matching the procedure text rather than
                // the C# parameter name.
                string sql = "exec dbo.dt_message_handled @userid, @Key";
                return CommonSrv.ExecuteQuery(sql,
                    new Pair("@userid", EmplID),
                    new Pair("@Key", key));
            }
            catch (Exception e)
            {
                // The error is logged and null returned, as with the other list queries.
                WriteLogs.WriteWorkFlowLogs("已办列表错误：" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 根据条件返回一个消息的集合
        /// </summary>
        /// <param name="EmplID">当事人编码</param>
        /// <param name="Keyword">按消息的标题搜索时的关键字</param>
        /// <param name="MessageTypeKey">消息类型,null表示查询能产生的所有类型的消息</param>
        /// <param name="MessageStatus">消息状态，正常结束、产生中...</param>
        /// <param name="dt1">消息产生年初</param>
        /// <param name="dt2">消息产生年末</param>
        /// <param name="CurrentHandler">需要查找的消息的当前当事人编码</param>
        /// <returns></returns>
        public DataTable Search(string EmplID, string Keyword, string MessageTypeKey, int MessageStatus, DateTime dt1, DateTime dt2, string CurrentHandler)
        {
            DataTable dt = null;
            try
            {
                string strSQL = "";
                // Only "" counts as empty here. A null EmplID takes the employee branch and is
                // bound as "" by the ?? below.
                if (EmplID == "")
                {
                    if (CurrentHandler == "")
                    {
                        // No employee and no handler: plain filter over non-template messages in
                        // the date range.
                        strSQL = "select * from Messages where MessageTitle like '%' + @Keyword + '%' and IsTemplate=0 and MessageCreateTime>=@dt1 and MessageCreateTime<=@dt2 ";
                        // An empty type key means no type filter.
                        if (MessageTypeKey != "")
                        {
                            strSQL += " and MessageTypeKey=@MessageTypeKey";
                        }
                        // Zero or negative MessageStatus means any status.
                        if (MessageStatus > 0)
                        {
                            strSQL += " and MessageStatus=@MessageStatus";
                        }
                    }
                    else
                    {
                        // Joining MessageHandle can repeat a message once per handle row, hence
                        // distinct.
                        strSQL = "select distinct Messages.* from Messages, MessageHandle where Messages.MessageTitle like '%' + @Keyword + '%' and Messages.MessageID=MessageHandle.MessageID and Messages.MessageCreateTime>=@dt1 and Messages.MessageCreateTime<=@dt2 ";
                        if (MessageTypeKey != "")
                        {
                            strSQL += " and Messages.MessageTypeKey=@MessageTypeKey";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and Messages.MessageStatus=@MessageStatus";
                        }
                        if (CurrentHandler != "")
                        {
                            strSQL += " and MessageHandle.UserID=@CurrentHandler";
                        }
                    }
                }
                else
                {
                    if (CurrentHandler == "")
                    {
                        // The employee matches a message as handler, as the person who entrusted
                        // the node, or as its issuer. The Nodes join can repeat rows, hence
                        // distinct.
                        strSQL = "select distinct Messages.* from Messages, Nodes where Messages.MessageTitle like '%' + @Keyword + '%'" +
                                 " and Messages.IsTemplate=0 and Messages.MessageCreateTime>=@dt1 and Messages.MessageCreateTime<=@dt2 and " +
                                 "((Nodes.MessageID=Messages.MessageID and (Nodes.HandlerID=@EmplID or Nodes.EntrustBy=@EmplID)) or Messages.MessageIssuedBy=@EmplID)";
                        if (MessageTypeKey != "")
                        {
                            strSQL += " and MessageTypeKey=@MessageTypeKey";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and MessageStatus=@MessageStatus";
                        }
                    }
                    else
                    {
                        // Adds the MessageHandle join so the current-handler filter below can
                        // apply together with the employee match.
                        strSQL = "select distinct Messages.* from Messages, MessageHandle, Nodes where Messages.MessageTitle like '%' + @Keyword + " +
                                  "'%' and Messages.MessageID=MessageHandle.MessageID and Messages.MessageCreateTime>=@dt1 and Messages.MessageCreateTime<=@dt2 and " +
                                 "((Nodes.MessageID=Messages.MessageID and (Nodes.HandlerID=@EmplID or Nodes.EntrustBy=@EmplID)) or Messages.MessageIssuedBy=@EmplID)";
                        if (MessageTypeKey != "")
                        {
                            strSQL += " and Messages.MessageTypeKey=@MessageTypeKey";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and Messages.MessageStatus=@MessageStatus";
                        }
                        if (CurrentHandler != "")
                        {
                            strSQL += " and MessageHandle.UserID=@CurrentHandler";
                        }
                    }
                }
                List<Pair> list = new List<Pair>();
                // The date range and keyword are always bound because every SQL shape uses them. A
                // null keyword becomes "", so the LIKE becomes '%%' and filters nothing but NULL
                // titles.
                list.AddRange(new Pair[]{
								   new Pair("@dt1", dt1),
								   new Pair("@dt2", dt2),
								   new Pair("@Keyword", Keyword ?? "")});
                // These conditions repeat the ones used to build the SQL, so the parameter list
                // matches the placeholders in the text.
                if (EmplID != "")
                {
                    list.Add(new Pair("@EmplID", EmplID ?? ""));
                }
                if (MessageTypeKey != "")
                {
                    list.Add(new Pair("@MessageTypeKey", MessageTypeKey));
                }
                if (MessageStatus > 0)
                {
                    list.Add(new Pair("@MessageStatus", MessageStatus));
                }
                if (CurrentHandler != "")
                {
                    list.Add(new Pair("@CurrentHandler", CurrentHandler));
                }
                // Newest messages come first.
                dt = CommonSrv.ExecuteQuery(strSQL + " order by MessageCreateTime DESC", list.ToArray());
            }
            catch (Exception e)
            {
                WriteLogs.WriteWorkFlowLogs("消息查询错误：" + e.ToString());
            }
            // dt stays null if the query threw.
            return dt;
        }

        /// <summary>
        ///  查询Messages
        /// </summary>
        /// <param name="OrgIDs">需要查找的当事人所属的组织，用逗号分开。组织编码尾数必须为0。可以为null</param>
        /// <param name="EmplID">当事人编码，可以为null</param>
        /// <param name="Keyword">关健字，查询消息主题，可以为null</param>
        /// <param name="MessageTypeKey">消息类型</param>
        /// <param name="MessageStatus">0:所有状态;1:不管格式正确性 2.不管是否评估 3.不管是否沟通 4.正常结束</param>
        /// <param name="dt1">消息开始日期</param>
        /// <param name="dt2">消息结束日期</param>
        /// <param name="CurrentHandler">可以为null</param>
        /// <returns></returns>
        public static DataTable Search(string OrgIDs, string EmplID, string Keyword, string MessageTypeKey, int MessageStatus,
                                      DateTime dt1, DateTime dt2, string CurrentHandler)
        {
            // Filtering is done entirely inside dt_message_search; nulls are passed through as
            // given, and no exception is caught here, so database errors reach the caller.
            string sql = "exec dbo.dt_message_search @OrgIDs, @EmplID, @Keyword, @MessageTypeKey, @MessageStatus, @dt1, @dt2, @CurrentHandler";
            Pair[] paras = 
			{
				new Pair("@OrgIDs", OrgIDs),
				new Pair("@EmplID", EmplID),
				new Pair("Keyword", Keyword),
				new Pair("@MessageTypeKey", MessageTypeKey),
				new Pair("@MessageStatus", MessageStatus),
				new Pair("@dt1", dt1),
				new Pair("@dt2", dt2),
				new Pair("@CurrentHandler", CurrentHandler)
			};
            return CommonSrv.ExecuteQuery(sql, paras);
        }

        /// <summary>
        /// 返回属于一个模板的所有工作消息的列表
        /// </summary>
        /// <param name="EmplID">当事人编码</param>
        /// <param name="Keyword">查询关健字</param>
        /// <param name="TemplateID">模板编号</param>
        /// <param name="MessageStatus">消息状态</param>
        /// <param name="dt1">消息开始日期</param>
        /// <param name="dt2">消息结束日期</param>
        /// <param name="CurrentHandler">当前当事人编码</param>
        /// <returns></returns>
        public DataTable SearchByTemplate(string EmplID, string Keyword, string TemplateID, int MessageStatus,
                                                 DateTime dt1, DateTime dt2, string CurrentHandler)
        {
            DataTable dt = null;
            try
            {
                string strSQL = "";
                if (EmplID == "")
                {
                    if (CurrentHandler == "")
                    {
                        strSQL = "select * from Messages where MessageTitle like '%' + @Keyword + '%' and IsTemplate=0 and MessageCreateTime>=@dt1 and MessageCreateTime<=@dt2 ";
                        // An empty TemplateID means messages from any template.
                        if (TemplateID != "")
                        {
                            strSQL += " and FromTemplate=@TemplateID";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and MessageStatus=@MessageStatus";
                        }
                    }
                    else
                    {
                        strSQL = "select distinct Messages.* from Messages, MessageHandle where Messages.MessageTitle like '%' + @Keyword + '%' and Messages.MessageID=MessageHandle.MessageID and Messages.MessageCreateTime>=@dt1 and Messages.MessageCreateTime<=@dt2 ";
                        if (TemplateID != "")
                        {
                            strSQL += " and Messages.FromTemplate=@TemplateID";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and Messages.MessageStatus=@MessageStatus";
                        }
                        if (CurrentHandler != "")
                        {
                            strSQL += " and MessageHandle.UserID=@CurrentHandler";
                        }
                    }
                }
                else
                {
                    if (CurrentHandler == "")
                    {
                        strSQL = "select distinct Messages.* from Messages, Nodes where Messages.MessageTitle like '%' + @Keyword + '%'" +
                                 " and Messages.IsTemplate=0 and Messages.MessageCreateTime>=@dt1 and Messages.MessageCreateTime<=@dt2 and " +
                                 "((Nodes.MessageID=Messages.MessageID and Nodes.HandlerID=@EmplID) or Messages.MessageIssuedBy=@EmplID)";
                        if (TemplateID != "")
                        {
                            strSQL += " and FromTemplate=@TemplateID";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and MessageStatus=@MessageStatus";
                        }
                    }
                    else
                    {
                        strSQL = "select distinct Messages.* from Messages, MessageHandle, Nodes where Messages.MessageTitle like '%' + @Keyword + " +
                                  "'%' and Messages.MessageID=MessageHandle.MessageID and Messages.MessageCreateTime>=@dt1 and Messages.MessageCreateTime<=@dt2 and " +
                                 "((Nodes.MessageID=Messages.MessageID and Nodes.HandlerID=@EmplID) or Messages.MessageIssuedBy=@EmplID)";
                        if (TemplateID != "")
                        {
                            strSQL += " and Messages.FromTemplate=@TemplateID";
                        }
                        if (MessageStatus > 0)
                        {
                            strSQL += " and Messages.MessageStatus=@MessageStatus";
                        }
                        if (CurrentHandler != "")
                        {
                            strSQL += " and MessageHandle.UserID=@CurrentHandler";
                        }
                    }
                }
                // The ordering is appended before binding here, unlike Search, which appends it at
                // the call.
                strSQL += " order by MessageCreateTime DESC";
                List<Pair> list=new List<Pair>();
                list.Add(new Pair("@dt1", dt1));
				list.Add(new Pair("@dt2", dt2));
                list.Add(new Pair("@Keyword", Keyword ?? ""));
                // As in Search, a null EmplID reaches this branch and is bound as "".
                if (EmplID != "")
                {
                    list.Add(new Pair("@EmplID", EmplID ?? ""));
                }
                if (TemplateID != "")
                {
                    list.Add(new Pair("@TemplateID", TemplateID));
                }
                if (MessageStatus > 0)
                {
                    list.Add(new Pair("@MessageStatus", MessageStatus));
                }
                if (CurrentHandler != "")
                {
                    list.Add(new Pair("@CurrentHandler", CurrentHandler));
                }
                // Each optional parameter was added under the same condition that appended its SQL
                // fragment.
                dt = CommonSrv.ExecuteQuery(strSQL,list.ToArray());
            }
            catch (Exception e)
            {
                WriteLogs.WriteWorkFlowLogs("模板消息查询错误：" + e.ToString());
            }
            return dt;
        }
        #endregion

        #region 查询条件字段设置
        /// <summary>
        /// Synchronized on a static method locks on the SRVWorkflow type, so this method and
        /// GetNodeCode(commandId) run one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void InitData(bool strongLoad)
        {
            // The public fields can be replaced from outside, so a null collection is recreated
            // before use.
            if (FindFields == null)
                FindFields = new List<DMNFindFields>();

            if (FindFieldsDic == null)
                FindFieldsDic = new Dictionary<string, DMNFindFields>();

            // Without strongLoad, a non-empty cache is reused. If the table is empty, FindFields
            // stays empty and each later call queries again.
            if (strongLoad == false && FindFields.Count != 0)
                return;

            // Both collections are cleared before the reload; the lock on InitData and GetNodeCode
            // keeps concurrent callers from seeing a partial list.
            FindFields.Clear();
            FindFieldsDic.Clear();

            // Reads every row; the columns are mapped onto DMNFindFields objects by
            // DataTable2DMNList.
            DataTable dt = CommonSrv.ExecuteQuery("select * from Find_Fields");

            List<IIdentifiedBase> list = CommonSrv.DataTable2DMNList(dt, typeof(DMNFindFields));
            foreach (IIdentifiedBase b in list)
            {
                DMNFindFields find = b as DMNFindFields;
                // Items that are not DMNFindFields are skipped.
                if (find == null)
                    continue;

                FindFields.Add(find);
                // Dictionary.Add throws on a repeated CommandId, which ends the load with only the
                // rows read so far in both collections.
                FindFieldsDic.Add(find.CommandId, find);

            }
        }

        /// <summary>
        /// Shares the type-wide lock with InitData, so the lazy load cannot interleave with a
        /// lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static string GetNodeCode(string commandId)
        {
            // Loads the cache on first use; later calls reuse it unless InitData(true) is called.
            InitData(false);

            DMNFindFields find;
            // An unknown commandId gives ""; a null commandId makes TryGetValue throw
            // ArgumentNullException.
            if (FindFieldsDic.TryGetValue(commandId, out find))
                return find.NodeCode;
            else
                return "";
        }
        #endregion

        #region 错误描述

        /// <summary>
        /// 获取错误代码的描述信息
        /// </summary>
        /// <param name="errorCode">程序执行返回的错误代码，包括自定义的错误代码</param>
        /// <returns></returns>
        public static string GetErrorMessage(int errorCode)
        {
            // Built-in and user-defined codes (1000..10000) are both resolved through
            // SRVCustomError.
            return SRVCustomError.GetErrorMessage(errorCode);
        }
        #endregion

        #region 执行数据更新的命令
        /// <summary>
        /// 执行定义的保存命令
        /// </summary>
        /// <param name="command">完成某流程的数据录入后的操作的命令</param>
        /// <param name="data">操作命令所要用到的数据</param>
        /// <returns></returns>
        private static int RunCommand(string command, object data)
        {
            int re = 0;
            if (string.IsNullOrEmpty(command) || command.Trim() == ",")
            {
                return (int)ExecuteError.NoExecuteCommand;
            }
            string[] cmds = command.Split(new char[] { ',' });

            // Example: "Cmds,MyNs.SaveCmd" splits into two parts and is accepted, while
            // "Cmds,MyNs.SaveCmd,x" gives CommandFormatError.
            if (cmds.Length != 2)
                return (int)ExecuteError.CommandFormatError;

            if (cmds[1] == "LZ_NO_COMMAND")
                return 1;

            // The runtime key selects which loaded assembly provides the command type.
            LZRuntime runTime = runMgr[cmds[0]];
            WriteLogs.WriteWorkFlowLogs("Get Runtime Object: "+cmds[0]);
            if (runTime == null || string.IsNullOrEmpty(runTime.Assembly))
            {
                WriteLogs.WriteWorkFlowLogs("Get Runtime Object Error: " + cmds[0]);
                return (int)ExecuteError.LoadAssemblyError;
            }

            Assembly asm = runTime.LoadedAssembly;
            if (asm == null)
            {
                WriteLogs.WriteWorkFlowLogs("加载程序集错误！");
                return (int)ExecuteError.LoadAssemblyError;
            }
            // A type name not found in the assembly yields null, which the ILZCommand cast below
            // turns into CreateCommandError.
            object obj = asm.CreateInstance(cmds[1]);
            if (obj == null)
            {
                WriteLogs.WriteWorkFlowLogs("Create Object Is Null. ");

            }
            else
            {
                WriteLogs.WriteWorkFlowLogs("Create Object: " + obj.ToString());
            }
            ILZCommand lzCommand = obj as ILZCommand;
            if (lzCommand == null)
            {
                WriteLogs.WriteWorkFlowLogs("Create Command: " + cmds[1]);
                return (int)ExecuteError.CreateCommandError;
            }
            //实际传递参数
            lzCommand.Data = data;
            lzCommand.Run();
            // A bool true maps to 1 and false stays 0. An int is returned as-is, so a command can
            // return its own codes, e.g. 1005 for a user-defined error. Any other type leaves 0.
            if (lzCommand.Data.GetType() == typeof(bool))
            {
                WriteLogs.WriteWorkFlowLogs("Command result: " + lzCommand.Data.ToString());
                if (lzCommand.Data.Equals(true))
                    re = 1;
            }
            else if (lzCommand.Data.GetType() == typeof(int))
            {
                WriteLogs.WriteWorkFlowLogs("int: " + lzCommand.Data.ToString());
                re = (int)lzCommand.Data;

            }
            return re;
        }
        #endregion

        #region 其他操作
        /// <summary>
        /// 构造精简的节点数据
        /// </summary>
        /// <param name="wfdata">WorkFlowData</param>
        /// <returns>DataTable</returns>
        public static DataTable GetNextNodes(WorkFlowData wfdata)
        {
            // Delegates to SRVNodes, which builds the next-node table from the workflow data.
            return SRVNodes.GetNextNodes(wfdata);
        }

        /// <summary>
        /// 构造精简的当前节点信息
        /// </summary>
        /// <param name="wfdata">WorkFlowData</param>
        /// <returns>当前节点的DataTable</returns>
        public static DataTable GetCurrentNodes(WorkFlowData wfdata)
        {
            // Delegates to SRVNodes for the current node's table.
            return SRVNodes.GetCurrentNodes(wfdata);
        }

        #endregion
    }
}
