/*
 * Holds one node-command record tied to a message and a node code: command texts, result codes, an
 * ordinal, an occurrence count and a creation time. Each value is a virtual property tagged with a
 * Property attribute. Identity rests only on the inherited Id. Both Equals overloads and
 * GetHashCode read nothing else, so two instances with the same Id count as equal even when every
 * other field differs.
 */
using System;
using System.Collections.Generic;
using LZTools.Dal;
namespace JALNENIA.DMN
{
	/// <summary>
	/// Under binary serialization every private field below travels with the object, so adding a
	/// field changes the serialized shape.
	/// </summary>
	[Serializable]
	[Class("NodeCommand", "Id")]
    internal class DMNNodeCommand : DMNNamedBase, IEquatable<DMNNodeCommand>
	{
		private string _nodeId;
		private string _messageId;
		private string _nodeCode;
		private string _name;
		private int _no;
		private int _occur;
		private string _command;
		private string _commandSave;
		private string _commandView;
		private string _commandRollback;
		private string _commandRetake;
		private int _result;
		private int _resultRollback;
		private DateTime _createTime;

		/// <summary>
		/// Strings start empty rather than null and numbers at zero, so a fresh instance can be
		/// read without null checks. CreateTime takes the local clock at construction, not at the
		/// time of saving.
		/// </summary>
		public DMNNodeCommand()
		{
			_nodeId = string.Empty;
			_messageId = string.Empty;
			_nodeCode = string.Empty;
			_name = string.Empty;
			_no = 0;
			_occur = 0;
			_command = string.Empty;
			_commandSave = string.Empty;
			_commandRollback = string.Empty;
			_commandView = string.Empty;
			_commandRetake = string.Empty;
			_result = 0;
			_resultRollback = 0;
			_createTime = DateTime.Now;
		}
		#region Public Properties

		[Property("NodeId")]
		public virtual string NodeId
		{
				get { return _nodeId; }
                set
                {
                    _nodeId = value;
                }
		}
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
		[Property("Name")]
		public virtual string Name
		{
				get { return _name; }
                set
                {
                    _name = value;
                }
		}
		[Property("No")]
		public virtual int No
		{
				get { return _no; }
                set
                {
                    _no = value;
                }
		}
		[Property("Occur")]
		public virtual int Occur
		{
				get { return _occur; }
                set
                {
                    _occur = value;
                }
		}
		[Property("Command")]
		public virtual string Command
		{
				get { return _command; }
                set
                {
                    _command = value;
                }
		}
		[Property("CommandSave")]
		public virtual string CommandSave
		{
				get { return _commandSave; }
                set
                {
                    _commandSave = value;
                }
		}
		[Property("CommandView")]
		public virtual string CommandView
		{
				get { return _commandView; }
                set
                {
                    _commandView = value;
                }
		}
		[Property("CommandRollback")]
		public virtual string CommandRollback
		{
				get { return _commandRollback; }
                set
                {
                    _commandRollback = value;
                }
		}
		[Property("CommandRetake")]
		public virtual string CommandRetake
		{
				get { return _commandRetake; }
                set
                {
                    _commandRetake = value;
                }
		}
		[Property("Result")]
		public virtual int Result
		{
				get { return _result; }
                set
                {
                    _result = value;
                }
		}
		[Property("ResultRollback")]
		public virtual int ResultRollback
		{
				get { return _resultRollback; }
                set
                {
                    _resultRollback = value;
                }
		}
		[Property("CreateTime")]
		public virtual DateTime CreateTime
		{
				get { return _createTime; }
                set
                {
                    _createTime = value;
                }
		}
		#region ToArray Object[]
		/// <summary>
		/// Returns the base list as is; this type adds no entries of its own.
		/// </summary>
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
		/// Folds the Id hash into a fixed seed: 57 ^ (27 ^ h) equals 34 ^ h. Equal Ids therefore
		/// always give equal hashes, matching Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int hashcode = 57;
			hashcode ^= 27 ^ _id.GetHashCode();
			return hashcode;
		}

		/// <summary>
		/// Requires the exact runtime type, so a subclass instance never equals a DMNNodeCommand
		/// here even with the same Id. The first test is reference identity because obj is typed
		/// object.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != GetType())
				return false;
			// After the GetType check this cast always succeeds, so the null test below only
			// guards the Id comparison formally.
			DMNNodeCommand castedObj = (DMNNodeCommand)
			   ((obj is DMNNodeCommand) ? obj : null);
			return castedObj != null && this._id == (castedObj.Id);
		}

		#endregion

		#region IEquatable<DMNNodeCommand> Members

		/// <summary>
		/// This is the typed overload used by IEquatable callers such as generic collections.
		/// Unlike the object overload it skips the runtime-type check, so a subclass instance with
		/// the same Id does compare equal here.
		/// </summary>
		public virtual bool Equals(DMNNodeCommand obj)
		{
			if (obj == this)
				return true;
			return obj != (null) && this._id == obj.Id;
		}

		#endregion
	}

}
