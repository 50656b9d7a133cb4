using System;

namespace JALNENIA
{
    /// <summary>
    /// 按什么规则查找
    /// </summary>
    public enum FindEntityAction
    {
        /// <summary>
        /// 左右加入"%"模糊匹配
        /// </summary>
        Like,

        /// <summary>
        /// 相等
        /// </summary>
        Equal,

        /// <summary>
        /// 不相等
        /// </summary>
        NotEqual,

        /// <summary>
        /// 大于等于
        /// </summary>
        HighEqual,

        /// <summary>
        /// 小于等于
        /// </summary>
        LessEqual,

        /// <summary>
        /// 小于
        /// </summary>
        Less,

        /// <summary>
        /// 大于
        /// </summary>
        High,
        /// <summary>
        /// 类型匹配，如数据库中的类型
        /// </summary>
        Is
    }

    /// <summary>
    /// 与其他条件的关系
    /// </summary>
    public enum FindRelation
    {
        /// <summary>
        /// 并且
        /// </summary>
        And,

        /// <summary>
        /// 或者
        /// </summary>
        Or
    }

    /// <summary>
    /// 查找条件
    /// </summary>
    [Serializable]
    public class FindEntity : IEquatable<FindEntity>
    {
        private string _name;
        private string _value;
        /// <summary>
        /// Like is the default, so a condition built without an action reads its value with percent
        /// signs added.
        /// </summary>
        private FindEntityAction _action = FindEntityAction.Like;
        /// <summary>
        /// Conditions join with "and" unless another relation is given.
        /// </summary>
        private FindRelation _findRelation = FindRelation.And;

        /// <summary>
        /// Brackets default to empty strings so they can be concatenated without null checks.
        /// </summary>
        private string _startBracket = "";

        private string _endBracket = "";

        /// <summary>
        /// 查找条件
        /// </summary>
        public FindEntity()
        { }
        /// <summary>
        /// 查找条件
        /// </summary>
        /// <param name="pname">字段名称</param>
        /// <param name="pvalue">字段值</param>
        public FindEntity(string pname, string pvalue)
        {
            _name = pname;
            _value = pvalue;
        }

        /// <summary>
        /// 查找条件
        /// </summary>
        /// <param name="pname">字段名称</param>
        /// <param name="pvalue">字段值</param>
        /// <param name="startBracket">左括号</param>
        /// <param name="endBracket">右括号</param>
        public FindEntity(string pname, string pvalue, string startBracket, string endBracket)
            : this(pname, pvalue)
        {
            _startBracket = startBracket;
            _endBracket = endBracket;
        }

        /// <summary>
        /// 查找条件
        /// </summary>
        /// <param name="pname">字段名称</param>
        /// <param name="pvalue">字段值</param>
        /// <param name="act">查找条件</param>
        public FindEntity(string pname, string pvalue, FindEntityAction act)
            : this(pname, pvalue)
        {
            this._action = act;
        }

        /// <summary>
        /// 查找条件
        /// </summary>
        /// <param name="pname">字段名称</param>
        /// <param name="pvalue">字段值</param>
        /// <param name="act">查找条件</param>
        /// <param name="startBracket">左括号</param>
        /// <param name="endBracket">右括号</param>
        public FindEntity(string pname, string pvalue, FindEntityAction act, string startBracket, string endBracket)
            : this(pname, pvalue, startBracket, endBracket)
        {
            this._action = act;
        }


        /// <summary>
        /// 查找条件
        /// </summary>
        /// <param name="pname">字段名称</param>
        /// <param name="pvalue">字段值</param>
        /// <param name="act">查找条件</param>
        /// <param name="relation">与其他条件关系</param>
        public FindEntity(string pname, string pvalue, FindEntityAction act, FindRelation relation)
            : this(pname, pvalue, act)
        {
            this._findRelation = relation;
        }

        /// <summary>
        /// 查找条件
        /// </summary>
        /// <param name="pname">字段名称</param>
        /// <param name="pvalue">字段值</param>
        /// <param name="act">查找条件</param>
        /// <param name="relation">与其他条件关系</param>
        /// <param name="startBracket">左括号</param>
        /// <param name="endBracket">右括号</param>
        public FindEntity(string pname, string pvalue, FindEntityAction act, FindRelation relation, string startBracket, string endBracket)
            : this(pname, pvalue, act, startBracket, endBracket)
        {
            this._findRelation = relation;
        }

