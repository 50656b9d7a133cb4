/*
 * Static MessageHandle data-access helpers that pass the work to CommonSrv. Load, insert, update
 * and existence checks by entity use its entity methods. Existence by Id and the two deletes send
 * SQL text for the MessageHandle table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LZTools.Dal;
using JALNENIA.DMN;


namespace JALNENIA.SRV
{
	public class SRVMessageHandle
    {

        internal static List<IIdentifiedBase> ToArray(DMNMessageHandle model)
        {
            return new List<IIdentifiedBase>();
        }

        internal static DMNMessageHandle FromArray(List<IIdentifiedBase> dmnList)
        {
            // Null or empty input gives null. Otherwise only the first element is used, and 'as'
            // yields null if it is not a DMNMessageHandle.
            if (dmnList == null || dmnList.Count == 0) return null;
            //返回对象
            return dmnList[0] as DMNMessageHandle;
        }
        internal static int DeleteList(string idList)
        {
            // The whole id list travels to the procedure as one @idlist string parameter, and the
            // method returns whatever ExecuteNonQuery reports.
            string strSql = "exec dbo.dt_delsel_MessageHandle @idlist";

            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

		//----------------------------------------------
		// 扩展的方法实现
		//----------------------------------------------

		internal static DMN.DMNMessageHandle Load(string id)
		{
			return CommonSrv.LoadEntity(typeof(DMNMessageHandle), id) as DMNMessageHandle;
		}

		internal static int Save(DMNMessageHandle dmn)
		{
			return CommonSrv.AddEntity(dmn);
		}

		internal static int Update(DMNMessageHandle dmn)
		{
			return CommonSrv.UpdateEntity(dmn);
		}

		internal static int SaveOrUpdate(DMNMessageHandle dmn)
		{
			return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMNMessageHandle dmn)
		{
			return CommonSrv.ExistsEntity(dmn);
		}

		internal static bool Exists(string id)
		{
			// The id is written into the SQL text with single quotes doubled and null treated as
			// empty, so O'Neil becomes 'O''Neil'. Any count above zero means the row exists.
			string strSql = string.Format(
				"select count(*) from {0} where Id = '{1}'",
				"MessageHandle", (id ?? string.Empty).Replace("'", "''"));
			return CommonSrv.ExecuteScalarInt(strSql) > 0;
		}

		internal static int Delete(string id)
		{
			string strSql = string.Format(
				"delete from {0} where Id = @Id",
                "MessageHandle"
				);
			return CommonSrv.ExecuteNonQuery(strSql,
				new Pair("@Id", id));
		}
		
	}
}
