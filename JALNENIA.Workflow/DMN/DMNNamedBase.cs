/*
 * Shared base of the DMN records; adds no members beyond IdentifiedBase.
 */
using LZTools.Dal;
namespace JALNENIA.DMN
{
    public class DMNNamedBase : IdentifiedBase, IIdentifiedBase, IModel
    {
        public DMNNamedBase()
        {
        }
    }
}
