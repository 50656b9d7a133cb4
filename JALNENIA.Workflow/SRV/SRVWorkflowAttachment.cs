/*
 * Static data-access helpers for workflow attachment records, shaped like the other SRV classes.
 * CommonSrv handles entity load, add, update, save-or-update and existence, while direct SQL
 * covers existence by id, single delete and list delete.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using JALNENIA.Common;
using LZTools.Dal;
namespace JALNENIA.SRV
{
    public class SRVWorkflowAttachment {
		#region Converter
		internal static List<IIdentifiedBase> ToArray(DMN.DMNWorkflowAttachment model)
		{
			return new List<IIdentifiedBase>();
		}
		internal static DMN.DMNWorkflowAttachment FromArray(List<IIdentifiedBase> dmnList)
		{
			if (dmnList == null || dmnList.Count == 0) return null;
			return dmnList[0] as DMN.DMNWorkflowAttachment;
		}
		#endregion
		#region CUD
		internal static int DeleteList(string idList)
		{
			// The whole id list goes to the stored procedure as one parameter, in whatever format
			// that procedure expects.
			string sql = "exec dbo.dt_delsel_WorkflowAttachment @idlist";
			return CommonSrv.ExecuteNonQuery(sql, new Pair("@idlist", idList));
		}
		
		internal static DMN.DMNWorkflowAttachment Load(string id)
		{
            return CommonSrv.LoadEntity(typeof(DMN.DMNWorkflowAttachment), id) as DMN.DMNWorkflowAttachment;
		}
		
		internal static int Save(DMN.DMNWorkflowAttachment dmn)
		{
            return CommonSrv.AddEntity(dmn);
		}
		
		internal static int Update(DMN.DMNWorkflowAttachment dmn)
		{
            return CommonSrv.UpdateEntity(dmn);
		}
		
		internal static int SaveOrUpdate(DMN.DMNWorkflowAttachment dmn)
		{
            return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMN.DMNWorkflowAttachment dmn)
		{
            return CommonSrv.ExistsEntity(dmn);
		}
		internal static bool Exists(string id)
		{
			string sql = string.Format("select count(*) from {0} where Id = '{1}'", "WorkflowAttachment", (id ?? string.Empty).Replace("'", "''"));
			return (CommonSrv.ExecuteScalarInt(sql) > 0);
		}
		internal static int Delete(string id)
		{
			// The table name is fixed in the format call, and the id is passed as the @Id
			// parameter rather than placed in the SQL text.
			string sql = string.Format("delete from {0} where Id = @Id", "WorkflowAttachment");
			return CommonSrv.ExecuteNonQuery(sql, new Pair("@Id", id));
		}
		#endregion
    }
}
