/*
 * Static data-access helpers for node command records, each delegating to CommonSrv. They cover
 * generic load, add, update, save-or-update and existence calls, plus raw SQL for lookups by id
 * and by message and node code, a parameterized delete, and a stored procedure that deletes a list
 * of ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using JALNENIA.Common;
using LZTools.Dal;
namespace JALNENIA.SRV
{
    public class SRVNodeCommand {
		#region Converter
		/// <summary>
		/// Ignores the model and always returns a new empty list.
		/// </summary>
		internal static List<IIdentifiedBase> ToArray(DMN.DMNNodeCommand model)
		{
			return new List<IIdentifiedBase>();
		}
		internal static DMN.DMNNodeCommand FromArray(List<IIdentifiedBase> dmnList)
		{
			// Null or empty input gives null. Otherwise only the first element is used, and an
			// element of another type also yields null through the as cast.
			if (dmnList == null || dmnList.Count == 0) return null;
			return dmnList[0] as DMN.DMNNodeCommand;
		}
		#endregion
		#region CUD
		internal static int DeleteList(string idList)
		{
			string sql = "exec dbo.dt_delsel_NodeCommand @idlist";
			return CommonSrv.ExecuteNonQuery(sql, new Pair("@idlist", idList));
		}
		
		internal static DMN.DMNNodeCommand Load(string id)
		{
            return CommonSrv.LoadEntity(typeof(DMN.DMNNodeCommand), id) as DMN.DMNNodeCommand;
		}

        internal static DMN.DMNNodeCommand Load(string messageId, string nodeCode)
        {
            // Null arguments are treated as empty, and single quotes are doubled before the values
            // are placed inside the quoted literals. No matching row returns null, exactly one row
            // is converted, and two or more rows throw.
            DataTable dt = CommonSrv.ExecuteQuery(string.Format("select * from NodeCommand where messageid = '{0}' and nodeCode = '{1}'", (messageId ?? string.Empty).Replace("'", "''"), (nodeCode ?? string.Empty).Replace("'", "''")));
            DMN.DMNNodeCommand result = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                if(dt.Rows.Count > 1) throw new Exception("期望只有一条数据，但是找到了多条数据！");

                result = CommonSrv.DataRow2DMN(dt.Rows[0], typeof(DMN.DMNNodeCommand)) as DMN.DMNNodeCommand;
            }
            return result;
        }

		
		internal static int Save(DMN.DMNNodeCommand dmn)
		{
            return CommonSrv.AddEntity(dmn);
		}
		
		internal static int Update(DMN.DMNNodeCommand dmn)
		{
            return CommonSrv.UpdateEntity(dmn);
		}
		
		internal static int SaveOrUpdate(DMN.DMNNodeCommand dmn)
		{
            return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMN.DMNNodeCommand dmn)
		{
            return CommonSrv.ExistsEntity(dmn);
		}
		internal static bool Exists(string id)
		{
			string sql = string.Format("select count(*) from {0} where Id = '{1}'", "NodeCommand", (id ?? string.Empty).Replace("'", "''"));
			return (CommonSrv.ExecuteScalarInt(sql) > 0);
		}
		internal static int Delete(string id)
		{
			string sql = string.Format("delete from {0} where Id = @Id", "NodeCommand");
			return CommonSrv.ExecuteNonQuery(sql, new Pair("@Id", id));
		}
		#endregion
    }
}
