/*
 * Static data-access helpers for workflow nodes, all handing persistence to CommonSrv. Node
 * actions and commands are loaded either by node Id or by a key made by joining a message Id and a
 * node code. The step queries take a WorkFlowData; if its NodeCode is empty, they first look it up
 * from messagehandle for the message and user and store the result back on that object. Batch
 * deletes go through a stored procedure, and the remaining methods cover single-node load, save,
 * update, existence checks and delete.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;


using LZTools.Dal;
 

namespace JALNENIA.SRV
{
    public class SRVNodes
    {

        #region 与持久层相关的操作

        #region 静态映射转换

        internal static List<IIdentifiedBase> ToArray(DMN.DMNNodes model)
        {
            return new List<IIdentifiedBase>();
        }

        internal static DMN.DMNNodes FromArray(List<IIdentifiedBase> dmnList)
        {
            // A null or empty list gives null. Only the first element is read, and the `as` cast
            // also gives null when that element is not a DMNNodes.
            if (dmnList == null || dmnList.Count == 0) return null;
            return dmnList[0] as DMN.DMNNodes;
        }

        #endregion

        #region 加载

        /// <summary>
        /// 加载节点的操作
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        internal static List<DMN.DMNNodeAction> LoadNodeAction(string nodeId)
        {
            List<DMN.DMNNodeAction> actions = new List<DMN.DMNNodeAction>();
            // The foreach below casts each returned element to DMNNodeAction, and every action is
            // flagged HasLoaded before it is collected.
            List<IIdentifiedBase> list = CommonSrv.LoadEntityFKList("NodeId", nodeId, typeof(DMN.DMNNodeAction));
            foreach (DMN.DMNNodeAction dmn in list)
            {
                dmn.HasLoaded = true;
                actions.Add(dmn);
            }
            return actions;
        }

        /// <summary>
        /// 加载节点的操作
        /// </summary>
        /// <param name="messageId">公文Id</param>
        /// <param name="nodeCode">节点Id</param>
        internal static List<DMN.DMNNodeAction> LoadNodeAction(string messageId,string nodeCode)
        {
            List<DMN.DMNNodeAction> actions = new List<DMN.DMNNodeAction>();
            // The key name "MessageId+NodeCode" is matched by a value that simply joins the two
            // strings with no separator; for example, messageId "M1" and nodeCode "N3" become
            // "M1N3".
            List<IIdentifiedBase> list = CommonSrv.LoadEntityFKList("MessageId+NodeCode", messageId+nodeCode, typeof(DMN.DMNNodeAction));
            foreach (DMN.DMNNodeAction dmn in list)
            {
                dmn.HasLoaded = true;
                actions.Add(dmn);
            }
            return actions;
        }

        /// <summary>
        /// 加载节点的业务命令
        /// </summary>
        /// <param name="nodeId">节点Id</param>
        internal static DMN.DMNNodeCommand LoadNodeCommand(string nodeId)
        {
            return CommonSrv.LoadEntityFK("NodeId", nodeId, typeof(DMN.DMNNodeCommand)) as DMN.DMNNodeCommand;
        }

        /// <summary>
        /// 加载节点的业务命令
        /// </summary>
        /// <param name="messageId">公文Id</param>
        /// <param name="nodeCode">节点Id</param>
        internal static DMN.DMNNodeCommand LoadNodeCommand(string messageId, string nodeCode)
        {
            // Uses the same joined key as the action lookup above; the `as` cast gives null when
            // the result is not a DMNNodeCommand.
            return CommonSrv.LoadEntityFK("MessageId+NodeCode", messageId + nodeCode, typeof(DMN.DMNNodeCommand)) as DMN.DMNNodeCommand;
        }

        #endregion

        #region 批量删除
        /// <summary>
        /// 删除以,分割的列表IdList
        /// </summary>
        /// <param name="idList">以,分割的列表</param>
        /// <returns>"-1:存储过程产生的错误;大于0:删除的记录数"</returns>
        internal static int DeleteList(string idList)
        {
            // The whole comma-separated list goes to the stored procedure as the single @idlist
            // parameter, and the procedure splits it.
            string sqlstr = "exec dbo.dt_delsel_Nodes @idlist";
            return CommonSrv.ExecuteNonQuery(
                sqlstr, new Pair("@idlist", idList));
        }
        #endregion

        #region 流提相关的取值

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, for
            // example "a'b" becomes "a''b"; null becomes an empty string.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 查询所有可选的下一流程步骤
        /// </summary>
        internal static DataTable GetNextNodes(WorkFlowData wfdata)
        {
            string sqlstr;
            // With no node code yet, it is looked up from messagehandle for this message and user.
            // The result is written back into wfdata, so the caller and any later call reuse it
            // and skip this lookup.
            if (string.IsNullOrEmpty(wfdata.NodeCode))
            {
                sqlstr = string.Format(@"select nodecode from messagehandle where MessageId = '{0}' and UserId='{1}'", SqlText(wfdata.MessageId), SqlText(wfdata.UserId));
                wfdata.NodeCode = CommonSrv.ExecuteScalarStr(sqlstr);
                // No handle row for this user means there is no current node, so null is returned
                // instead of an empty table.
                if (string.IsNullOrEmpty(wfdata.NodeCode)) return null;
            }

            // The resolved node code is matched against the view's CurrentNode column, giving the
            // name and handler of each candidate next step.
            sqlstr = string.Format(@"select [Name],HandlerBy from V_Nodes_Next where MessageId = '{0}' and CurrentNode = '{1}'", SqlText(wfdata.MessageId), SqlText(wfdata.NodeCode));
            return CommonSrv.ExecuteQuery(sqlstr);
        }

        /// <summary>
        /// 查询当前流程步骤
        /// </summary>
        internal static DataTable GetCurrentNodes(WorkFlowData wfdata)
        {
            string sqlstr;
            if (string.IsNullOrEmpty(wfdata.NodeCode))
            {
                sqlstr = string.Format(@"select nodecode from messagehandle where MessageId = '{0}' and UserId='{1}'", SqlText(wfdata.MessageId), SqlText(wfdata.UserId));
                wfdata.NodeCode = CommonSrv.ExecuteScalarStr(sqlstr);
                if (string.IsNullOrEmpty(wfdata.NodeCode)) return null;
            }

            // Resolved the same way as GetNextNodes, but this query also returns the entry time,
            // status and comment of the current step.
            sqlstr = string.Format(@"select [Name],HandlerBy,Intime,Status,Comment from V_Nodes_Current where MessageId = '{0}' and CurrentNode = '{1}'", SqlText(wfdata.MessageId), SqlText(wfdata.NodeCode));
            return CommonSrv.ExecuteQuery(sqlstr);
        }

        #endregion

        #region 常规存取操作

        /// <summary>
        /// 根据主键Id读取对象模型
        /// </summary>
        internal static DMN.DMNNodes Load(string id)
        {

            List<string> indexList = new List<string>();
            // Both index names are passed, so the Id lookup can use either the plain Id or the
            // message-plus-code key.
            indexList.AddRange(new string[] { "Id", "MessageId+Code" });

            return CommonSrv.LoadEntity(typeof(DMN.DMNNodes), id, indexList) as DMN.DMNNodes;
        }

        /// <summary>
        /// 根据节点Code读取对象模型
        /// </summary>
        internal static DMN.DMNNodes Load(string messageId, string nodecode)
        {

            List<string> indexList = new List<string>();
            indexList.AddRange(new string[] { "MessageId+Code" });
            // Only the joined key index is given here, and the value is messageId + nodecode with
            // no separator, as in the action lookups.
            return CommonSrv.LoadEntity(typeof(DMN.DMNNodes), messageId + nodecode, indexList) as DMN.DMNNodes;
        }

        /// <summary>
        /// 根据节点Code读取流程数据
        /// </summary>
        internal static WorkFlowData LoadWorkflowData(string messageId, string nodecode)
        {
            WorkFlowData data = new WorkFlowData();
            DMN.DMNNodes node = Load(messageId, nodecode);
            return data;
        }
        
        /// <summary>
        /// 保存一个新对象模型到数据库
        /// </summary>
        internal static int Save(DMN.DMNNodes dmn)
        {
            return CommonSrv.AddEntity(dmn);
        }

        /// <summary>
        /// 更新一个对象模型到数据库
        /// </summary>
        internal static int Update(DMN.DMNNodes dmn)
        {
            return CommonSrv.UpdateEntity(dmn);
        }

        /// <summary>
        /// 保存或者更新一个对象模型到数据库
        /// </summary>
        internal static int SaveOrUpdate(DMN.DMNNodes dmn)
        {
            return CommonSrv.SaveOrUpdate(dmn);
        }
        /// <summary>
        /// 检查指定Id的对象模型是否在数据中存在
        /// </summary>
        internal static bool Exists(DMN.DMNNodes dmn)
        {
            return CommonSrv.ExistsEntity(dmn);
        }

        /// <summary>
        /// 检查指定Id的对象模型是否在数据中存在
        /// </summary>
        internal static bool Exists(string id)
        {
            // The table name is fixed to Nodes, and any row count above zero counts as existing.
            string sqlstr = string.Format(@"select count(*) from {0} where Id = '{1}'", "Nodes", SqlText(id));
            return (CommonSrv.ExecuteScalarInt(sqlstr) > 0);
        }

        /// <summary>
        /// 根据Id从数据库中将对象模型删除
        /// </summary>
        internal static int Delete(string id)
        {
            // Unlike the quoted queries above, the Id here is sent as the @Id parameter. The
            // return value is whatever ExecuteNonQuery reports.
            string sqlstr = string.Format(@"delete from {0} where Id = @Id", "Nodes");
            return CommonSrv.ExecuteNonQuery(sqlstr, new Pair("@Id", id));
        }
        #endregion



        #endregion

    }
}
