/*
 * Holds one path record linking a node code to a target node within a message. It carries a name,
 * integer type and status codes, a finish time, a target string and a condition string.
 * SRVMessages fetches these rows by message Id, or by message Id and node code together, and marks
 * each as loaded. Equality and hashing go by the inherited Id alone.
 */
using System;
using System.Collections.Generic;
using LZTools.Dal;
namespace JALNENIA.DMN
{
	[Serializable]
	[Class("NodePath", "Id")]
    internal class DMNNodePath : DMNNamedBase, IEquatable<DMNNodePath>
	{
		private string _messageId;
		private string _nodeCode;
		private string _targetNode;
		private string _name;
		private int _type;
		private int _status;
		private DateTime _finishTime;
		private string _target;
		private string _condition;

		/// <summary>
		/// Strings start empty and Type and Status at 0. FinishTime starts at the local time of
		/// construction rather than DateTime.MinValue, so a new path already carries a real
		/// timestamp.
		/// </summary>
		public DMNNodePath()
		{
			_messageId = string.Empty;
			_nodeCode = string.Empty;
			_targetNode = string.Empty;
			_name = string.Empty;
			_type = 0;
			_status = 0;
			_finishTime = DateTime.Now;
			_target = string.Empty;
			_condition = string.Empty;
		}
		#region Public Properties

		[Property("MessageId")]
		public virtual string MessageId
		{
				get { return _messageId; }
                set
                {
                    _messageId = value;
                }
		}
		[Property("NodeCode")]
		public virtual string NodeCode
		{
				get { return _nodeCode; }
                set
                {
                    _nodeCode = value;
                }
		}
		[Property("TargetNode")]
		public virtual string TargetNode
		{
				get { return _targetNode; }
                set
                {
                    _targetNode = value;
                }
		}
		[Property("Name")]
		public virtual string Name
		{
				get { return _name; }
                set
                {
                    _name = value;
                }
		}
		[Property("Type")]
		public virtual int Type
		{
				get { return _type; }
                set
                {
                    _type = value;
                }
		}
		[Property("Status")]
		public virtual int Status
		{
				get { return _status; }
                set
                {
                    _status = value;
                }
		}
		[Property("FinishTime")]
		public virtual DateTime FinishTime
		{
				get { return _finishTime; }
                set
                {
                    _finishTime = value;
                }
		}
		[Property("Target")]
		public virtual string Target
		{
				get { return _target; }
                set
                {
                    _target = value;
                }
		}
		[Property("Condition")]
		public virtual string Condition
		{
				get { return _condition; }
                set
                {
                    _condition = value;
                }
		}
		#region ToArray Object[]
		public override List<IIdentifiedBase> ToArray()
		{
			List<IIdentifiedBase> objhs = base.ToArray();
			if (HasLoaded)
			{
			}
			return objhs;
		}
		#endregion
		#endregion

		#region Object Overrides

		/// <summary>
		/// Returns the Id hash XORed with 34 (57 ^ 27). This stays consistent with Equals, which
		/// also reads only Id.
		/// </summary>
		public override int GetHashCode()
		{
			int hashcode = 57;
			hashcode ^= 27 ^ _id.GetHashCode();
			return hashcode;
		}

		/// <summary>
		/// Requires the exact same runtime type and an equal Id; reference identity short-circuits
		/// first.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != GetType())
				return false;
			DMNNodePath castedObj = (DMNNodePath)
			   ((obj is DMNNodePath) ? obj : null);
			return castedObj != null && this._id == (castedObj.Id);
		}

		#endregion

		#region IEquatable<DMNNodePath> Members

		/// <summary>
		/// This typed overload matches on Id without the runtime-type check. A subclass instance
		/// can therefore compare equal here but not through the object overload.
		/// </summary>
		public virtual bool Equals(DMNNodePath obj)
		{
			if (obj == this)
				return true;
			return obj != (null) && this._id == obj.Id;
		}

		#endregion
	}

}
