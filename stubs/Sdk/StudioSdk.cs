// Stand-in for the model studio's SDK: only the types and members that the add-in and the
// studio stand-in call.
using System;
using System.Collections.Generic;
using VALRELIO.Runtime.Core;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility.Service;

namespace VALRELIO.Runtime.Core
{
    /// <summary>
    /// Studio-wide settings.
    /// </summary>
    public class SystemInfo
    {
        public static readonly SystemInfo Instance = new SystemInfo();

        /// <summary>
        /// The studio's default culture name, from the STUDIO_DEFAULT_CULTURE setting.
        /// </summary>
        public string DefaultCulture { get; } = Environment.GetEnvironmentVariable("STUDIO_DEFAULT_CULTURE") ?? "zh-CN";
    }

    public interface IMultilingualField
    {
        void SetValue(string culture, string value);

        string GetValue(string culture);
    }

    /// <summary>
    /// One value per culture name.
    /// </summary>
    public class MultilingualField : IMultilingualField
    {
        private Dictionary<string, string> _values = new Dictionary<string, string>();

        public void SetValue(string culture, string value)
        {
            _values[culture] = value;
        }

        public string GetValue(string culture)
        {
            return _values.TryGetValue(culture, out string value) ? value : null;
        }
    }
}

namespace VALRELIO.Runtime.Metadata.Model
{
    public interface IExtendDataList
    {
    }

    public class ExtendDataList : IExtendDataList
    {
        public ExtendDataList(IDynamicAttributeSet owner, string name)
        {
        }
    }

    public interface IDynamicAttributeSet
    {
        IExtendDataList ExtData { get; }
    }
}

namespace VALRELIO.Runtime.Metadata.ModelTree
{
    public enum NodeLevel
    {
        Package,
        BizComponent
    }

    public interface IModelTree
    {
        string ModelTreeId { get; }

        IModelTreeNode[] Nodes { get; }
    }

    public interface IModelTreeNode : IDynamicAttributeSet
    {
        IMultilingualField Alias { get; }

        IModelTreeNode[] Children { get; }

        string FullName { get; }

        bool HasChildren { get; }

        int Level { get; }

        NodeLevel LevelType { get; }

        string Name { get; }

        string NodeType { get; }

        IModelTreeNode Parent { get; }
    }
}

namespace VALRELIO.Studio.Extensibility
{
    public interface IStudioNodeCommand
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class StudioAddinAttribute : Attribute
    {
    }

    public abstract class StudioAddinBase
    {
        public abstract IStudioNodeCommand[] QueryCommands();
    }
}

namespace VALRELIO.Studio.Extensibility.Service
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StudioServiceAttribute : Attribute
    {
        public Type InterfaceType { get; set; }

        public bool SingleInstance { get; set; }
    }

    /// <summary>
    /// Host and port of a remote server.
    /// </summary>
    public class RemoteAddress
    {
        public string Host { get; set; }

        public int Port { get; set; }
    }
}

namespace VALRELIO.Studio.Extensibility.Service.Interfaces
{
    public interface IStudioModuleTreeService
    {
        IModelTree GetModuleTree(RemoteAddress address);

        IModelTreeNode[] GetModuleTreeNodes(RemoteAddress address, string parentFullName, bool recursive = false);
    }
}
