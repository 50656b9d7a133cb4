/*
 * Provides static data-access helpers for Messages records and the rows tied to a message. Each
 * list loader asks CommonSrv for all entities of one DMN type matching a MessageId key. It casts
 * each result to that type and sets HasLoaded on it before returning a new list. Load does the
 * same for a single message. The rest delegate to CommonSrv or run a stored procedure for batch
 * delete.
 */
using System;
using System.Collections.Generic;
using JALNENIA.DMN;
using LZTools.Dal;
namespace JALNENIA.SRV
{
   public class SRVMessages
    {
        /// <summary>
        /// Returns a new empty list whatever the model holds, so callers get no child entities from
        /// it.
        /// </summary>
        internal static List<IIdentifiedBase> ToArray(DMNMessages model)
        {
            return new List<IIdentifiedBase>();
        }

        /// <summary>
        /// Null or empty input gives null. Otherwise only the first element is used, and it yields
        /// null if it is not a DMNMessages.
        /// </summary>
        internal static DMNMessages FromArray(List<IIdentifiedBase> dmnList)
        {
            if (dmnList == null || dmnList.Count == 0) return null;
            return dmnList[0] as DMNMessages;
        }

        internal static List<DMNNodeLayout> LoadNodeLayout(string messageId)
        {
            List<DMNNodeLayout> list = new List<DMNNodeLayout>();
            List<IIdentifiedBase> ib = CommonSrv.LoadEntityFKList("MessageId", messageId, typeof(DMNNodeLayout));
            // The foreach casts each element explicitly, so an entity of any other type in the
            // result throws InvalidCastException. An empty result yields an empty list, never
            // null; the same holds for the loaders below.
            foreach (DMNNodeLayout dmn in ib)
            {
                dmn.HasLoaded = true;
                list.Add(dmn);
            }
            return list;
        }

        internal static List<DMNMessageHandle> LoadMessageHandle(string messageId)
        {
            List<DMNMessageHandle> list = new List<DMNMessageHandle>();
            List<IIdentifiedBase> ib = CommonSrv.LoadEntityFKList("MessageId", messageId, typeof(DMNMessageHandle));
            foreach (DMNMessageHandle dmn in ib)
            {
                dmn.HasLoaded = true;
                list.Add(dmn);
            }
            return list;
        }

        internal static List<DMNNodePath> LoadNodePath(string messageId)
        {
            List<DMNNodePath> list = new List<DMNNodePath>();
            List<IIdentifiedBase> ib = CommonSrv.LoadEntityFKList("MessageId", messageId, typeof(DMNNodePath));
            foreach (DMNNodePath dmn in ib)
            {
                dmn.HasLoaded = true;
                list.Add(dmn);
            }
            return list;
        }

        /// <summary>
        /// Passes the composite key name with the two values joined without a separator, e.g.
        /// messageId "M1" and nodeCode "N2" give "M1N2".
        /// </summary>
        internal static List<DMNNodePath> LoadNodePath(string messageId, string nodeCode)
        {
            List<DMNNodePath> list = new List<DMNNodePath>();
            List<IIdentifiedBase> ib = CommonSrv.LoadEntityFKList("MessageId+NodeCode", messageId + nodeCode, typeof(DMNNodePath));
            foreach (DMNNodePath dmn in ib)
            {
                dmn.HasLoaded = true;
                list.Add(dmn);
            }
            return list;
        }

        internal static List<DMNNodes> LoadNodes(string messageId)
        {
            List<DMNNodes> list = new List<DMNNodes>();
            List<IIdentifiedBase> ib = CommonSrv.LoadEntityFKList("MessageId", messageId, typeof(DMNNodes));
            foreach (DMNNodes dmn in ib)
            {
                dmn.HasLoaded = true;
                list.Add(dmn);
            }
            return list;
        }

        internal static List<DMNWorkflowHistory> LoadWorkflowHistory(string messageId)
        {
            List<DMNWorkflowHistory> list = new List<DMNWorkflowHistory>();
            List<IIdentifiedBase> ib = CommonSrv.LoadEntityFKList("MessageId", messageId, typeof(DMNWorkflowHistory));
            foreach (DMNWorkflowHistory dmn in ib)
            {
                dmn.HasLoaded = true;
                list.Add(dmn);
            }
            return list;
        }

        internal static int DeleteList(string idList)
        {
            string strSql = "exec dbo.dt_delsel_Messages @idlist";
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@idlist", idList));
        }

        /// <summary>
        /// Sets HasLoaded on the returned entity, as the list loaders do for each row.
        /// </summary>
        internal static DMNMessages Load(string id)
        {
            DMNMessages dmn = CommonSrv.LoadEntity(typeof(DMNMessages), id) as DMNMessages;
            dmn.HasLoaded = true;
            return dmn;
        }

        internal static int Save(DMNMessages dmn)
        {
            return CommonSrv.AddEntity(dmn);
        }

        internal static int Update(DMNMessages dmn)
        {
            return CommonSrv.UpdateEntity(dmn);
        }

        internal static int SaveOrUpdate(DMNMessages dmn)
        {
            return CommonSrv.SaveOrUpdate(dmn);
        }

        internal static bool Exists(DMNMessages dmn)
        {
            return CommonSrv.ExistsEntity(dmn);
        }

        /// <summary>
        /// Counts rows in Messages with this Id; null becomes empty and single quotes are doubled
        /// before inlining.
        /// </summary>
        internal static bool Exists(string id)
        {
            string strSql = string.Format(@"select count(*) from {0} where Id = '{1}'", "Messages", (id ?? string.Empty).Replace("'", "''"));
            return CommonSrv.ExecuteScalarInt(strSql) > 0;
        }

        /// <summary>
        /// Deletes by Id through a parameter rather than inlined text.
        /// </summary>
        internal static int Delete(string id)
        {
            string strSql = string.Format(@"delete from {0} where Id = @Id", "Messages");
            return CommonSrv.ExecuteNonQuery(strSql, new Pair("@Id", id));
        }
    }

}
