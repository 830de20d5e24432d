/*
 * Fetches a flat module list from a remote tree web service and rebuilds it as a local tree. Both
 * public methods build the service URL from the address, query flat records, map each record to an
 * InternalModuleTreeNode, and then nest the nodes by their dot-separated FullName. GetModuleTree
 * returns every top-level node under a new InternalModuleTree, while GetModuleTreeNodes returns
 * the children of one named parent. Nesting relies on the list being sorted by FullName, so that a
 * parent is met before its descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Services.Common.TreeClient;
using VALRELIO.Studio.Extensibility.Service;
using VALRELIO.Studio.Extensibility.Service.Interfaces;
using VALRELIO.StudioAddin.IStudioIntegration.ServiceImpl.Model;
using VALRELIOWs = VALRELIO.Services.Common.TreeClient.VALRELIOWs;

namespace VALRELIO.StudioAddin.IStudioIntegration.ServiceImpl
{
    /// <summary>
    /// 远程模型树服务实现
    /// </summary>
    [StudioService(InterfaceType = typeof(IStudioModuleTreeService), SingleInstance = false)]
    public class ModuleTreeService : IStudioModuleTreeService
    {
        /// <summary>
        /// Passed as the last argument of both service queries.
        /// </summary>
        private const String ALL = "all";

        #region IStudioModuleTreeService Members

        /// <summary>
        /// 获取模型树
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public IModelTree GetModuleTree(RemoteAddress address)
        {
            TreeClient treeClient = new TreeClient();
            string serviceUrl = ToUrl(address);
            VALRELIOWs.ModelTree[] nodes = treeClient.QueryAllNodes(serviceUrl, ALL);
            IList<InternalModuleTreeNode> allNodes = ConvertToLocalNodes(nodes);
            InternalModuleTree tree = new InternalModuleTree();
            tree.AddNode(ListToTree(allNodes));
            return tree;
        }
        /// <summary>
        /// 根据父节点的全路径获取此节点数据
        /// </summary>
        /// <param name="address"></param>
        /// <param name="parentFullName">父节点的全限定名,以 点.分割,如 VALRELIO.Integration.ServiceImpl</param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        public IModelTreeNode[] GetModuleTreeNodes(RemoteAddress address, string parentFullName, bool recursive = false)
        {
            TreeClient treeClient = new TreeClient();
            string serviceUrl = ToUrl(address);
            VALRELIOWs.ModelTree[] nodes = treeClient.QueryNodesByParentFullCode(serviceUrl, parentFullName, ALL);
            IList<InternalModuleTreeNode> allNodes = ConvertToLocalNodes(nodes);
            // Sorted so that ListToTree sees parents before children, as in GetModuleTree.
            var allOrderNodes = allNodes.OrderBy(item => item.FullName);
            // With recursive false, only direct children are returned, without their subtrees. If
            // the parent record itself is returned, it is skipped.
            return ListToTree(allOrderNodes, parentFullName, recursive);
        }

        #endregion
        /// <summary>
        /// 将服务端地址信息转换为 URL 格式
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private string ToUrl(RemoteAddress address)
        {
            return $"http://{address.Host}:{address.Port}";
        }
        /// <summary>
        /// 将服务返回的数据结构转换为本地数据结构
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private IList<InternalModuleTreeNode> ConvertToLocalNodes(VALRELIOWs.ModelTree[] nodes)
        {
            List<InternalModuleTreeNode> allNodes = new List<InternalModuleTreeNode>();
            foreach (var node in nodes)
            {
                InternalModuleTreeNode localNode = ToLocalTreeNode(node);
                if (localNode != null)
                    allNodes.Add(localNode);
            }
            return allNodes;
        }
        /// <summary>
        /// 将列表结构转换为树型结构(递归)
        /// </summary>
        /// <param name="allNodes"></param>
        /// <returns></returns>
        private InternalModuleTreeNode[] ListToTree(IList<InternalModuleTreeNode> allNodes)
        {
            List<InternalModuleTreeNode> rootNodes = new List<InternalModuleTreeNode>();
            // Sorting by FullName puts each parent before its descendants, for example A, A.B,
            // A.B.C, D.
            var orderNodes = allNodes.OrderBy(item => item.FullName);
            //排序后当前子节点已经包含父节点全路径
            String parentNodeFullName = null;
            foreach (var item in orderNodes)
            {
                String fullName = item.FullName;
                // The first node in the sorted order is always taken as a root.
                if (parentNodeFullName != null)
                {
                    // A node below any top-level node already taken is skipped, since sorting can
                    // put "A_B" between "A" and "A.B"; the "." keeps "AB" from counting as a child
                    // of "A".
                    if (rootNodes.Any(root => fullName.StartsWith(root.FullName + ".")))
                        continue;
                }
                // Reaching here means no taken root is an ancestor of this node. So a node such as
                // X.Y, with no X in the list, also becomes a root.
                parentNodeFullName = fullName;
                // Trace for A, A.B, A.B.C, D: A takes A.B, which in turn takes A.B.C. A.B and
                // A.B.C are then skipped because they lie under A, and D becomes a second root.
                var childNodes = ListToTree(orderNodes, fullName);
                item.AddNode(childNodes);
                rootNodes.Add(item);
            }
            return rootNodes.ToArray();
        }
        /// <summary>
        /// 将列表结构转换为树型结构(递归)
        /// </summary>
        /// <param name="allOrderNodes"></param>
        /// <param name="parentFullName"></param>
        /// <param name="recursive">false takes the direct children alone, without their subtrees</param>
        /// <returns></returns>
        private InternalModuleTreeNode[] ListToTree(IOrderedEnumerable<InternalModuleTreeNode> allOrderNodes, string parentFullName, bool recursive = true)
        {
            List<InternalModuleTreeNode> childNodes = new List<InternalModuleTreeNode>();
            foreach (var item in allOrderNodes)
            {
                string fullName = item.FullName;
                // The parent itself, when present in the list, is not treated as its own child.
                if (fullName == parentFullName)
                    continue;
                // The added dot keeps a sibling such as AB from matching parent A.
                if (fullName.StartsWith(parentFullName + "."))
                {
                    string childName = fullName.Substring(parentFullName.Length + 1);//子节点名称
                    // A remainder with no dot is a direct child. Under A, the node A.B qualifies
                    // with remainder B, but A.B.C does not, with remainder B.C.
                    if (!String.IsNullOrEmpty(childName) && childName.LastIndexOf('.') == -1)
                    {
                        if (recursive)
                        {
                            // Nested calls use the default recursive value of true, so once
                            // recursion starts, every depth is built.
                            var childChildNodes = ListToTree(allOrderNodes, fullName);
                            item.AddNode(childChildNodes);
                        }
                        childNodes.Add(item);
                    }
                }
            }
            return childNodes.ToArray();
        }
        /// <summary>
        /// 将服务端数据转换为本地节点
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private InternalModuleTreeNode ToLocalTreeNode(VALRELIOWs.ModelTree node)
        {
            InternalModuleTreeNode localNode = new InternalModuleTreeNode();
            // The service Name becomes the alias in the default culture. Code becomes Name, and
            // FullCode becomes the FullName used for nesting.
            localNode.Alias.SetValue(SystemInfo.Instance.DefaultCulture, node.Name);
            localNode.FullName = node.FullCode;
            // IsBizComponent picks both the level and the node type, and anything else is treated
            // as a package.
            localNode.LevelType = node.IsBizComponent ? NodeLevel.BizComponent : NodeLevel.Package;
            localNode.Name = node.Code;
            localNode.NodeType = node.IsBizComponent ? "BizForm" : "Package";
            return localNode;
        }
    }
}
