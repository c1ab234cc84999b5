// Stand-in server (see Program.cs): the state that all sessions share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QUAREFEN.Funkspiel.Common;

namespace FunkspielServer
{
    public static class Store
    {
        public static readonly object Mutex = new object();

        public static readonly Dictionary<string, string> Configuration = new Dictionary<string, string>();

        public static readonly Dictionary<GenericServiceType, List<EntityBase>> Lists = new Dictionary<GenericServiceType, List<EntityBase>>();

        public static readonly Dictionary<GenericServiceType, int> LastIds = new Dictionary<GenericServiceType, int>();

        /// <summary>Callback of every session, and of those that registered for messages.</summary>
        public static readonly List<SessionCallback> Sessions = new List<SessionCallback>();

        public static readonly List<SessionCallback> Registered = new List<SessionCallback>();

        public static readonly Dictionary<GenericServiceType, Type> RepositoryTypes = new Dictionary<GenericServiceType, Type>
        {
            { GenericServiceType.Group, typeof(GroupRepository) },
            { GenericServiceType.Keyword, typeof(KeywordRepository) },
            { GenericServiceType.LstState, typeof(LstStateRepository) },
            { GenericServiceType.State, typeof(StateRepository) },
            { GenericServiceType.User, typeof(UserRepository) },
            { GenericServiceType.Vehicle, typeof(VehicleRepository) },
            { GenericServiceType.Warning, typeof(WarningRepository) },
            { GenericServiceType.WeatherInfo, typeof(WeatherInfoRepository) },
            { GenericServiceType.Mission, typeof(MissionRepository) },
        };

        public static void Load(string dataFolder)
        {
            foreach (GenericServiceType type in RepositoryTypes.Keys)
            {
                Lists[type] = new List<EntityBase>();
                LastIds[type] = 0;
            }

            int id = 0;
            foreach (string name in File.ReadAllLines(Path.Combine(dataFolder, "users.txt")).Where(line => line.Trim().Length > 0))
            {
                Lists[GenericServiceType.User].Add(new User { Id = ++id, Name = name.Trim() });
            }
        }

        public static int NewId(GenericServiceType type)
        {
            LastIds[type] = Math.Max(LastIds[type], Lists[type].Select(item => item.Id).DefaultIfEmpty(0).Max()) + 1;
            return LastIds[type];
        }

        /// <summary>Sends to each callback, dropping those whose session has ended.</summary>
        public static void Send(List<SessionCallback> callbacks, Action<SessionCallback> send)
        {
            foreach (SessionCallback callback in callbacks.ToList())
            {
                try
                {
                    send(callback);
                }
                catch (Exception ex)
                {
                    if (!callback.IsOpen)
                    {
                        Sessions.Remove(callback);
                        Registered.Remove(callback);
                    }
                    Program.Log("callback failed: " + ex.Message);
                }
            }
        }
    }
}
