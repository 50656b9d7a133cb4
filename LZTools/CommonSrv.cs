/*
 * Runs parameterized SQL and maps entity classes to rows by reading ClassAttribute and
 * PropertyAttribute through reflection. Every call goes through Execute, which opens a new
 * connection for each statement from the two static settings, so both must be set before the first
 * call. Loading builds a where clause from key lists, reads the rows into a DataTable and turns
 * each row into an instance of the requested type. Saving collects the properties flagged for
 * saving and writes them as numbered parameters @p0, @p1 and so on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using JALNENIA;

namespace LZTools.Dal
{
    /// <summary>
    /// 通用数据访问：执行SQL，按映射属性读写实体
    /// </summary>
    public static class CommonSrv
    {
        /// <summary>
        /// 数据库提供程序，由使用本库的程序在启动时设置
        /// </summary>
        public static DbProviderFactory ProviderFactory { get; set; }

        /// <summary>
        /// 数据库连接字符串，由使用本库的程序在启动时设置
        /// </summary>
        public static string ConnectionString { get; set; }

        #region 执行SQL

        /// <summary>
        /// 打开连接，建立带参数的命令并执行
        /// </summary>
        private static T Execute<T>(string sql, Pair[] paras, Func<DbCommand, T> run)
        {
            // Connection and command are disposed as soon as run returns, so run must finish all
            // reading itself; ExecuteQuery does this by loading the reader into a table inside
            // run.
            using (DbConnection conn = ProviderFactory.CreateConnection())
            using (DbCommand cmd = ProviderFactory.CreateCommand())
            {
                conn.ConnectionString = ConnectionString;
                conn.Open();
                cmd.Connection = conn;
                cmd.CommandText = sql;
                foreach (Pair p in paras)
                {
                    DbParameter para = cmd.CreateParameter();
                    para.ParameterName = p.Name;
                    // A null Value becomes DBNull.Value, which is how ADO.NET sends SQL NULL.
                    para.Value = p.Value ?? DBNull.Value;
                    cmd.Parameters.Add(para);
                }
                return run(cmd);
            }
        }

        /// <summary>
        /// 执行SQL，返回影响的记录数
        /// </summary>
        public static int ExecuteNonQuery(string sql, params Pair[] paras)
        {
            return Execute(sql, paras, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// 返回第一行第一列的整数，没有记录或为NULL时返回0
        /// </summary>
        public static int ExecuteScalarInt(string sql, params Pair[] paras)
        {
            object value = Execute(sql, paras, cmd => cmd.ExecuteScalar());
            // Example: count(*) returning 3 gives 3. An empty result (null) and a NULL cell both
            // give 0, so callers cannot tell "no row" from a real 0.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// 返回第一行第一列的字符串，没有记录或为NULL时返回空串
        /// </summary>
        public static string ExecuteScalarStr(string sql, params Pair[] paras)
        {
            object value = Execute(sql, paras, cmd => cmd.ExecuteScalar());
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
        }

        /// <summary>
        /// 执行查询，返回结果表
        /// </summary>
        public static DataTable ExecuteQuery(string sql, params Pair[] paras)
        {
            return Execute(sql, paras, cmd =>
            {
                // 视图和连接查询的结果不按数据库的主键约束检查
                DataSet ds = new DataSet { EnforceConstraints = false };
                DataTable dt = ds.Tables.Add();
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    // Load reads every row before the reader and then the connection are disposed,
                    // so the returned table stays usable after Execute returns.
                    dt.Load(reader);
                }
                return dt;
            });
        }

        #endregion

        #region 实体映射

        /// <summary>
        /// 实体类映射的表
        /// </summary>
        private static ClassAttribute ClassOf(Type type)
        {
            // Gives null for a type without ClassAttribute, inherited attributes included. Every
            // caller dereferences the result at once, so entity types must carry the attribute.
            return (ClassAttribute)Attribute.GetCustomAttribute(type, typeof(ClassAttribute));
        }

        private static string Bracket(string name)
        {
            // Wraps an identifier in T-SQL square brackets; for example, Title gives [Title].
            return "[" + name + "]";
        }

        /// <summary>
        /// 映射到字段的属性，取最末派生声明上的映射属性
        /// </summary>
        private static IEnumerable<KeyValuePair<PropertyInfo, PropertyAttribute>> Columns(Type type)
        {
            // A property counts only if its attribute has a non-empty FieldName. Because inherit
            // is false, an override that does not repeat the attribute is not mapped, even when
            // the base property has it.
            foreach (PropertyInfo prop in type.GetProperties())
            {
                PropertyAttribute attr = prop.GetCustomAttribute<PropertyAttribute>(false);
                if (attr != null && !string.IsNullOrEmpty(attr.FieldName))
                    yield return new KeyValuePair<PropertyInfo, PropertyAttribute>(prop, attr);
            }
        }

        /// <summary>
        /// 需要保存的字段和值
        /// </summary>
        private static List<Pair> SavedColumns(IIdentifiedBase dmn)
        {
            // Only properties whose Persistent flags include Save are written. Their current
            // values are read, so a null property is stored as SQL NULL.
            return Columns(dmn.GetType())
                .Where(c => (c.Value.Persistent & PersistentType.Save) != 0)
                .Select(c => new Pair(c.Value.FieldName, c.Key.GetValue(dmn)))
                .ToList();
        }

        /// <summary>
        /// 按键列表查找实体，A+B 表示两个字段值相连，任一键等于值即匹配
        /// </summary>
        private static List<IIdentifiedBase> Find(Type type, IEnumerable<string> keys, string value)
        {
            // Example: keys ["Id", "Code+Name"] give CONCAT([Id])=@key or
            // CONCAT([Code],[Name])=@key. With value "ab", a row with Code 'a' and Name 'b'
            // matches. All keys share the single @key parameter.
            string where = string.Join(" or ", keys.Select(k => "CONCAT(" + string.Join(",", k.Split('+').Select(Bracket)) + ")=@key"));
            DataTable dt = ExecuteQuery("select * from " + Bracket(ClassOf(type).TableName) + " where " + where, new Pair("@key", value));
            return DataTable2DMNList(dt, type);
        }

        /// <summary>
        /// 按主键加载实体，没有记录时返回null
        /// </summary>
        public static IIdentifiedBase LoadEntity(Type type, string id)
        {
            return LoadEntity(type, id, new List<string> { ClassOf(type).PK });
        }

        /// <summary>
        /// 按键列表加载实体，没有记录时返回null
        /// </summary>
        public static IIdentifiedBase LoadEntity(Type type, string id, List<string> keys)
        {
            // When several rows match, FirstOrDefault takes whichever the database returned first,
            // since the query has no order by.
            return Find(type, keys, id).FirstOrDefault();
        }

        /// <summary>
        /// 按外键加载第一个实体，没有记录时返回null
        /// </summary>
        public static IIdentifiedBase LoadEntityFK(string fk, string value, Type type)
        {
            return LoadEntity(type, value, new List<string> { fk });
        }

        /// <summary>
        /// 按外键加载实体列表
        /// </summary>
        public static List<IIdentifiedBase> LoadEntityFKList(string fk, string value, Type type)
        {
            return Find(type, new[] { fk }, value);
        }

        /// <summary>
        /// 添加实体
        /// </summary>
        public static int AddEntity(IIdentifiedBase dmn)
        {
            List<Pair> cols = SavedColumns(dmn);
            // Example: saved columns Title and Status give insert into [T] ([Title],[Status])
            // values (@p0,@p1). Both Selects number the columns by position, so each name lines up
            // with its value.
            string sql = string.Format("insert into {0} ({1}) values ({2})", Bracket(ClassOf(dmn.GetType()).TableName),
                string.Join(",", cols.Select(c => Bracket(c.Name))), string.Join(",", cols.Select((c, i) => "@p" + i)));
            return ExecuteNonQuery(sql, cols.Select((c, i) => new Pair("@p" + i, c.Value)).ToArray());
        }

        /// <summary>
        /// 按主键更新实体
        /// </summary>
        public static int UpdateEntity(IIdentifiedBase dmn)
        {
            ClassAttribute cls = ClassOf(dmn.GetType());
            List<Pair> cols = SavedColumns(dmn);
            // Example: update [T] set [Title]=@p0,[Status]=@p1 where [Id]=@key. Here @key comes
            // from dmn.Id, not from a mapped property, and the result is 0 when no row has that
            // key.
            string sql = string.Format("update {0} set {1} where {2}=@key", Bracket(cls.TableName),
                string.Join(",", cols.Select((c, i) => Bracket(c.Name) + "=@p" + i)), Bracket(cls.PK));
            List<Pair> paras = cols.Select((c, i) => new Pair("@p" + i, c.Value)).ToList();
            paras.Add(new Pair("@key", dmn.Id));
            return ExecuteNonQuery(sql, paras.ToArray());
        }

        /// <summary>
        /// 存在时更新，否则添加
        /// </summary>
        public static int SaveOrUpdate(IIdentifiedBase dmn)
        {
            // Existence is decided by the primary key column against dmn.Id. A null Id compares as
            // unknown and counts 0, so such an entity is always added.
            return ExistsEntity(dmn) ? UpdateEntity(dmn) : AddEntity(dmn);
        }

        /// <summary>
        /// 按主键检查实体是否存在
        /// </summary>
        public static bool ExistsEntity(IIdentifiedBase dmn)
        {
            ClassAttribute cls = ClassOf(dmn.GetType());
            return ExecuteScalarInt("select count(*) from " + Bracket(cls.TableName) + " where " + Bracket(cls.PK) + "=@key",
                new Pair("@key", dmn.Id)) > 0;
        }

        /// <summary>
        /// 数据行转为实体，只读取允许加载的字段
        /// </summary>
        public static IIdentifiedBase DataRow2DMN(DataRow row, Type type)
        {
            // The type needs a public parameterless constructor and must implement
            // IIdentifiedBase; otherwise CreateInstance or the cast throws.
            IIdentifiedBase dmn = (IIdentifiedBase)Activator.CreateInstance(type);
            foreach (KeyValuePair<PropertyInfo, PropertyAttribute> col in Columns(type))
            {
                string field = col.Value.FieldName;
                // A mapped property keeps its default when AllowLoad is false, when the column is
                // absent from the result, or when the cell is NULL. ChangeType converts the cell
                // to the property type (a long 5 into an int property) and throws when it cannot.
                if (col.Value.AllowLoad && row.Table.Columns.Contains(field) && row[field] != DBNull.Value)
                    col.Key.SetValue(dmn, Convert.ChangeType(row[field], col.Key.PropertyType));
            }
            return dmn;
        }

        /// <summary>
        /// 数据表转为实体列表
        /// </summary>
        public static List<IIdentifiedBase> DataTable2DMNList(DataTable dt, Type type)
        {
            // Rows keep table order; an empty table gives an empty list, not null.
            return dt.Rows.Cast<DataRow>().Select(row => DataRow2DMN(row, type)).ToList();
        }

        #endregion
    }
}
