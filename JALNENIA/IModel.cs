using System.Collections.Generic;

namespace JALNENIA
{
    /// <summary>
    /// 模型接口
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// 已经加载
        /// </summary>
        bool HasLoaded { get; set; }

        /// <summary>
        /// 转化为对象数组
        /// </summary>
        /// <returns></returns>
        List<IIdentifiedBase> ToArray();
        /// <summary>
        /// 对象数组转化为当前对象
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        IIdentifiedBase FromArray(List<IIdentifiedBase> list);

        /// <summary>
        /// Dirty
        /// </summary>
        bool Dirty { get; set; }

        /// <summary>
        /// RemoveList
        /// </summary>
        List<IdentifiedBase> RemoveList { get; set; }
    }

}
