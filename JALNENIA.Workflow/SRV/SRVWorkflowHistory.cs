/*
 * Static WorkflowHistory data-access helpers built on CommonSrv. The class offers load, insert,
 * update, save-or-update and existence checks by entity, plus existence by Id, single delete and
 * list delete against the WorkflowHistory table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LZTools.Dal;
using JALNENIA.DMN;


namespace JALNENIA.SRV
{
	public class SRVWorkflowHistory
    {

        internal static List<IIdentifiedBase> ToArray(DMNWorkflowHistory model)
        {
            return new List<IIdentifiedBase>();
        }

        internal static DMNWorkflowHistory FromArray(List<IIdentifiedBase> dmnList)
        {
            // Null or empty input returns null. Only the first element is read, cast with 'as', so
            // a mismatched type also yields null.
            if (dmnList == null || dmnList.Count == 0) return null;
            //返回对象
            return dmnList[0] as DMNWorkflowHistory;
        }
        internal static int DeleteList(string idList)
        {
            string strSql = "exec dbo.dt_delsel_WorkflowHistory @idlist";

            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

		//----------------------------------------------
		// 扩展的方法实现
		//----------------------------------------------

		internal static DMN.DMNWorkflowHistory Load(string id)
		{
			// LoadEntity is given the type explicitly, and the 'as' cast returns null rather than
			// throwing if an object of another type comes back.
			return CommonSrv.LoadEntity(typeof(DMNWorkflowHistory), id) as DMNWorkflowHistory;
		}

		internal static int Save(DMNWorkflowHistory dmn)
		{
			return CommonSrv.AddEntity(dmn);
		}

		internal static int Update(DMNWorkflowHistory dmn)
		{
			return CommonSrv.UpdateEntity(dmn);
		}

		internal static int SaveOrUpdate(DMNWorkflowHistory dmn)
		{
			return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMNWorkflowHistory dmn)
		{
			return CommonSrv.ExistsEntity(dmn);
		}

		internal static bool Exists(string id)
		{
			string strSql = string.Format(
				"select count(*) from {0} where Id = '{1}'",
				"WorkflowHistory", (id ?? string.Empty).Replace("'", "''"));
			return CommonSrv.ExecuteScalarInt(strSql) > 0;
		}

		internal static int Delete(string id)
		{
			string strSql = string.Format(
				"delete from {0} where Id = @Id",
                "WorkflowHistory"
				);
			// Returns ExecuteNonQuery's result, with the id bound as @Id rather than written into
			// the text.
			return CommonSrv.ExecuteNonQuery(strSql,
				new Pair("@Id", id));
		}
		
	}
}
