/*
 * Holds one entrust record: a template Id, who entrusts and to whom, and a start and end time.
 * Like DMNWorkflowAttachment it re-declares Id to attach Property("Id", false), and equality and
 * hashing use only Id. SRVWorkflowEntrust loads, saves, checks and deletes these records through
 * CommonSrv.
 */
using System;
using System.Collections.Generic;
using LZTools.Dal;
namespace JALNENIA.DMN
{
	[Serializable]
	[Class("WorkflowEntrust", "Id")]
    internal class DMNWorkflowEntrust : DMNNamedBase, IEquatable<DMNWorkflowEntrust>
	{
		private string _templateId;
		private string _entrustBy;
		private string _entrustTo;
		private DateTime _startTime;
		private DateTime _endTime;

		/// <summary>
		/// StartTime and EndTime come from two separate DateTime.Now calls. A new record therefore
		/// spans a zero or near-zero interval until both times are set.
		/// </summary>
		public DMNWorkflowEntrust()
		{
			_templateId = string.Empty;
			_entrustBy = string.Empty;
			_entrustTo = string.Empty;
			_startTime = DateTime.Now;
			_endTime = DateTime.Now;
		}
		#region Public Properties

		/// <summary>
		/// Passes straight through to the base Id; it exists only to carry its own Property
		/// attribute.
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

		[Property("TemplateId")]
		public virtual string TemplateId
		{
				get { return _templateId; }
                set
                {
                    _templateId = value;
                }
		}
		[Property("EntrustBy")]
		public virtual string EntrustBy
		{
				get { return _entrustBy; }
                set
                {
                    _entrustBy = value;
                }
		}
		[Property("EntrustTo")]
		public virtual string EntrustTo
		{
				get { return _entrustTo; }
                set
                {
                    _entrustTo = value;
                }
		}
		[Property("StartTime")]
		public virtual DateTime StartTime
		{
				get { return _startTime; }
                set
                {
                    _startTime = value;
                }
		}
		[Property("EndTime")]
		public virtual DateTime EndTime
		{
				get { return _endTime; }
                set
                {
                    _endTime = value;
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

		public override int GetHashCode()
		{
			int hashcode = 57;
			hashcode ^= 27 ^ _id.GetHashCode();
			return hashcode;
		}

		/// <summary>
		/// Matches only an object of exactly this runtime type with the same Id.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (this == obj)
				return true;
			if (obj == null || obj.GetType() != GetType())
				return false;
			DMNWorkflowEntrust castedObj = (DMNWorkflowEntrust)
			   ((obj is DMNWorkflowEntrust) ? obj : null);
			return castedObj != null && this._id == (castedObj.Id);
		}

		#endregion

		#region IEquatable<DMNWorkflowEntrust> Members

		/// <summary>
		/// This typed overload compares Id without the runtime-type check.
		/// </summary>
		public virtual bool Equals(DMNWorkflowEntrust obj)
		{
			if (obj == this)
				return true;
			return obj != (null) && this._id == obj.Id;
		}

		#endregion
	}

}
