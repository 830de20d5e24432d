/*
 * A module tree node that keeps its children in the inherited container and works out its depth
 * from the parent chain. The other properties are plain values set by whoever builds the node.
 */
using System;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;

namespace VALRELIO.StudioAddin.IStudioIntegration.ServiceImpl.Model
{
    internal class InternalModuleTreeNode : ModelTreeNodeContainer, IModelTreeNode
    {
        /// <summary>
        /// Depth given to a node that has no parent.
        /// </summary>
        private const int RootLevel = 1;
        private MultilingualField _alias = new MultilingualField();
        private IExtendDataList _extData = new ExtendDataList(null, String.Empty);

        #region IModelTreeNode Members

        public IMultilingualField Alias
        {
            get { return _alias; }
        }

        public IModelTreeNode[] Children
        {
            get { return this.Nodes; }
        }

        public string FullName { get; set; }

        public bool HasChildren
        {
            // Nodes builds a fresh array on each read, so this copies the children just to count
            // them.
            get { return Nodes.Length > 0; }
        }

        public int Level
        {
            get
            {
                // Adds one level for each parent up the chain. For example, A is 1, A.B under it
                // is 2, and A.B.C is 3.
                return this.Parent != null ? this.Parent.Level + 1 : RootLevel;
            }
        }

        public NodeLevel LevelType { get; set; }

        public string Name { get; set; }

        public string NodeType { get; set; }

        public IModelTreeNode Parent { get; set; }

        #endregion
        #region IDynamicAttributeSet Members

        public IExtendDataList ExtData
        {
            get { return _extData; }
        }


        #endregion
    }
}