        /// <summary>
        /// 左括号
        /// </summary>
        public string StartBracket
        {
            get { return _startBracket; }
            set { _startBracket = value; }
        }

        /// <summary>
        /// 右括号
        /// </summary>
        public string EndBracket
        {
            get { return _endBracket; }
            set { _endBracket = value; }
        }


        /// <summary>
        /// 查找条件
        /// </summary>
        public FindRelation Relation
        {
            get { return _findRelation; }
            set { _findRelation = value; }
        }

        #region IEquatable<FindEntity> 成员

        /// <summary>
        /// 检测是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual bool Equals(FindEntity obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Compares Value through the getter, so for Like both sides are compared with the
            // percent signs added. Brackets are not part of equality.
            return (this.Name == obj.Name &&
                this.Value == obj.Value &&
                this.Relation == obj.Relation &&
                Action == obj.Action);
        }

        #endregion

        /// <summary>
        /// 检查是否相等
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The same instance is equal without further checks.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            if (obj == null ||
                !Object.ReferenceEquals(obj.GetType(), GetType())
                )
            {
                return false;
            }
            return this.Equals(obj as FindEntity);
        }

        /// <summary>
        /// 哈希码
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            int hash = 57;
            // Uses Value through the getter, like Equals. Brackets are excluded, matching Equals.
            // XOR binds looser than the additions, so the sum of the field hashes is XORed with 27
            // and 57.
            hash = 27 ^ hash ^
                (this._name == null ? 0 : this._name.GetHashCode()) +
                (this.Value == null ? 0 : this.Value.GetHashCode()) +
                this._action.GetHashCode() +
                this._findRelation.GetHashCode();
            return hash;
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// 字段值
        /// </summary>
        public string Value
        {
            get
            {
                if (this.Action == FindEntityAction.Like)
                {
                    // Like wraps the stored value in percent signs on every read, e.g. "abc"
                    // becomes "%abc%"; a null value gives "%%". The raw value is never exposed
                    // through this getter.
                    return "%" + this._value + "%";
                }
                return this._value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// 查找条件
        /// </summary>
        public FindEntityAction Action
        {
            get
            {
                return this._action;
            }
            set
            {
                if (!this._action.Equals(value))
                {
                    this._action = value;
                }
            }
        }

    }

    /// <summary>
    /// 查找条件工具类
    /// </summary>
    public class FindEntityTool
    {
        #region 查询对象QueryObject的辅助方法
        /// <summary>
        /// 查询对象转化为字符串
        /// </summary>
        /// <param name="act"></param>
        /// <returns></returns>
        public static string ToString(FindEntityAction act)
        {
            string result = "";
            // Like and any value without its own case give "like". HighEqual, LessEqual and Is
            // carry a trailing space, the others none.
            switch (act)
            {
                case FindEntityAction.Equal:
                    result = "=";
                    break;
                case FindEntityAction.High:
                    result = ">";
                    break;
                case FindEntityAction.Less:
                    result = "<";
                    break;
                case FindEntityAction.NotEqual:
                    result = "<>";
                    break;
                case FindEntityAction.HighEqual:
                    result = ">= ";
                    break;
                case FindEntityAction.LessEqual:
                    result = "<= ";
                    break;
                case FindEntityAction.Is:
                    result = "is ";
                    break;
                default:
                    result = "like";
                    break;
            }
            return result;
        }

        /// <summary>
        /// 查询关系转化为字符
        /// </summary>
        /// <param name="relation"></param>
        /// <returns></returns>
        public static string ToString(FindRelation relation)
        {
            string result = "";

            // Any value other than And or Or falls back to "and".
            switch (relation)
            {
                case FindRelation.And:
                    result = "and";
                    break;

                case FindRelation.Or:
                    result = "or";
                    break;

                default:
                    result = "and";
                    break;
            }

            return result;
        }
        #endregion
    }
}
