/*
 * Reads the server id, name and named server URIs from the XML file server.config in the executing
 * assembly's folder. The file is loaded once, on first access to any member, and the document is
 * cached for the process lifetime. If the file does not exist, an empty document is cached, so
 * every lookup falls back to Guid.Empty or an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace QUAREFEN.Funkspiel.Client.Configuration
{
    [Obsolete]
    public static class ServerConfiguration
    {
        private static XmlDocument _NOTUSE_Configuration;

        private static XmlDocument Configuration
        {
            get
            {
                if (_NOTUSE_Configuration == null)
                {
                    _NOTUSE_Configuration = LoadConfiguration();
                }
                return _NOTUSE_Configuration;
            }
        }

        public static Guid FunkspielId
        {
            get
            {
                XmlNode node = Configuration.SelectSingleNode("Configuration/Id");
                if (node != null)
                {
                    // If the Id text is not a valid GUID, the Guid constructor throws a
                    // FormatException.
                    return new Guid(node.InnerText);
                }

                return Guid.Empty;
            }
        }

        public static string FunkspielName
        {
            get
            {
                XmlNode node = Configuration.SelectSingleNode("Configuration/Name");
                if (node != null)
                {
                    return node.InnerText;
                }

                return string.Empty;
            }
        }

        private static XmlDocument LoadConfiguration()
        {
            var configuration = new XmlDocument();
            // The path is built from the assembly's directory, so it does not depend on the
            // current working directory.
            string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\server.config";
            if (File.Exists(location))
            {
                configuration.Load(location);
            }

            return configuration;
        }

        public static string GetServerUri(string serverName)
        {
            // Matches the Uri child of the Server element whose Name attribute equals serverName.
            // For "Main" the query is Configuration/Servers/Server[@Name='Main']/Uri.
            XmlNode uriNode = Configuration.SelectSingleNode(
                string.Format("Configuration/Servers/Server[@Name='{0}']/Uri", serverName));
            if (uriNode != null)
            {
                return uriNode.InnerText;
            }

            return string.Empty;
        }
    }
}
