using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELDEBEX.Client.Framework
{
    public delegate EventArgs ActionModuleHandler(object key, object sender, EventArgs e);

    public delegate EventArgs EventModuleHandler(object key, object sender, EventArgs e);

    /// <summary>
    /// A part of the client that performs actions by their keys.
    /// </summary>
    public interface IModule
    {
        EventArgs PerformAction(string key, object sender, EventArgs e);
    }

    /// <summary>
    /// The form every module derives from. It keeps one handler for each action it supports.
    /// </summary>
    public class BaseForm : Form, IModule
    {
        private readonly Dictionary<string, ActionModuleHandler> _actions = new Dictionary<string, ActionModuleHandler>();

        public virtual void RegisterHandlers()
        {
        }

        /// <summary>
        /// A primary module would perform the action for the whole client; no module of this
        /// program is one.
        /// </summary>
        public void AddSupportedAction(string key, ActionModuleHandler handler, bool primary = false)
        {
            _actions[key] = handler;
        }

        /// <summary>
        /// Returns what the action's handler returns, or null when this form has none for the key.
        /// </summary>
        public EventArgs PerformAction(string key, object sender, EventArgs e)
        {
            return _actions.TryGetValue(key, out var handler) ? handler(key, sender, e) : null;
        }
    }

    /// <summary>
    /// The keys of the actions that modules perform.
    /// </summary>
    public static class Actions
    {
        public const string New = "New";

        public const string Browse = "Browse";

        public const string Refresh = "Refresh";
    }
}
