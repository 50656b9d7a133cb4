/*
 * Holds one row for the Find_Fields table, which the Class attribute pairs with Id, and each
 * mapped property names its column through a Property attribute. All strings start empty, so a
 * fresh instance returns no nulls. Hashing and both Equals overloads use only the base Id, so two
 * instances with the same Id count as one key in a set or dictionary whatever their other fields
 * hold.
 */
using System;
using System.Collections.Generic;


namespace JALNENIA.DMN
{
	/// <summary>
    /// 创建查询所使用的索引字段
	/// </summary>
	[Serializable]
    [Class("Find_Fields", "Id")]
	public class DMNFindFields : DMNNamedBase, IEquatable<DMNFindFields>
	{

		#region Variables Declaration

        private string _commandId;
        private string _tableName;
        private string _fields;
        private string _name;
        private string _comment;
        private string _nodeCode;

		#endregion

		#region Constructors

		/// <summary>
		/// Each string starts as string.Empty rather than null, so code reading a new, unfilled
		/// instance can use the values directly.
		/// </summary>
		public DMNFindFields()
		{

            _commandId = string.Empty;
            _tableName = string.Empty;
            _fields = string.Empty;
            _name = string.Empty;
            _comment = string.Empty;
            _nodeCode = string.Empty;
		}

		#endregion

		#region Public Properties

        [Property("CommandId")]
        public virtual string CommandId
        {
            get { return _commandId; }
            set { _commandId = value;  }
        }

        /// <summary>
        /// None keeps NodeCode out of the table, so its value is lost on save and reload.
        /// It is also not virtual, unlike the mapped members.
        /// </summary>
        [Property("NodeCode",PersistentType.None)]
        public string NodeCode
        {
            get { return _nodeCode; }
            set { _nodeCode = value; }
        }

        [Property("TableName")]
        public virtual string TableName
        {
            get { return _tableName; }
            set { _tableName = value;  }
        }

        [Property("Fields")]
        public virtual string Fields
        {
            get { return _fields; }
            set { _fields = value;  }
        }

        [Property("Name")]
        public virtual string Name
        {
            get { return _name; }
            set { _name = value;  }
        }

        [Property("Comment")]
        public virtual string Comment
        {
            get { return _comment; }
            set { _comment = value;  }
        }
        #endregion

        #region Method Override
        /// <summary>
        /// Adds nothing of its own: the base list is returned as is, with no child records appended
        /// the way DMNMessages does.
        /// </summary>
        public override List<IIdentifiedBase> ToArray()
        {
            return base.ToArray();
        }
        /// <summary>
        /// Mixes the base Id's hash with two constants: 27 ^ 57 is 34, so the result is 34 XOR the
        /// Id hash. No other field takes part, so the hash stays the same while they change.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 57;
            hash = 27 ^ hash ^ _id.GetHashCode();

            return hash;
        }
        public override bool Equals(object obj)
        {
            // Reference check first. After that the runtime types must match exactly, so a
            // subclass instance never equals a DMNFindFields with the same Id through this
            // overload.
            if (this == obj) return true;
            if ((obj == null) || (obj.GetType() != this.GetType()))
                return false;
            DMNFindFields other = (DMNFindFields)obj;
            return ((other != null) && _id == other.Id);
        }
        /// <summary>
        /// The typed form used through IEquatable compares only the Ids and does not repeat the
        /// exact runtime-type test of the object overload.
        /// </summary>
        public virtual bool Equals(DMNFindFields obj)
        {
            if (obj == this) return true;
            return ((obj != null) && _id == obj.Id);
        }
		#endregion

    }
}
