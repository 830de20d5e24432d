// Stand-in for the model studio, the host program that loads add-ins: it loads the add-in
// assembly, asks each [StudioAddin] for its commands, registers each [StudioService] and runs
// the model tree jobs against a tree service.
// Start: dotnet run --project stubs/Studio -- HOST PORT [PARENTFULLNAME]
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility;
using VALRELIO.Studio.Extensibility.Service;
using VALRELIO.Studio.Extensibility.Service.Interfaces;

namespace VALRELIO.Studio
{
    public static class StudioHost
    {
        private static Dictionary<Type, Func<object>> _services = new Dictionary<Type, Func<object>>();

        public static void Main(string[] args)
        {
            Load(Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "VALRELIO.StudioAddin.IStudioIntegration.dll")));
            IStudioModuleTreeService service = GetService<IStudioModuleTreeService>();
            RemoteAddress address = new RemoteAddress { Host = args[0], Port = int.Parse(args[1]) };
            Print(service.GetModuleTree(address).Nodes);
            if (args.Length > 2)
            {
                Console.WriteLine($"Nodes below {args[2]}:");
                Print(service.GetModuleTreeNodes(address, args[2]));
            }
        }

        /// <summary>
        /// Creates each add-in of the assembly, prints its commands and registers its services.
        /// </summary>
        public static void Load(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.GetCustomAttribute<StudioAddinAttribute>() != null)
                {
                    StudioAddinBase addin = (StudioAddinBase)Activator.CreateInstance(type);
                    Console.WriteLine($"{type.Name}: {addin.QueryCommands().Length} commands");
                }
                StudioServiceAttribute service = type.GetCustomAttribute<StudioServiceAttribute>();
                if (service != null)
                {
                    Lazy<object> single = new Lazy<object>(() => Activator.CreateInstance(type));
                    _services[service.InterfaceType] = service.SingleInstance ? () => single.Value : () => Activator.CreateInstance(type);
                }
            }
        }

        public static T GetService<T>()
        {
            return (T)_services[typeof(T)]();
        }

        private static void Print(IModelTreeNode[] nodes)
        {
            foreach (IModelTreeNode node in nodes)
            {
                Console.WriteLine($"{new string(' ', node.Level * 2)}{node.Name} {node.FullName} {node.Alias.GetValue(SystemInfo.Instance.DefaultCulture)} {node.LevelType} {node.NodeType}");
                Print(node.Children);
            }
        }
    }
}
