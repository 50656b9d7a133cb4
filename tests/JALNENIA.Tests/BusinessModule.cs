/*
 * Node commands for the tests. OkCommand records the data it receives and counts its runs in
 * static fields, then sets Data to true. FalseCommand sets Data to false. TestForm is a plain
 * class, not a command.
 */
namespace JALNENIA.Tests
{
    /// <summary>
    /// 测试扮演的业务模块：节点命令，记下收到的数据，返回成功
    /// </summary>
    public class OkCommand : LZCommand
    {
        public static object LastData;
        public static int Runs;

        public override void Run()
        {
            LastData = Data;
            Runs++;
            Data = true;
        }
    }

    /// <summary>
    /// 返回失败的节点命令
    /// </summary>
    public class FalseCommand : LZCommand
    {
        public override void Run()
        {
            Data = false;
        }
    }

    /// <summary>
    /// 节点的表单，不是命令
    /// </summary>
    public class TestForm
    {
    }
}
