/*
 * A tree root that holds the top-level module nodes and reports no tree id.
 */
using VALRELIO.Runtime.Metadata.ModelTree;

namespace VALRELIO.StudioAddin.IStudioIntegration.ServiceImpl.Model
{
    internal class InternalModuleTree : ModelTreeNodeContainer, IModelTree
    {
        #region IModelTree Members

        public string ModelTreeId
        {
            // No id is given, so callers get null.
            get { return null; }
        }

        #endregion
    }
}
