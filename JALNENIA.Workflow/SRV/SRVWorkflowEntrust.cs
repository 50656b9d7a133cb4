/*
 * Provides static data-access helpers for WorkflowEntrust records. They delegate to CommonSrv for
 * load, add, update, save-or-update and existence checks, with delete by Id and batch delete
 * through a stored procedure.
 */
using System;
using System.Collections.Generic;
using JALNENIA.DMN;
using LZTools.Dal;
namespace JALNENIA.SRV
{
    public class SRVWorkflowEntrust
    {
        /// <summary>
        /// Returns a new empty list regardless of the model.
        /// </summary>
        internal static List<IIdentifiedBase> ToArray(DMNWorkflowEntrust model)
        {
            return new List<IIdentifiedBase>();
        }

        /// <summary>
        /// Null or empty input gives null. Only the first element is read, and a
        /// non-DMNWorkflowEntrust there gives null.
        /// </summary>
        internal static DMNWorkflowEntrust FromArray(List<IIdentifiedBase> dmnList)
        {
            if (dmnList == null || dmnList.Count == 0) return null;
            return dmnList[0] as DMNWorkflowEntrust;
        }

        internal static int DeleteList(string idList)
        {
            string strSql = "exec dbo.dt_delsel_WorkflowEntrust @idlist";
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

        /// <summary>
        /// Unlike SRVMessages.Load, this does not set HasLoaded on the returned entity.
        /// </summary>
        internal static DMNWorkflowEntrust Load(string id)
        {
            return CommonSrv.LoadEntity(typeof(DMNWorkflowEntrust), id) as DMNWorkflowEntrust;
        }

        internal static int Save(DMNWorkflowEntrust dmn)
        {
            return CommonSrv.AddEntity(dmn);
        }

        internal static int Update(DMNWorkflowEntrust dmn)
        {
            return CommonSrv.UpdateEntity(dmn);
        }

        internal static int SaveOrUpdate(DMNWorkflowEntrust dmn)
        {
            return CommonSrv.SaveOrUpdate(dmn);
        }

        internal static bool Exists(DMNWorkflowEntrust dmn)
        {
            return CommonSrv.ExistsEntity(dmn);
        }

        /// <summary>
        /// Returns true when at least one row has this Id. The id is inlined with null made empty
        /// and single quotes doubled.
        /// </summary>
        internal static bool Exists(string id)
        {
            string strSql = string.Format(@"select count(*) from {0} where Id = '{1}'", "WorkflowEntrust", (id ?? string.Empty).Replace("'", "''"));
            return CommonSrv.ExecuteScalarInt(strSql) > 0;
        }


        internal static int Delete(string id)
        {
            string strSql = string.Format(@"delete from {0} where Id = @Id", "WorkflowEntrust");
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@Id", id));
        }
    }
}
