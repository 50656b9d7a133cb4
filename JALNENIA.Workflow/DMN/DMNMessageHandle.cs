/*
 * Holds one MessageHandle row linking a message Id and node code to a user Id, with a creation
 * time, an integer status and an EntrustBy string. All strings start empty, CreateTime starts at
 * the local time of construction and Status starts at 0. Hashing and both Equals overloads look at
 * the base Id only, so the other columns can change without affecting set or dictionary
 * membership.
 */
using System;
using System.Collections.Generic;

namespace JALNENIA.DMN
{
	/// <summary>
    /// 消息处理人
	/// </summary>
	[Serializable]
    [Class("MessageHandle", "Id")]
	internal class DMNMessageHandle : DMNNamedBase, IEquatable<DMNMessageHandle>
	{

		#region Variables Declaration

        private string _messageId;
        private string _nodeCode;
        private string _userId;
        private DateTime _createTime;
        private int _status;
        private string _entrustBy;

        #endregion

		#region Constructors

		public DMNMessageHandle()
		{

            _messageId = string.Empty;
            _nodeCode = string.Empty;
            _userId = string.Empty;
            _createTime = DateTime.Now;
            _status = 0;
            // Because of this default, an EntrustBy that was never set is held as an empty string
            // rather than null, unless a caller assigns null.
            _entrustBy = string.Empty;
		}

		#endregion

		#region Public Properties

        [Property("MessageId")]
        public virtual string MessageId
        {
            get { return _messageId; }
            set { _messageId = value;  }
        }

        [Property("NodeCode")]
        public virtual string NodeCode
        {
            get { return _nodeCode; }
            set { _nodeCode = value;  }
        }

        [Property("UserId")]
        public virtual string UserId
        {
            get { return _userId; }
            set { _userId = value;  }
        }

        [Property("CreateTime")]
        public virtual DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value;  }
        }

        [Property("Status")]
        public virtual int Status
        {
            get { return _status; }
            set { _status = value;  }
        }

        [Property("EntrustBy")]
        public virtual string EntrustBy
        {
            get { return _entrustBy; }
            set { _entrustBy = value;  }
        }
        #endregion



        #region Method Override
        /// <summary>
        /// Unlike DMNMessages, this entity keeps no child lists, so the base list is passed back
        /// without additions.
        /// </summary>
        public override List<IIdentifiedBase> ToArray()
        {
            return base.ToArray();
        }
        public override int GetHashCode()
        {
            // With 27 ^ 57 = 34, an Id whose hash is 1 yields 35. Only the Id contributes.
            int hash = 57;
            hash = 27 ^ hash ^ _id.GetHashCode();

            return hash;
        }
        public override bool Equals(object obj)
        {
            // Reference equality returns true at once. Null or any other runtime type, including a
            // subclass, returns false before the Ids are compared.
            if (this == obj) return true;
            if ((obj == null) || (obj.GetType() != this.GetType()))
                return false;
            DMNMessageHandle other = (DMNMessageHandle)obj;
            return ((other != null) && _id == other.Id);
        }
        public virtual bool Equals(DMNMessageHandle obj)
        {
            if (obj == this) return true;
            return ((obj != null) && _id == obj.Id);
        }
		#endregion

    }//end class

}//end namespace
