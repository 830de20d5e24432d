/*
 * Child list shared by trees and nodes. AddNode appends each node once and, when the container is
 * itself a tree node, makes the container the parent of each added node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Runtime.Metadata.ModelTree;

namespace VALRELIO.StudioAddin.IStudioIntegration.ServiceImpl.Model
{
    internal class ModelTreeNodeContainer
    {
        private IList<IModelTreeNode> _nodes = new List<IModelTreeNode>();
        public IModelTreeNode[] Nodes
        {
            // Returns a copy, so callers cannot change the list through it.
            get { return _nodes.ToArray(); }
        }

        public void AddNode(params InternalModuleTreeNode[] nodes)
        {
            if (nodes == null) return;
            Array.ForEach(nodes, item =>
            {
                // A node object that is already present is skipped.
                if (!_nodes.Contains(item))
                {
                    // A tree root is not a node, so its top-level children keep a null Parent and
                    // report level 1.
                    if (this is IModelTreeNode)
                    {
                        item.Parent = this as IModelTreeNode;
                    }
                    _nodes.Add(item);
                }
            });
        }

        public void RemoveNode(params InternalModuleTreeNode[] nodes)
        {
            Array.ForEach(nodes, item =>
            {
                _nodes.Remove(item);
            });
        }
        public void ClearNodes()
        {
            _nodes.Clear();
        }
    }
}
