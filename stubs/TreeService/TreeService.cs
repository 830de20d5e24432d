// Stand-in for the remote model tree service: a small web server on this machine that answers
// the tree client's two queries from a JSON data file of nodes.
// Start: dotnet run --project stubs/TreeService -- PORT DATAFILE
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using VALRELIO.Services.Common.TreeClient.VALRELIOWs;

namespace VALRELIO.Services.TreeService
{
    public static class TreeService
    {
        public static void Main(string[] args)
        {
            Create(args[1]).Run($"http://localhost:{args[0]}");
        }

        /// <summary>
        /// The service over the nodes in the data file; the filter "all" takes nodes of every type.
        /// </summary>
        public static WebApplication Create(string dataFile)
        {
            ModelTree[] nodes = JsonSerializer.Deserialize<ModelTree[]>(File.ReadAllText(dataFile), JsonSerializerOptions.Web);
            WebApplication app = WebApplication.Create();
            app.MapGet("/QueryAllNodes", (string filter) => nodes);
            app.MapGet("/QueryNodesByParentFullCode", (string parentFullCode, string filter) =>
                nodes.Where(node => node.FullCode == parentFullCode || node.FullCode.StartsWith(parentFullCode + ".")).ToArray());
            return app;
        }
    }
}
