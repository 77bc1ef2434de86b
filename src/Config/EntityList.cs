using System;
using System.Configuration;
using System.IO;
using System.Xml.Serialization;

namespace PELDEBEX.Client.Config
{
    public class EntityListConfig
    {
        public bool TopMost { get; set; }
    }

    /// <summary>
    /// The saved settings of the entity lists and their detail forms, in the file that the
    /// EntityListFile setting names.
    /// </summary>
    public class EntityList
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(EntityList));

        private static EntityList _instance;

        public EntityListConfig CategoryList { get; set; } = new EntityListConfig();

        public static EntityListConfig Category => InstanceOf().CategoryList;

        private static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["EntityListFile"]);

        /// <summary>
        /// Loads the saved settings once; the defaults when none are saved.
        /// </summary>
        public static EntityList InstanceOf()
        {
            if (_instance == null)
            {
                if (File.Exists(FilePath))
                {
                    using (var stream = File.OpenRead(FilePath))
                    {
                        _instance = (EntityList)Serializer.Deserialize(stream);
                    }
                }
                else
                {
                    _instance = new EntityList();
                }
            }
            return _instance;
        }

        public void SaveConfig()
        {
            using (var stream = File.Create(FilePath))
            {
                Serializer.Serialize(stream, this);
            }
        }
    }
}
