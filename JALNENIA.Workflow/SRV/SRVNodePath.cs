/*
 * Static data-access helpers for node path records. They forward load, save, update and existence
 * checks to CommonSrv, and issue SQL for existence by id, single delete, and list delete through a
 * stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using JALNENIA.Common;
using LZTools.Dal;
namespace JALNENIA.SRV
{
    public class SRVNodePath {
		#region Converter
		/// <summary>
		/// Returns a fresh empty list whatever model is passed.
		/// </summary>
		internal static List<IIdentifiedBase> ToArray(DMN.DMNNodePath model)
		{
			return new List<IIdentifiedBase>();
		}
		internal static DMN.DMNNodePath FromArray(List<IIdentifiedBase> dmnList)
		{
			if (dmnList == null || dmnList.Count == 0) return null;
			return dmnList[0] as DMN.DMNNodePath;
		}
		#endregion
		#region CUD
		internal static int DeleteList(string idList)
		{
			string sql = "exec dbo.dt_delsel_NodePath @idlist";
			return CommonSrv.ExecuteNonQuery(sql, new Pair("@idlist", idList));
		}
		
		internal static DMN.DMNNodePath Load(string id)
		{
            // The key list names Id and the combination MessageId+NodeCode+TargetNode. How
            // LoadEntity applies these keys is decided inside CommonSrv.
            List<string> keys = new List<string>();
            keys.AddRange(new string[] { "Id", "MessageId+NodeCode+TargetNode" });
            
            return CommonSrv.LoadEntity(typeof(DMN.DMNNodePath), id, keys) as DMN.DMNNodePath;
		}
		
		internal static int Save(DMN.DMNNodePath dmn)
		{
            return CommonSrv.AddEntity(dmn);
		}
		
		internal static int Update(DMN.DMNNodePath dmn)
		{
            return CommonSrv.UpdateEntity(dmn);
		}
		
		internal static int SaveOrUpdate(DMN.DMNNodePath dmn)
		{
            return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMN.DMNNodePath dmn)
		{
            return CommonSrv.ExistsEntity(dmn);
		}
		internal static bool Exists(string id)
		{
			// A null id becomes empty and quotes are doubled; any count above zero means the
			// record exists.
			string sql = string.Format("select count(*) from {0} where Id = '{1}'", "NodePath", (id ?? string.Empty).Replace("'", "''"));
			return (CommonSrv.ExecuteScalarInt(sql) > 0);
		}
		internal static int Delete(string id)
		{
			string sql = string.Format("delete from {0} where Id = @Id", "NodePath");
			return CommonSrv.ExecuteNonQuery(sql, new Pair("@Id", id));
		}
		#endregion
    }
}
