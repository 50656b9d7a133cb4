/*
 * Holds one Messages row together with four in-memory lists of related records: handles, node
 * layouts, node paths and nodes. The scalar columns carry Property attributes, while the child
 * lists are plain public fields without them. ToArray is where the children join the parent's own
 * list, and only records marked as loaded are added. Construction sets every string empty, Status
 * and IsTemplate to 0, and all three DateTime fields to the local construction time. Equality and
 * hashing use only the base Id, so child contents never affect them.
 */
using System;
using System.Collections.Generic;

namespace JALNENIA.DMN
{
	/// <summary>
    /// 消息
	/// </summary>
	[Serializable]
    [Class("Messages", "Id")]
	internal class DMNMessages : DMNNamedBase, IEquatable<DMNMessages>
	{

		#region Variables Declaration

        private string _title;
        private DateTime _createTime;
        private DateTime _finishTime;
        /// <summary>
        /// TimeLimit is held as text, separate from the DateTime FinishTimeExpected. Nothing in
        /// this class converts one into the other.
        /// </summary>
        private string _timeLimit;
        private DateTime _finishTimeExpected;
        private string _issuedBy;
        private string _note;
        private string _initNode;
        private int _status;
        /// <summary>
        /// An int rather than a bool, defaulting to 0. Nothing in this class interprets its values.
        /// </summary>
        private int _isTemplate;
        private string _type;
        private string _typeKey;
        private string _helper;
        private string _fromTemplate;
        private string _dataSourceID;

		#endregion

		#region Constructors

		public DMNMessages()
		{

            _title = string.Empty;
            _createTime = DateTime.Now;
            // FinishTime and FinishTimeExpected also default to the construction time, so a new
            // message already shows a finish time equal to its creation time until a caller sets
            // them.
            _finishTime = DateTime.Now;
            _timeLimit = string.Empty;
            _finishTimeExpected = DateTime.Now;
            _issuedBy = string.Empty;
            _note = string.Empty;
            _initNode = string.Empty;
            _status = 0;
            _isTemplate = 0;
            _type = string.Empty;
            _typeKey = string.Empty;
            _helper = string.Empty;
            _fromTemplate = string.Empty;
            _dataSourceID = string.Empty;
		}

		#endregion

		#region Public Properties

        [Property("Title")]
        public virtual string Title
        {
            get { return _title; }
            set { _title = value;  }
        }

        [Property("CreateTime")]
        public virtual DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value;  }
        }

        [Property("FinishTime")]
        public virtual DateTime FinishTime
        {
            get { return _finishTime; }
            set { _finishTime = value;  }
        }

        [Property("TimeLimit")]
        public virtual string TimeLimit
        {
            get { return _timeLimit; }
            set { _timeLimit = value;  }
        }

        [Property("FinishTimeExpected")]
        public virtual DateTime FinishTimeExpected
        {
            get { return _finishTimeExpected; }
            set { _finishTimeExpected = value;  }
        }

        [Property("IssuedBy")]
        public virtual string IssuedBy
        {
            get { return _issuedBy; }
            set { _issuedBy = value;  }
        }

        [Property("Note")]
        public virtual string Note
        {
            get { return _note; }
            set { _note = value;  }
        }

        [Property("InitNode")]
        public virtual string InitNode
        {
            get { return _initNode; }
            set { _initNode = value;  }
        }

        [Property("Status")]
        public virtual int Status
        {
            get { return _status; }
            set { _status = value;  }
        }

        [Property("IsTemplate")]
        public virtual int IsTemplate
        {
            get { return _isTemplate; }
            set { _isTemplate = value;  }
        }

        [Property("Type")]
        public virtual string Type
        {
            get { return _type; }
            set { _type = value;  }
        }

        [Property("TypeKey")]
        public virtual string TypeKey
        {
            get { return _typeKey; }
            set { _typeKey = value;  }
        }

        [Property("Helper")]
        public virtual string Helper
        {
            get { return _helper; }
            set { _helper = value;  }
        }

        [Property("FromTemplate")]
        public virtual string FromTemplate
        {
            get { return _fromTemplate; }
            set { _fromTemplate = value;  }
        }

        [Property("DataSourceID")]
        public virtual string DataSourceID
        {
            get { return _dataSourceID; }
            set { _dataSourceID = value;  }
        }
        #endregion

        #region Childs



        /// <summary>
        /// These are public fields with no Property attribute, unlike the columns above. They start
        /// as empty lists, so ToArray can loop over them on a fresh instance without a null check.
        /// </summary>
        public List<DMNMessageHandle> MessageHandle = new List<DMNMessageHandle>();
        public List<DMNNodeLayout> NodeLayout = new List<DMNNodeLayout>();
        public List<DMNNodePath> NodePath = new List<DMNNodePath>();
        public List<DMNNodes> Nodes = new List<DMNNodes>();
        
        #endregion

        #region Method Override


        /// <summary>
        /// Starts from the base list and, only when this message has loaded, appends each loaded
        /// child in the order handles, layouts, paths, nodes. Example: a loaded message with two
        /// handles, one of them loaded, and three loaded nodes returns the base items plus four. If
        /// the message itself has not loaded, the result is the base list alone, even when some
        /// children have loaded.
        /// </summary>
        public override List<IIdentifiedBase> ToArray()
        {
            List<IIdentifiedBase> arr = base.ToArray();
            //加载了相关的子
            if (this.HasLoaded)
            {
                foreach (DMNMessageHandle item in this.MessageHandle)
                { if (item.HasLoaded) arr.Add(item); }
                foreach (DMNNodeLayout item in this.NodeLayout)
                { if (item.HasLoaded) arr.Add(item); }
                foreach (DMNNodePath item in this.NodePath)
                { if (item.HasLoaded) arr.Add(item); }
                foreach (DMNNodes item in this.Nodes)
                { if (item.HasLoaded) arr.Add(item); }
            }
            return arr;
        }
        /// <summary>
        /// The hash is 34 XOR the Id hash (27 ^ 57 = 34). Child lists and the other columns are
        /// left out, so adding children never changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 57;
            hash = 27 ^ hash ^ _id.GetHashCode();

            return hash;
        }
        public override bool Equals(object obj)
        {
            if (this == obj) return true;
            if ((obj == null) || (obj.GetType() != this.GetType()))
                return false;
            DMNMessages other = (DMNMessages)obj;
            return ((other != null) && _id == other.Id);
        }
        public virtual bool Equals(DMNMessages obj)
        {
            if (obj == this) return true;
            return ((obj != null) && _id == obj.Id);
        }

		#endregion

    }
}
