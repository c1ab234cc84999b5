using QUAREFEN.Core;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Client.Configuration
{
    [DataContract]
    internal class FileUpdateInfo : ConfigurationBase
    {
        private Dictionary<Guid, DateTime> _NOTUSE_LastUpdates;

        [DataMember]
        public Dictionary<Guid, DateTime> LastUpdates
        {
            get
            {
                // Created on first read, so callers never get null, even when loading supplied no
                // dictionary.
                if (_NOTUSE_LastUpdates == null)
                {
                    _NOTUSE_LastUpdates = new Dictionary<Guid, DateTime>();
                }
                return _NOTUSE_LastUpdates;
            }
            private set
            {
                _NOTUSE_LastUpdates = value;
            }
        }

        public FileUpdateInfo() : base(@"files\update.config", false)
        {
        }

        /// <summary>
        /// Pass true to fill the properties from the stored file at once; the parameterless
        /// constructor leaves the object empty.
        /// </summary>
        public FileUpdateInfo(bool load) : this()
        {
            if (load)
            {
                Load();
            }
        }
    }
}
