using System;

namespace JALNENIA
{
    /// <summary>
    /// 工作流业务对象接口
    /// </summary>
    public interface IWorkflow
    {
        /// <summary>
        /// 流转数据
        /// </summary>
        WorkFlowData WFData { get; set; }
        /// <summary>
        /// 工作模式
        /// </summary>
        AppWorkMode WorkMode { get; set; }
    }

    /// <summary>
    /// 工作流流转数据
    /// </summary>
    public struct WorkFlowData
    {
        /// <summary>
        /// 消息序列号
        /// </summary>
        public string MessageId;
        /// <summary>
        /// 模板号
        /// </summary>
        public string TemplateId;
        /// <summary>
        /// 上一节点
        /// </summary>
        public string PreNode;
        /// <summary>
        /// 当前节点
        /// </summary>
        public string NodeCode;
        /// <summary>
        /// 下一节点
        /// </summary>
        public string TargetNode;
        /// <summary>
        /// 处理人
        /// </summary>
        public string UserId;
        /// <summary>
        /// 提交意见
        /// </summary>
        public string Note;
        /// <summary>
        /// 数据对象
        /// </summary>
        public Object Data;
    }

    /// <summary>
    /// 工作模式
    /// </summary>
    public enum AppWorkMode : int
    {
        /// <summary>
        /// 按业务逻辑完成业务
        /// </summary>
        Logic,
        /// <summary>
        /// 按业务逻辑完成业务，同时推送消息到消息队列
        /// </summary>
        LogicLead,
        /// <summary>
        /// 按工作流驱动完成业务
        /// </summary>
        WorkflowLead
    }
}
