// Stand-in for the client of the remote model tree service: it asks the tree service
// stand-in (stubs/TreeService) over HTTP.
using System;
using System.Net.Http;
using System.Net.Http.Json;

namespace VALRELIO.Services.Common.TreeClient.VALRELIOWs
{
    /// <summary>
    /// One package or business component as the tree service sends it.
    /// </summary>
    public class ModelTree
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string FullCode { get; set; }

        public bool IsBizComponent { get; set; }
    }
}

namespace VALRELIO.Services.Common.TreeClient
{
    /// <summary>
    /// Queries the tree service at a base URL such as http://host:port.
    /// </summary>
    public class TreeClient
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Every node of the given type filter.
        /// </summary>
        public VALRELIOWs.ModelTree[] QueryAllNodes(string serviceUrl, string filter)
        {
            return Get($"{serviceUrl}/QueryAllNodes?filter={Uri.EscapeDataString(filter)}");
        }

        /// <summary>
        /// The node with the given full code and every node below it.
        /// </summary>
        public VALRELIOWs.ModelTree[] QueryNodesByParentFullCode(string serviceUrl, string parentFullCode, string filter)
        {
            return Get($"{serviceUrl}/QueryNodesByParentFullCode?parentFullCode={Uri.EscapeDataString(parentFullCode)}&filter={Uri.EscapeDataString(filter)}");
        }

        private static VALRELIOWs.ModelTree[] Get(string url)
        {
            return Http.GetFromJsonAsync<VALRELIOWs.ModelTree[]>(url).GetAwaiter().GetResult();
        }
    }
}
