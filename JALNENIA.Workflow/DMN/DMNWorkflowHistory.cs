/*
 * Records one handling step in a message's workflow: the node's name and code, who handled it,
 * when, and a note. Fields are plain get/set properties. Through the object overload of Equals,
 * two records are equal exactly when their Id values match and their runtime types are the same.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using JALNENIA.Common;




namespace JALNENIA.DMN
{
	[ClassAttribute("WorkflowHistory","Id")]
	[Serializable()]
	internal class DMNWorkflowHistory : DMNNamedBase,IEquatable<DMNWorkflowHistory>
	{
			private		string _messageId;
			private		string _nodeName;
			private		string _nodeCode;
			private		string _handledBy;
			private		DateTime _handledTime;
			private		string _note;


		#region Consructors
		/// <summary>
		/// Strings begin empty. HandledTime takes the local clock when the object is built and
		/// holds that construction time until it is set.
		/// </summary>
		public DMNWorkflowHistory()
		{
			_messageId = string.Empty;
			_nodeName = string.Empty;
			_nodeCode = string.Empty;
			_handledBy = string.Empty;
			_handledTime = DateTime.Now;
			_note = string.Empty;
		}
		#endregion Consructors

		#region Properties

		[PropertyAttribute("Id",false)]
		public override string Id
		{
			get {return base.Id;}
			set
			{
				base.Id = value;
			}
		}

		[PropertyAttribute("MessageId")]
		public virtual string MessageId
		{
			get {return _messageId;}
			set
			{
				_messageId = value;
			}
		}

		[PropertyAttribute("NodeName")]
		public virtual string NodeName
		{
			get {return _nodeName;}
			set
			{
				_nodeName = value;
			}
		}

		[PropertyAttribute("NodeCode")]
		public virtual string NodeCode
		{
			get {return _nodeCode;}
			set
			{
				_nodeCode = value;
			}
		}

		[PropertyAttribute("HandledBy")]
		public virtual string HandledBy
		{
			get {return _handledBy;}
			set
			{
				_handledBy = value;
			}
		}

		[PropertyAttribute("HandledTime")]
		public virtual DateTime HandledTime
		{
			get {return _handledTime;}
			set
			{
				_handledTime = value;
			}
		}

		[PropertyAttribute("Note")]
		public virtual string Note
		{
			get {return _note;}
			set
			{
				_note = value;
			}
		}

		#endregion

		#region GetTable

		/// <summary>
		/// Adds nothing to the inherited list, since a history entry holds no child records.
		/// </summary>
		public override List<IIdentifiedBase> ToArray()
		{
			List<IIdentifiedBase> result = base.ToArray();
			if (HasLoaded) {
			}
			return result;
		}
		#endregion GetTable

		#region GetHashCode

		/// <summary>
		/// The Id hash XOR 34, since 27 ^ 57 is 34.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 57;
			hash = 27 ^ hash ^ _id.GetHashCode();
			return hash;
		}

		#endregion

		#region Equals

		public override bool Equals(object obj)
		{
            if (this == obj) return true;
            if ((obj == null)
                || (obj.GetType() != this.GetType())) return false;
            DMNWorkflowHistory castObj = (DMNWorkflowHistory)obj;
            return (castObj != null)
                   && (this._id == castObj.Id);
		}

		/// <summary>
		/// Typed overload for IEquatable. It skips the exact-type check of the object overload, so
		/// a derived instance with the same Id compares equal here.
		/// </summary>
		public virtual bool Equals(DMNWorkflowHistory obj)
		{
		    if (obj == this) return true;
            return (obj != null)
                   && (this._id == obj.Id);
		}

		#endregion Equals
	}
}
