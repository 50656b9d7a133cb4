/*
 * Holds metadata for one uploaded attachment: name, extension, integer size and upload time, with
 * no file content in the record. It re-declares Id to attach its own Property attribute. Like the
 * other DMN records, it equates and hashes instances by Id alone.
 */
using System;
using System.Collections.Generic;
using LZTools.Dal;
namespace JALNENIA.DMN
{
	[Serializable]
	[Class("WorkflowAttachment", "Id")]
    internal class DMNWorkflowAttachment : DMNNamedBase, IEquatable<DMNWorkflowAttachment>
	{
		private string _name;
		private string _extension;
		private int _size;
		private DateTime _uploadTime;

		/// <summary>
		/// UploadTime defaults to the local time at construction. An instance created here and
		/// saved later therefore records when it was built, not when it was stored.
		/// </summary>
		public DMNWorkflowAttachment()
		{
			_name = string.Empty;
			_extension = string.Empty;
			_size = 0;
			_uploadTime = DateTime.Now;
		}
		#region Public Properties

		/// <summary>
		/// Overrides Id only to carry Property("Id", false); the getter and setter pass straight
		/// through to the base property.
		/// </summary>
		[Property("Id", false)]
		public override string Id
		{
			get
			{
				return base.Id;
			}
            set
            {
                base.Id = value;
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
		[Property("Extension")]
		public virtual string Extension
		{
				get { return _extension; }
                set
                {
                    _extension = value;
                }
		}
		/// <summary>
		/// Size is an int, so it cannot exceed int.MaxValue.
		/// </summary>
		[Property("Size")]
		public virtual int Size
		{
				get { return _size; }
                set
                {
                    _size = value;
                }
		}
		[Property("UploadTime")]
		public virtual DateTime UploadTime
		{
				get { return _uploadTime; }
                set
                {
                    _uploadTime = value;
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
		/// Returns the Id hash XORed with 34, as in the other records.
		/// </summary>
		public override int GetHashCode()
		{
			int hashcode = 57;
			hashcode ^= 27 ^ _id.GetHashCode();
			return hashcode;
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != GetType())
				return false;
			DMNWorkflowAttachment castedObj = (DMNWorkflowAttachment)
			   ((obj is DMNWorkflowAttachment) ? obj : null);
			return castedObj != null && this._id == (castedObj.Id);
		}

		#endregion

		#region IEquatable<DMNWorkflowAttachment> Members

		public virtual bool Equals(DMNWorkflowAttachment obj)
		{
			if (obj == this)
				return true;
			return obj != (null) && this._id == obj.Id;
		}

		#endregion
	}

}
