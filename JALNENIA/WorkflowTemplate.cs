using System;
using System.Collections.Generic;

namespace JALNENIA
{
    /// <summary>
    /// 工作流节点信息
    /// </summary>
    public struct WorkFlowNode
    {
        /// <summary>
        /// 节点编号
        /// </summary>
        public string Code;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 节点状态:0-正常，1-驳回
        /// </summary>
        public Int32 Status;
        /// <summary>
        /// 发送方式:0-自动，1-人工
        /// </summary>
        public Int32 SendMode;
        /// <summary>
        /// 节点类型:0-起始状态，1-业务状态，2-结束状态
        /// </summary>
        public Int32 Type;
    }

    /// <summary>
    /// 工作流节点数据
    /// </summary>
    public struct WorkFlowNodeData
    {
        /// <summary>
        /// 错误码：1-首节点错误，2-模板号错误，3-当前节点名称错误，4-上一节点名称错误，5-下一节点名称错误
        /// </summary>
        public Int32 ErrorCode;
        /// <summary>
        /// 描述
        /// </summary>
        public String Comment;
        /// <summary>
        /// 信息状态:0-正常，1-驳回
        /// </summary>
        public Int32 MessageStatus;
        /// <summary>
        /// 当前节点
        /// </summary>
        public WorkFlowNode Current;
        /// <summary>
        /// 上一节点
        /// </summary>
        public WorkFlowNode Preview;
        /// <summary>
        /// 目标节点
        /// </summary>
        public List<WorkFlowNode> Targets;
        /// <summary>
        /// 模块编号
        /// </summary>
        public string ModuleId;
    }
}
