/*
 * Static NodeLayout data-access helpers built on CommonSrv. Load, insert, update and existence
 * checks by entity go through its entity methods. Existence by Id, single delete and list delete
 * send SQL for the NodeLayout table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LZTools.Dal;
using JALNENIA.DMN;


namespace JALNENIA.SRV
{
	public class SRVNodeLayout
    {

        internal static List<IIdentifiedBase> ToArray(DMNNodeLayout model)
        {
            // Ignores the model and always returns a new empty list.
            return new List<IIdentifiedBase>();
        }

        internal static DMNNodeLayout FromArray(List<IIdentifiedBase> dmnList)
        {
            if (dmnList == null || dmnList.Count == 0) return null;
            //返回对象
            return dmnList[0] as DMNNodeLayout;
        }
        internal static int DeleteList(string idList)
        {
            string strSql = "exec dbo.dt_delsel_NodeLayout @idlist";

            // Returns ExecuteNonQuery's result for the procedure call, with the id list passed as
            // a single string.
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

		//----------------------------------------------
		// 扩展的方法实现
		//----------------------------------------------

		internal static DMN.DMNNodeLayout Load(string id)
		{
			return CommonSrv.LoadEntity(typeof(DMNNodeLayout), id) as DMNNodeLayout;
		}

		internal static int Save(DMNNodeLayout dmn)
		{
			return CommonSrv.AddEntity(dmn);
		}

		internal static int Update(DMNNodeLayout dmn)
		{
			return CommonSrv.UpdateEntity(dmn);
		}

		internal static int SaveOrUpdate(DMNNodeLayout dmn)
		{
			return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMNNodeLayout dmn)
		{
			return CommonSrv.ExistsEntity(dmn);
		}

		internal static bool Exists(string id)
		{
			// Null becomes empty and single quotes are doubled before the id is placed inside the
			// quoted literal. A count above zero returns true.
			string strSql = string.Format(
				"select count(*) from {0} where Id = '{1}'",
				"NodeLayout", (id ?? string.Empty).Replace("'", "''"));
			return CommonSrv.ExecuteScalarInt(strSql) > 0;
		}

		internal static int Delete(string id)
		{
			string strSql = string.Format(
				"delete from {0} where Id = @Id",
                "NodeLayout"
				);
			return CommonSrv.ExecuteNonQuery(strSql,
				new Pair("@Id", id));
		}
		
	}
}
