using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio;
using VALRELIO.Studio.Extensibility.Service;
using VALRELIO.Studio.Extensibility.Service.Interfaces;
using VALRELIO.StudioAddin.IStudioIntegration.Addin;
using VALRELIO.StudioAddin.IStudioIntegration.ServiceImpl;
using Xunit;

namespace VALRELIO.StudioAddin.IStudioIntegration.Tests
{
    public class ModuleTreeServiceTests
    {
        private static readonly RemoteAddress Address;

        /// <summary>
        /// Starts the tree service stand-in over tests/tree.json on a free port of this machine,
        /// and has the studio stand-in load the add-in.
        /// </summary>
        static ModuleTreeServiceTests()
        {
            // The relative path is resolved against the current working directory, so tree.json
            // has to be there when the tests run.
            WebApplication app = VALRELIO.Services.TreeService.TreeService.Create("tree.json");
            // Port 0 lets the system pick a free port, so the tests do not clash with a service
            // already running.
            app.Urls.Add("http://127.0.0.1:0");
            app.StartAsync().GetAwaiter().GetResult();
            // The URL is read only after StartAsync, because the real port is known only once the
            // server has bound.
            Uri url = new Uri(app.Urls.First());
            Address = new RemoteAddress { Host = url.Host, Port = url.Port };
            StudioHost.Load(typeof(ModuleTreeService).Assembly);
        }

        private static string[] FullNames(IModelTreeNode[] nodes)
        {
            return nodes.Select(node => node.FullName).ToArray();
        }

        [Fact]
        public void AddinOffersNoCommands()
        {
            Assert.Empty(new IStudioIntergrationAddin().QueryCommands());
        }

        [Fact]
        public void GetModuleTreeNestsNodesByFullName()
        {
            IModelTree tree = StudioHost.GetService<IStudioModuleTreeService>().GetModuleTree(Address);

            Assert.Null(tree.ModelTreeId);
            // A_B stays a root beside A, so nesting follows the dot-separated full name and not a
            // shared text prefix.
            Assert.Equal(new[] { "A", "A_B" }, FullNames(tree.Nodes));
            IModelTreeNode a = tree.Nodes[0];
            Assert.Null(a.Parent);
            Assert.Equal(1, a.Level);
            Assert.Equal(NodeLevel.Package, a.LevelType);
            Assert.Equal("Package", a.NodeType);
            Assert.Equal("Alpha", a.Alias.GetValue(SystemInfo.Instance.DefaultCulture));
            // Assert.Single fails unless there is exactly one element, and returns that element.
            IModelTreeNode b = Assert.Single(a.Children);
            Assert.Equal("A.B", b.FullName);
            IModelTreeNode c = Assert.Single(b.Children);
            Assert.Same(b, c.Parent);
            Assert.Equal(3, c.Level);
            Assert.Equal("C", c.Name);
            Assert.Equal(NodeLevel.BizComponent, c.LevelType);
            Assert.Equal("BizForm", c.NodeType);
            Assert.False(c.HasChildren);
        }

        [Fact]
        public void GetModuleTreeNodesAnswersTheSubtreeBelowTheParent()
        {
            IStudioModuleTreeService service = StudioHost.GetService<IStudioModuleTreeService>();

            // The call is not recursive, so B comes back without its child. The recursive call
            // below shows that A.B.C does exist.
            IModelTreeNode b = Assert.Single(service.GetModuleTreeNodes(Address, "A"));
            Assert.Equal("A.B", b.FullName);
            Assert.False(b.HasChildren);
            b = Assert.Single(service.GetModuleTreeNodes(Address, "A", true));
            Assert.Equal(new[] { "A.B.C" }, FullNames(b.Children));
            // An unknown parent gives an empty array, not an error.
            Assert.Empty(service.GetModuleTreeNodes(Address, "Missing"));
        }
    }
}
