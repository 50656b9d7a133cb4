/*
 * Static NodeAction data-access helpers built on CommonSrv. Besides load, insert, update,
 * existence checks and deletes by Id, the class can fetch the single action for a message and
 * node-code pair. That fetch turns the query row into a DMNNodeAction with DataRow2DMN.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LZTools.Dal;
using JALNENIA.DMN;


namespace JALNENIA.SRV
{
	public class SRVNodeAction
    {

        internal static List<IIdentifiedBase> ToArray(DMNNodeAction model)
        {
            return new List<IIdentifiedBase>();
        }

        internal static DMNNodeAction FromArray(List<IIdentifiedBase> dmnList)
        {
            // Null or empty input gives null. Extra elements are ignored, and a first element of
            // another type also gives null.
            if (dmnList == null || dmnList.Count == 0) return null;
            //返回对象
            return dmnList[0] as DMNNodeAction;
        }
        internal static int DeleteList(string idList)
        {
            string strSql = "exec dbo.dt_delsel_NodeAction @idlist";

            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

		//----------------------------------------------
		// 扩展的方法实现
		//----------------------------------------------

		internal static DMN.DMNNodeAction Load(string id)
		{
			return CommonSrv.LoadEntity(typeof(DMNNodeAction), id) as DMNNodeAction;
		}

        internal static DMN.DMNNodeAction Load(string messageId, string nodeCode)
        {
            // Both keys are written into the text with quotes doubled and null treated as empty.
            // For example, messageId m1 and nodeCode n'2 give where messageid = 'm1' and nodeCode
            // = 'n''2'.
            DataTable dt = CommonSrv.ExecuteQuery(string.Format("select * from NodeAction where messageid = '{0}' and nodeCode = '{1}'",
                (messageId ?? string.Empty).Replace("'", "''"), (nodeCode ?? string.Empty).Replace("'", "''")));

            DMNNodeAction dmn = null; 
            // A null table or zero rows gives null. More than one matching row throws instead of
            // picking one, so callers depend on each message and node pair being unique.
            if (dt != null && dt.Rows.Count > 0)
            {

                if (dt.Rows.Count > 1)
                    throw new Exception("期望只有一条数据，但是找到了多条数据！");

                dmn = CommonSrv.DataRow2DMN(dt.Rows[0], typeof(DMNNodeAction)) as DMNNodeAction;
            }
          
            return dmn;
        }

		internal static int Save(DMNNodeAction dmn)
		{
			return CommonSrv.AddEntity(dmn);
		}

		internal static int Update(DMNNodeAction dmn)
		{
			return CommonSrv.UpdateEntity(dmn);
		}

		internal static int SaveOrUpdate(DMNNodeAction dmn)
		{
			return CommonSrv.SaveOrUpdate(dmn);
		}

		internal static bool Exists(DMNNodeAction dmn)
		{
			return CommonSrv.ExistsEntity(dmn);
		}

		internal static bool Exists(string id)
		{
			string strSql = string.Format(
				"select count(*) from {0} where Id = '{1}'",
				"NodeAction", (id ?? string.Empty).Replace("'", "''"));
			return CommonSrv.ExecuteScalarInt(strSql) > 0;
		}

		internal static int Delete(string id)
		{
			// The table name is formatted into the text, but the id is bound as the @Id parameter,
			// so it needs no quote doubling, unlike in Exists.
			string strSql = string.Format(
				"delete from {0} where Id = @Id",
                "NodeAction"
				);
			return CommonSrv.ExecuteNonQuery(strSql,
				new Pair("@Id", id));
		}
		
	}
}
