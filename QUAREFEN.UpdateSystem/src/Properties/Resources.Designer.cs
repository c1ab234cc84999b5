namespace QUAREFEN.UpdateSystem.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("QUAREFEN.UpdateSystem.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Die lokale Versionsdatei wurde nicht angegeben.
        /// </summary>
        internal static string EmptyLocaVersionFile {
            get {
                return ResourceManager.GetString("EmptyLocaVersionFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Suche nach Updates...
        /// </summary>
        internal static string StateCheck {
            get {
                return ResourceManager.GetString("StateCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Es ist kein neues Update verfügbar.
        /// </summary>
        internal static string StateNoUpdate {
            get {
                return ResourceManager.GetString("StateNoUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Die Suche nach Updates ist fehlgeschlagen.
        /// </summary>
        internal static string StateErrorCheck {
            get {
                return ResourceManager.GetString("StateErrorCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Die Updatedatei ist gesperrt und kann nicht geschrieben werden.
        /// </summary>
        internal static string StateErrorCheckLock {
            get {
                return ResourceManager.GetString("StateErrorCheckLock", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Das Update wird heruntergeladen...
        /// </summary>
        internal static string StateLoading {
            get {
                return ResourceManager.GetString("StateLoading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Das Update konnte nicht heruntergeladen werden.
        /// </summary>
        internal static string StateErrorDownload {
            get {
                return ResourceManager.GetString("StateErrorDownload", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Das Update wird installiert...
        /// </summary>
        internal static string StateExtract {
            get {
                return ResourceManager.GetString("StateExtract", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Das Update konnte nicht installiert werden.
        /// </summary>
        internal static string StateErrorExtract {
            get {
                return ResourceManager.GetString("StateErrorExtract", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Das Programm wird für das Update beendet.
        /// </summary>
        internal static string StateShutdown {
            get {
                return ResourceManager.GetString("StateShutdown", resourceCulture);
            }
        }
    }
}
