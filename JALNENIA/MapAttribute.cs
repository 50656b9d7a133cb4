/*
 * Defines attributes that map classes and members to stored names. MapAttribute holds the name;
 * PropertyAttribute adds PersistentType flags for properties and fields; ClassAttribute adds a
 * primary key name for classes. FieldName and TableName both return the MapName given to the base
 * constructor, and AllowLoad and IsPersistent derive booleans from the flags.
 */
using System;

namespace JALNENIA
{
    /// <summary>
    /// 映射属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class 
        | AttributeTargets.Property | AttributeTargets.Field)]
    public class MapAttribute : Attribute
    {
        private string _mapName;

        /// <summary>
        /// 映射属性
        /// </summary>
        /// <param name="mapName">映射名称</param>
        public MapAttribute(string mapName)
        {
            _mapName = mapName;
        }

        /// <summary>
        /// 关系名称
        /// </summary>
        public string MapName
        {
            get
            {
                return _mapName;
            }
        }
    }

    /// <summary>
    /// 属性持久化属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyAttribute : MapAttribute
    {
        /// <summary>
        /// Bit flags from PersistentType, where Load is 1 and Save is 2.
        /// </summary>
        private PersistentType _persistentType;

        /// <summary>
        /// 属性持久化属性
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        public PropertyAttribute(string fieldName)
            : this(fieldName, true)
        {
        }

        /// <summary>
        /// 属性持久化属性
        /// </summary>
        /// <param name="isPersistent">是否持久化</param>
        public PropertyAttribute(bool isPersistent)
            : this(string.Empty, isPersistent)
        {
        }

        /// <summary>
        /// 属性持久化属性
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="persistentType">持久化类型</param>
        public PropertyAttribute(string fieldName, PersistentType persistentType)
            : base(fieldName)
        {
            // Stores the type as given, so Load or Save alone can be set here, unlike through the
            // bool constructors.
            _persistentType = persistentType;
        }

        /// <summary>
        /// 属性持久化属性
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="isPersistent">是否持久</param>
        public PropertyAttribute(string fieldName, bool isPersistent)
            : base(fieldName)
        {
            // True maps to LoadAndSave (3) and false to None (0); the PropertyAttribute(bool)
            // constructor reaches here with string.Empty as the field name.
            _persistentType = isPersistent ? PersistentType.LoadAndSave : PersistentType.None;
        }

        /// <summary>
        /// 持久化类型
        /// </summary>
        public PersistentType Persistent
        {
            get { return _persistentType; }
        }

        /// <summary>
        /// 允许加载类型
        /// </summary>
        public bool AllowLoad
        {
            get
            {
                // Tests the Load bit: LoadAndSave gives 3 & 1 = 1, so true; Save gives 2 & 1 = 0,
                // so false.
                return (_persistentType & PersistentType.Load) > 0;
            }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        public string FieldName
        {
            get
            {
                return this.MapName;
            }
        }

        /// <summary>
        /// 是否持久化属性
        /// </summary>
        public bool IsPersistent
        {
            get
            {
                // Exact comparison, so Load or Save alone gives false; only LoadAndSave (3) counts
                // as persistent.
                return _persistentType == PersistentType.LoadAndSave;
            }
        }
    }

    /// <summary>
    /// 类持久化属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassAttribute : MapAttribute
    {
        /// <summary>
        /// Stays empty unless the two-argument constructor sets it.
        /// </summary>
        private string _pk = "";

        /// <summary>
        /// 类持久化属性
        /// </summary>
        /// <param name="tableName">表名</param>
        public ClassAttribute(string tableName)
            : base(tableName)
        {
        }

        /// <summary>
        /// 类持久化属性
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="pk">主键</param>
        public ClassAttribute(string tableName, string pk)
            : base(tableName)
        {
            _pk = pk;
        }

        /// <summary>
        /// 主键
        /// </summary>
        public string PK
        {
            get
            {
                return _pk;
            }
        }

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get
            {
                // Returns the tableName passed to the base constructor.
                return this.MapName;
            }
        }
    }
}
