/*
 * Holds one workflow node attached to a message: its code, name, status and type, who handles it
 * and where, and its entry, exit and expected exit times. It also keeps a time limit stored as
 * text, send and report settings, and the list of actions recorded against the node. Scalar data
 * sits in private fields behind virtual get/set properties marked with PropertyAttribute, while
 * the actions live in the public NodeAction list. ToArray gathers the node together with its
 * loaded actions, and equality and hashing go by the inherited Id alone.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using JALNENIA.Common;
using System.ComponentModel;




namespace JALNENIA.DMN
{
	[ClassAttribute("Nodes","Id")]
	[Serializable()]
	internal class DMNNodes : DMNNamedBase,IEquatable<DMNNodes>
	{
			private		string _messageId;
			private		string _code;
			private		string _name;
			private		int _status;
			private		int _type;
			private		string _description;
			private		string _handlerAddress;
			private		string _handlerBy;
			private		DateTime _inTime;
			private		DateTime _outTime;
			private		string _timeLimit;
			private		DateTime _outTimeExpected;
			private		int _sendMode;
			private		string _entrustBy;
			private		string _expireProcess;
			private		string _comment;
			private		int _reportToManager;
			private		string _nodePass;
			private		string _moduleId;


		/// <summary>
		/// Starts empty and is filled by callers. ToArray reads it, so an action placed here is
		/// carried with the node only when both the node and that action report HasLoaded.
		/// </summary>
		public List<DMNNodeAction> NodeAction =new List<DMNNodeAction>();
			#region Consructors
		/// <summary>
		/// Each DateTime field gets its own DateTime.Now call, so the three values can differ by a
		/// few ticks. _moduleId is the one field not assigned here, so ModuleId reads null on a new
		/// node while the other strings read empty.
		/// </summary>
		public DMNNodes()
		{
			_messageId = string.Empty;
			_code = string.Empty;
			_name = string.Empty;
			_status = 0;
			_type = 0;
			_description = string.Empty;
			_handlerAddress = string.Empty;
			_handlerBy = string.Empty;
			_inTime = DateTime.Now;
			_outTime = DateTime.Now;
			_timeLimit = string.Empty;
			_outTimeExpected = DateTime.Now;
			_sendMode = 0;
			_entrustBy = string.Empty;
			_expireProcess = string.Empty;
			_comment = string.Empty;
			_reportToManager = 0;
			_nodePass = string.Empty;
		}
		#endregion Consructors

		#region Properties


		[PropertyAttribute("MessageId")]
		public virtual string MessageId
		{
			get {return _messageId;}
			set
			{
				_messageId = value;
			}
		}

		[PropertyAttribute("Code")]
		public virtual string Code
		{
			get {return _code;}
			set
			{
				_code = value;
			}
		}

		[PropertyAttribute("Name")]
		public virtual string Name
		{
			get {return _name;}
			set
			{
				_name = value;
			}
		}

		[PropertyAttribute("Status")]
		public virtual int Status
		{
			get {return _status;}
			set
			{
				_status = value;
			}
		}

		[PropertyAttribute("Type")]
		public virtual int Type
		{
			get {return _type;}
			set
			{
				_type = value;
			}
		}

		[PropertyAttribute("Description")]
		public virtual string Description
		{
			get {return _description;}
			set
			{
				_description = value;
			}
		}

		[PropertyAttribute("HandlerAddress")]
		public virtual string HandlerAddress
		{
			get {return _handlerAddress;}
			set
			{
				_handlerAddress = value;
			}
		}

		[PropertyAttribute("HandlerBy")]
		public virtual string HandlerBy
		{
			get {return _handlerBy;}
			set
			{
				_handlerBy = value;
			}
		}

		[PropertyAttribute("InTime")]
		public virtual DateTime InTime
		{
			get {return _inTime;}
			set
			{
				_inTime = value;
			}
		}

		[PropertyAttribute("OutTime")]
		public virtual DateTime OutTime
		{
			get {return _outTime;}
			set
			{
				_outTime = value;
			}
		}

		/// <summary>
		/// Unlike the other time values this one is a string, so no date arithmetic applies to it
		/// in this type.
		/// </summary>
		[PropertyAttribute("TimeLimit")]
		public virtual string TimeLimit
		{
			get {return _timeLimit;}
			set
			{
				_timeLimit = value;
			}
		}

		[PropertyAttribute("OutTimeExpected")]
		public virtual DateTime OutTimeExpected
		{
			get {return _outTimeExpected;}
			set
			{
				_outTimeExpected = value;
			}
		}

		[PropertyAttribute("SendMode")]
		public virtual int SendMode
		{
			get {return _sendMode;}
			set
			{
				_sendMode = value;
			}
		}

		[PropertyAttribute("EntrustBy")]
		public virtual string EntrustBy
		{
			get {return _entrustBy;}
			set
			{
				_entrustBy = value;
			}
		}

		[PropertyAttribute("ExpireProcess")]
		public virtual string ExpireProcess
		{
			get {return _expireProcess;}
			set
			{
				_expireProcess = value;
			}
		}

		[PropertyAttribute("Comment")]
		public virtual string Comment
		{
			get {return _comment;}
			set
			{
				_comment = value;
			}
		}

		[PropertyAttribute("ReportToManager")]
		public virtual int ReportToManager
		{
			get {return _reportToManager;}
			set
			{
				_reportToManager = value;
			}
		}

		[PropertyAttribute("NodePass")]
		public virtual string NodePass
		{
			get {return _nodePass;}
			set
			{
				_nodePass = value;
			}
		}

		[PropertyAttribute("ModuleId")]
		public virtual string ModuleId
		{
			get {return _moduleId;}
			set
			{
				_moduleId = value;
			}
		}

		#endregion

		#region GetTable

		/// <summary>
		/// Starts from the inherited list and, only when this node has loaded, appends each action
		/// whose own HasLoaded is true. For example, a loaded node with three actions, two of them
		/// loaded, yields the base entries plus those two. An unloaded node returns the base list
		/// without looking at its actions.
		/// </summary>
		public override List<IIdentifiedBase> ToArray()
		{
			List<IIdentifiedBase> result = base.ToArray();
			if (HasLoaded) {
				foreach (DMNNodeAction item in NodeAction) {
					if (item.HasLoaded) result.Add(item);
				}
			}
			return result;
		}
		#endregion GetTable

		#region GetHashCode

		/// <summary>
		/// Same scheme as the action type: the Id hash XOR 34 (27 ^ 57), consistent with Equals
		/// comparing Id only.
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
            DMNNodes castObj = (DMNNodes)obj;
            return (castObj != null)
                   && (this._id == castObj.Id);
		}

		public virtual bool Equals(DMNNodes obj)
		{
		    if (obj == this) return true;
            return (obj != null)
                   && (this._id == obj.Id);
		}

		#endregion Equals
	}
}
