using System;
using System.Collections.Generic;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Which module performs each action for the whole client.
    /// </summary>
    public sealed class ModuleInfoCollection
    {
        private static readonly ModuleInfoCollection Instance = new ModuleInfoCollection();

        public static DefaultModule DefaultModule { get; } = new DefaultModule();

        public static ModuleInfoCollection InstanceOf()
        {
            return Instance;
        }

        public ModuleInfo this[string key] => new ModuleInfo();
    }

    public sealed class ModuleInfo
    {
        /// <summary>
        /// No module of this program registers as primary, so the default module answers.
        /// </summary>
        public IModule PrimaryModule => ModuleInfoCollection.DefaultModule;
    }

    /// <summary>
    /// Performs the actions that no module has taken, which is none, and keeps the client's event
    /// handlers by key.
    /// </summary>
    public sealed class DefaultModule : IModule
    {
        private readonly Dictionary<string, EventModuleHandler> _events = new Dictionary<string, EventModuleHandler>();

        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            return null;
        }

        public void AddSupportedEvent(string key, EventModuleHandler handler)
        {
            _events.TryGetValue(key, out var handlers);
            _events[key] = handlers + handler;
        }

        public void RemoveSupportedEvent(string key, EventModuleHandler handler)
        {
            if (_events.TryGetValue(key, out var handlers))
            {
                _events[key] = handlers - handler;
            }
        }
    }
}
