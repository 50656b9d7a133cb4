/*
 * Holds one LastOperate row: a message Id, a from-node and a to-node, a creation time and an
 * integer status. A new instance leaves the strings empty, sets Status to 0 and stamps CreateTime
 * with the local clock. Identity for hashing and equality is the base Id alone.
 */
using System;

namespace JALNENIA.DMN
{
	/// <summary>
    /// 最后一次操作记录
	/// </summary>
	[Serializable]
    [Class("LastOperate", "Id")]
	internal class DMNLastOperate : DMNNamedBase, IEquatable<DMNLastOperate>
	{

		#region Variables Declaration

        private string _messageId;
        private string _nodeFrom;
        private string _nodeTo;
        private DateTime _createTime;
        private int _status;

		#endregion

		#region Constructors

		public DMNLastOperate()
		{

            _messageId = string.Empty;
            _nodeFrom = string.Empty;
            _nodeTo = string.Empty;
            // DateTime.Now is the local time taken when the object is built, not when it is saved.
            // A record built well before saving keeps that earlier time unless CreateTime is set
            // again.
            _createTime = DateTime.Now;
            _status = 0;
		}

		#endregion

		#region Public Properties

        [Property("MessageId")]
        public virtual string MessageId
        {
            get { return _messageId; }
            set { _messageId = value;  }
        }

        [Property("NodeFrom")]
        public virtual string NodeFrom
        {
            get { return _nodeFrom; }
            set { _nodeFrom = value;  }
        }

        [Property("NodeTo")]
        public virtual string NodeTo
        {
            get { return _nodeTo; }
            set { _nodeTo = value;  }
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
        #endregion

        #region Method Override

        /// <summary>
        /// Gives 34 (27 ^ 57) XOR the Id hash, so equal Ids always produce equal hashes whatever
        /// the node or status values are.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 57;
            hash = 27 ^ hash ^ _id.GetHashCode();

            return hash;
        }
        public override bool Equals(object obj)
        {
            // Exact runtime type match is required, so instances of derived types never compare
            // equal through this overload.
            if (this == obj) return true;
            if ((obj == null) || (obj.GetType() != this.GetType()))
                return false;
            DMNLastOperate other = (DMNLastOperate)obj;
            return ((other != null) && _id == other.Id);
        }
        public virtual bool Equals(DMNLastOperate obj)
        {
            if (obj == this) return true;
            return ((obj != null) && _id == obj.Id);
        }



		#endregion

    }
}
