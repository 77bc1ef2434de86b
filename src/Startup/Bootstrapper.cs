using System;
using System.Configuration;
using System.IO;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster;

namespace PELDEBEX.Client.Startup
{
    /// <summary>
    /// The client's start-up.
    /// </summary>
    public static class Bootstrapper
    {
        private static bool _initialized;

        /// <summary>
        /// Connects to the server, signs in the user that the settings name and loads the language
        /// and the entity-list settings. Done once, however often it is called.
        /// </summary>
        public static void Initialize()
        {
            if (_initialized)
            {
                return;
            }
            _initialized = true;

            var settings = ConfigurationManager.AppSettings;
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            ServerProvider.Server = new StandInServer(Path.Combine(baseDirectory, settings["DataFile"]));

            var (userId, contactId) = ServerProvider.Server.SignIn(settings["LoginUser"]);
            Global.Global.LoginUserId = userId;
            Global.Global.LoginContactId = contactId;

            LanguageService.LoadLanguage(Path.Combine(baseDirectory, settings["LanguageFile"]));
            EntityList.InstanceOf();
        }
    }
}
