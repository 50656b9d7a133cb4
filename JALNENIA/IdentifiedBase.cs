/*
 * Gives model objects a string Id, a loaded flag, a dirty flag and a removal list, implementing
 * IIdentifiedBase and so IModel. ToArray and FromArray convert between one object and a list. The
 * Id property carries PropertyAttribute("Id", true), which maps it to field "Id" with LoadAndSave
 * persistence.
 */
using System;
using System.Collections.Generic;

namespace JALNENIA
{
    /// <summary>
    /// 标识基础
    /// </summary>
    [Serializable]
    public class IdentifiedBase : IIdentifiedBase
    {
        /// <summary>
        /// Id
        /// </summary>
        protected string _id = "";

        /// <summary>
        /// 已经加载
        /// </summary>
        protected bool _hasLoaded = false;

        /// <summary>
        /// Id
        /// </summary>
        [Property("Id", true)]
        public virtual string Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// 已经加载
        /// </summary>
        public virtual bool HasLoaded
        {
            get
            {
                return this._hasLoaded;
            }
            set
            {
                this._hasLoaded = value;
            }
        }

        /// <summary>
        /// 转化为对象数组
        /// </summary>
        /// <returns></returns>
        public virtual List<IIdentifiedBase> ToArray()
        {
            List<IIdentifiedBase> list = new List<IIdentifiedBase>();
            // An unloaded object yields an empty list rather than null, so callers can iterate the
            // result without a null check.
            if (HasLoaded)
            {
                list.Add(this);
            }
            return list;
        }

        /// <summary>
        /// 对象数组转化为当前对象
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public virtual IIdentifiedBase FromArray(List<IIdentifiedBase> list)
        {
            // Null or empty input gives null; otherwise the first element is returned as is, with
            // no check of its type or that it is this object.
            return list == null || list.Count == 0 ? null : list[0];
        }

        private bool _dirty;

        /// <summary>
        /// Starts as null and is only set through RemoveList, so it must be assigned before items
        /// are added.
        /// </summary>
        private List<IdentifiedBase> _removeList;

        /// <summary>
        /// RemoveList
        /// </summary>
        public List<IdentifiedBase> RemoveList
        {
            get
            {
                return this._removeList;
            }
            set
            {
                this._removeList = value;
            }
        }

        #region IModel 成员

        /// <summary>
        /// Dirty
        /// </summary>
        public virtual bool Dirty
        {
            get
            {
                return this._dirty;
            }
            set
            {
                this._dirty = value;
            }
        }

        #endregion
    }
}
