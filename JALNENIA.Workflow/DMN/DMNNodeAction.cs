/*
 * Holds one action record tied to a workflow node and message: identifiers, a sequence number, an
 * occurrence count, a command with its rollback command, and integer results for each. Every
 * property is a plain get/set over a private field marked with a PropertyAttribute of the same
 * name. Identity rests only on the inherited Id, which both Equals overloads and GetHashCode use,
 * so two instances with equal Id count as the same action whatever their other fields hold.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using JALNENIA.Common;




namespace JALNENIA.DMN
{
	[ClassAttribute("NodeAction","Id")]
	[Serializable()]
	internal class DMNNodeAction : DMNNamedBase,IEquatable<DMNNodeAction>
	{
			private		string _nodeId;
			private		string _messageId;
			private		string _nodeCode;
			private		string _name;
			private		int _no;
			private		int _occur;
			private		string _command;
			private		string _commandRollback;
			private		int _result;
			private		int _resultRollback;
			private		DateTime _createTime;


		#region Consructors
		/// <summary>
		/// Strings start empty rather than null and integers start at zero. CreateTime takes the
		/// local clock at construction, so it keeps that moment unless it is set later.
		/// </summary>
		public DMNNodeAction()
		{
			_nodeId = string.Empty;
			_messageId = string.Empty;
			_nodeCode = string.Empty;
			_name = string.Empty;
			_no = 0;
			_occur = 0;
			_command = string.Empty;
			_commandRollback = string.Empty;
			_result = 0;
			_resultRollback = 0;
			_createTime = DateTime.Now;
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

		[PropertyAttribute("NodeId")]
		public virtual string NodeId
		{
			get {return _nodeId;}
			set
			{
				_nodeId = value;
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

		[PropertyAttribute("NodeCode")]
		public virtual string NodeCode
		{
			get {return _nodeCode;}
			set
			{
				_nodeCode = value;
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

		[PropertyAttribute("No")]
		public virtual int No
		{
			get {return _no;}
			set
			{
				_no = value;
			}
		}

		[PropertyAttribute("Occur")]
		public virtual int Occur
		{
			get {return _occur;}
			set
			{
				_occur = value;
			}
		}

		[PropertyAttribute("Command")]
		public virtual string Command
		{
			get {return _command;}
			set
			{
				_command = value;
			}
		}

		[PropertyAttribute("CommandRollback")]
		public virtual string CommandRollback
		{
			get {return _commandRollback;}
			set
			{
				_commandRollback = value;
			}
		}

		[PropertyAttribute("Result")]
		public virtual int Result
		{
			get {return _result;}
			set
			{
				_result = value;
			}
		}

		[PropertyAttribute("ResultRollback")]
		public virtual int ResultRollback
		{
			get {return _resultRollback;}
			set
			{
				_resultRollback = value;
			}
		}

		[PropertyAttribute("CreateTime")]
		public virtual DateTime CreateTime
		{
			get {return _createTime;}
			set
			{
				_createTime = value;
			}
		}

		#endregion

		#region GetTable

		/// <summary>
		/// Returns the inherited list unchanged; this type adds no child records of its own.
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
		/// 27 ^ 57 is 34, so the result is the Id hash XORed with 34. Equal Ids give equal hashes,
		/// which matches Equals.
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
            // The runtime type must match exactly, so an instance of a derived type never equals
            // this one here, even with the same Id.
            if (this == obj) return true;
            if ((obj == null)
                || (obj.GetType() != this.GetType())) return false;
            DMNNodeAction castObj = (DMNNodeAction)obj;
            return (castObj != null)
                   && (this._id == castObj.Id);
		}

		public virtual bool Equals(DMNNodeAction obj)
		{
		    if (obj == this) return true;
            return (obj != null)
                   && (this._id == obj.Id);
		}

		#endregion Equals
	}
}
