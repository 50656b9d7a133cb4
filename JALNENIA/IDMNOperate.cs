using System;

namespace JALNENIA
{
    /// <summary>
    /// 操作信息接口
    /// </summary>
    public interface IDMNOperate
    {
        /// <summary>
        /// 建立操作者
        /// </summary>
        string CreateId { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        DateTime CreateDate { get; set; }

        /// <summary>
        /// 修改操作人
        /// </summary>
        string EditId { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        DateTime EditDate { get; set; }
    }
}
