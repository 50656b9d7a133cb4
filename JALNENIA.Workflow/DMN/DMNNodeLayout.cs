/*
 * Holds a stored integer X and Y position for one node code within a message. Equality and hashing
 * go by the inherited Id alone, as in the other DMN records.
 */
using System;
using System.Collections.Generic;
using LZTools.Dal;
namespace JALNENIA.DMN
{
	[Serializable]
	[Class("NodeLayout", "Id")]
    internal class DMNNodeLayout : DMNNamedBase, IEquatable<DMNNodeLayout>
	{
		private string _messageId;
		private string _nodeCode;
		private int _x;
		private int _y;

		/// <summary>
		/// Coordinates start at 0,0 and strings empty, so an unplaced node sits at the origin until
		/// X and Y are set.
		/// </summary>
		public DMNNodeLayout()
		{
			_messageId = string.Empty;
			_nodeCode = string.Empty;
			_x = 0;
			_y = 0;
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
		[Property("X")]
		public virtual int X
		{
				get { return _x; }
                set
                {
                    _x = value;
                }
		}
		[Property("Y")]
		public virtual int Y
		{
				get { return _y; }
                set
                {
                    _y = value;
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
		/// Uses the same scheme as the other records: the result is the Id hash XORed with 34 (57 ^
		/// 27).
		/// </summary>
		public override int GetHashCode()
		{
			int hashcode = 57;
			hashcode ^= 27 ^ _id.GetHashCode();
			return hashcode;
		}

		/// <summary>
		/// Only an object of exactly this runtime type with an equal Id matches.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != GetType())
				return false;
			DMNNodeLayout castedObj = (DMNNodeLayout)
			   ((obj is DMNNodeLayout) ? obj : null);
			return castedObj != null && this._id == (castedObj.Id);
		}

		#endregion

		#region IEquatable<DMNNodeLayout> Members

		/// <summary>
		/// Skips the runtime-type check that the object overload makes.
		/// </summary>
		public virtual bool Equals(DMNNodeLayout obj)
		{
			if (obj == this)
				return true;
			return obj != (null) && this._id == obj.Id;
		}

		#endregion
	}

}
