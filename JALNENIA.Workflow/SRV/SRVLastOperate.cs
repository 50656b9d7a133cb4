/*
 * Provides static data-access helpers for the LastOperate table, each delegating to CommonSrv.
 * They cover load, add, update, save-or-update and existence checks by entity or Id. There are
 * also counts of rows matching a message Id with a from-node or to-node, a delete by Id and a
 * batch delete through a stored procedure.
 */
using System;
using JALNENIA.DMN;
using LZTools.Dal;
namespace JALNENIA.SRV
{
    public class SRVLastOperate
    {
        internal static int DeleteList(string idList)
        {
            string strSql = "exec dbo.dt_delsel_LastOperate @idlist";
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

        internal static void FromNode(string messageId, string nodeFrom)
        {

        }

        internal static void ToNode(string messageId, string nodeTo)
        {

        }

        internal static int ExistsFromNode(string messageId, string nodeFrom)
        {
            // Values are inlined into the SQL text: null becomes empty and each single quote is
            // doubled, so a'b is written as 'a''b'. The result is a row count, not a boolean.
            string strSql = string.Format(@"select count(1) from LastOperate where MessageId='{0}' and NodeFrom='{1}'", (messageId ?? string.Empty).Replace("'", "''"), (nodeFrom ?? string.Empty).Replace("'", "''"));
            return CommonSrv.ExecuteScalarInt(strSql);
        }

        internal static int ExistsToNode(string messageId, string nodeTo)
        {
            string strSql = string.Format(@"select count(1) from LastOperate where MessageId='{0}' and NodeTo='{1}'", (messageId ?? string.Empty).Replace("'", "''"), (nodeTo ?? string.Empty).Replace("'", "''"));
            return CommonSrv.ExecuteScalarInt(strSql);
        }

        internal static DMNLastOperate Load(string id)
        {
            return CommonSrv.LoadEntity(typeof(DMNLastOperate), id) as DMNLastOperate;
        }

        internal static int Save(DMNLastOperate dmn)
        {
            return CommonSrv.AddEntity(dmn);
        }

        internal static int Update(DMNLastOperate dmn)
        {
            return CommonSrv.UpdateEntity(dmn);
        }

        internal static int SaveOrUpdate(DMNLastOperate dmn)
        {
            return CommonSrv.SaveOrUpdate(dmn);
        }

        internal static bool Exists(DMNLastOperate dmn)
        {
            return CommonSrv.ExistsEntity(dmn);
        }

        /// <summary>
        /// Returns true when at least one LastOperate row has this Id; the id gets the same quote
        /// doubling as above.
        /// </summary>
        internal static bool Exists(string id)
        {
            string strSql = string.Format(@"select count(*) from {0} where Id = '{1}'", "LastOperate", (id ?? string.Empty).Replace("'", "''"));
            return CommonSrv.ExecuteScalarInt(strSql) > 0;
        }


        internal static int Delete(string id)
        {
            string strSql = string.Format(@"delete from {0} where Id = @Id", "LastOperate");
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@Id", id));
        }

    }
}
