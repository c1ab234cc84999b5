// Stand-in server (see Program.cs): the exercise's services, one instance a session, on the shared Store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.UpdateSystem;
using FileInfo = QUAREFEN.Funkspiel.Common.FileInfo;

namespace FunkspielServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class FunkspielService : IRemoteCommonService, IRemoteErrorService
    {
        private SessionCallback callback;

        private object transport;

        /// <summary>Logs the call and keeps the session's callback.</summary>
        private void Call(string line)
        {
            Program.Log(line);
            if (callback == null)
            {
                callback = new SessionCallback(OperationContext.Current);
                lock (Store.Mutex)
                {
                    Store.Sessions.Add(callback);
                }
            }
        }

        private static string DataPath(params string[] parts)
        {
            return Path.Combine(new[] { Program.DataFolder }.Concat(parts).ToArray());
        }

        public void Ping()
        {
            Call("Ping");
        }

        public void SubmitTraces(List<Tuple<string, long>> traces)
        {
            Call("SubmitTraces " + traces.Count + ": " + string.Join(", ", traces.Select(trace => trace.Item1 + "=" + trace.Item2)));
        }

        #region Configuration and weather
        public void Set(string key, string value)
        {
            Call("Set " + key + " = " + value);
            lock (Store.Mutex)
            {
                Store.Configuration[key] = value;
            }
        }

        public void Set(ConfigurationKey key, string value)
        {
            Set(key.ToString(), value);
        }

        public string Get(string key)
        {
            Call("Get " + key);
            lock (Store.Mutex)
            {
                string value;
                return Store.Configuration.TryGetValue(key, out value) ? value : null;
            }
        }

        public string Get(ConfigurationKey key)
        {
            return Get(key.ToString());
        }

        public WeatherMode GetMode()
        {
            string mode = Get(ConfigurationKey.WeatherMode);
            return mode == null ? WeatherMode.Automatic : (WeatherMode)Enum.Parse(typeof(WeatherMode), mode);
        }

        public void SetMode(WeatherMode mode)
        {
            Set(ConfigurationKey.WeatherMode, mode.ToString());
        }

        public void SetLocal(string local)
        {
            Set(ConfigurationKey.WeatherLocal, local);
        }

        public string GetLocal()
        {
            return Get(ConfigurationKey.WeatherLocal);
        }
        #endregion

        #region Messages
        public void Register()
        {
            Call("Register");
            lock (Store.Mutex)
            {
                if (!Store.Registered.Contains(callback))
                {
                    Store.Registered.Add(callback);
                }
            }
        }

        private void Inform(string message)
        {
            lock (Store.Mutex)
            {
                Store.Send(Store.Registered, registered => registered.Inform(message));
            }
        }

        public void Alert(Mission mission)
        {
            string text = mission == null || mission.Keyword == null ? string.Empty : mission.Keyword.Value;
            Call("Alert " + text);
            Inform(text);
        }

        public void AlertTeamSpeak(string message, TeamspeakAlertMode mode)
        {
            Call("AlertTeamSpeak " + mode + " " + message);
            Inform(message);
        }

        public void AlertTeamSpeak(string message, string param, TeamspeakAlertMode mode)
        {
            Call("AlertTeamSpeak2 " + mode + " " + message + " " + param);
            Inform(param == null ? message : message + " " + param);
        }
        #endregion

        #region Lists
        public int GetNewId(GenericServiceType type)
        {
            Call("GetNewId " + type);
            lock (Store.Mutex)
            {
                return Store.NewId(type);
            }
        }

        public object GetList(GenericServiceType type)
        {
            Call("GetList " + type);
            Type repositoryType;
            if (!Store.RepositoryTypes.TryGetValue(type, out repositoryType))
            {
                return null;
            }

            object repository = Activator.CreateInstance(repositoryType);
            var add = repositoryType.GetMethods().First(method => method.Name == "Add" && method.GetParameters().Length == 1);
            lock (Store.Mutex)
            {
                foreach (EntityBase item in Store.Lists[type])
                {
                    add.Invoke(repository, new object[] { item });
                }
            }
            return repository;
        }

        public bool Save(IList items, GenericServiceType type)
        {
            Call("Save " + type + " " + items.Count);
            foreach (object item in items)
            {
                SaveItem(item as EntityBase, type);
            }
            return true;
        }

        public bool Save(object item, GenericServiceType type)
        {
            Call("SaveItem " + type + " " + item);
            SaveItem(item as EntityBase, type);
            return true;
        }

        private static void SaveItem(EntityBase item, GenericServiceType type)
        {
            lock (Store.Mutex)
            {
                List<EntityBase> list = Store.Lists[type];
                if (item.Id <= 0)
                {
                    item.Id = Store.NewId(type);
                }

                int index = list.FindIndex(stored => stored.Id == item.Id);
                CollectionChangedInfo info;
                if (index >= 0)
                {
                    list[index] = item;
                    info = new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Replace, index, item);
                }
                else
                {
                    list.Add(item);
                    info = new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Add, list.Count - 1, item);
                }
                Store.Send(Store.Sessions, session => session.OnCollectionChanged(info, type));
            }
        }

        public void Delete(object item, GenericServiceType type)
        {
            Call("DeleteItem " + type + " " + item);
            DeleteItem(item as EntityBase, type);
        }

        public void Delete(IList items, GenericServiceType type)
        {
            Call("Delete " + type + " " + items.Count);
            foreach (object item in items)
            {
                DeleteItem(item as EntityBase, type);
            }
        }

        private static void DeleteItem(EntityBase item, GenericServiceType type)
        {
            lock (Store.Mutex)
            {
                List<EntityBase> list = Store.Lists[type];
                int index = list.FindIndex(stored => stored.Id == item.Id);
                if (index < 0)
                {
                    return;
                }

                list.RemoveAt(index);
                var info = new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Remove, index, item);
                Store.Send(Store.Sessions, session => session.OnCollectionChanged(info, type));
            }
        }

        public void RemoveUser(IList<User> userList, int groupId)
        {
            Call("RemoveUser " + groupId + ": " + string.Join(", ", userList.Select(user => user.Id)));
            lock (Store.Mutex)
            {
                var group = Store.Lists[GenericServiceType.Group].FirstOrDefault(item => item.Id == groupId) as Group;
                if (group != null)
                {
                    foreach (User user in group.Users.Where(member => userList.Any(removed => removed.Id == member.Id)).ToList())
                    {
                        group.Users.Remove(user);
                    }
                }
            }
        }

        public string Export(string html, byte[] image)
        {
            Call("Export " + (html ?? string.Empty).Length);
            lock (Store.Mutex)
            {
                Directory.CreateDirectory(DataPath("export"));
                string name = (Directory.GetFiles(DataPath("export"), "*.html").Length + 1).ToString();
                File.WriteAllText(DataPath("export", name + ".html"), html ?? string.Empty);
                if (image != null)
                {
                    File.WriteAllBytes(DataPath("export", name + ".png"), image);
                }
                return name + ".html";
            }
        }
        #endregion

        #region Activation and login
        public bool CheckActivation(string id)
        {
            Call("CheckActivation " + id);
            return false;
        }

        public ActivationResult CheckActivation2(string id)
        {
            Call("CheckActivation2 " + id);
            return ActivationResult.Inactive;
        }

        public ActivationResult CheckActivation(Guid id)
        {
            Call("NewActivation " + id);
            return ActivationResult.Inactive;
        }

        public AuthenticationResult Login(Credentials credentials)
        {
            string name = credentials == null || credentials.User == null ? null : credentials.User.Name;
            Call("Login " + name + " " + (credentials == null ? null : credentials.Version.ToString("s")));
            User user;
            lock (Store.Mutex)
            {
                user = Store.Lists[GenericServiceType.User].OfType<User>().FirstOrDefault(item => item.Name == name);
            }
            if (user == null)
            {
                return new AuthenticationResult();
            }

            VersionInfo version = ReadVersion();
            if (version != null && credentials.Version < version.Date)
            {
                return new AuthenticationResult(version);
            }
            return new AuthenticationResult(user, false, null);
        }
        #endregion

        #region Update
        private static VersionInfo ReadVersion()
        {
            string file = DataPath("update", "version.xml");
            return File.Exists(file) ? VersionInfo.Deserialize(file) : null;
        }

        public VersionInfo GetVersion(Guid id)
        {
            Call("GetVersion " + id);
            return ReadVersion();
        }

        public void DownloadUpdate()
        {
            Call("DownloadUpdate");
            string package = Directory.GetFiles(DataPath("update")).First(file => Path.GetFileName(file) != "version.xml");
            byte[] bytes = File.ReadAllBytes(package);
            for (int part = 0; part < 100; part++)
            {
                int start = bytes.Length * part / 100;
                int end = bytes.Length * (part + 1) / 100;
                callback.PartSuccessfull(bytes.Skip(start).Take(end - start).ToArray(), part);
            }
        }
        #endregion

        #region Files
        public FileInfoRepository GetFiles()
        {
            Call("GetFiles");
            var repository = new FileInfoRepository();
            foreach (string file in Directory.GetFiles(DataPath("files")).OrderBy(file => file))
            {
                repository.Add(new FileInfo(file));
            }
            return repository;
        }

        public int DownloadFiles(DateTime lastUpdate)
        {
            Call("DownloadFiles " + lastUpdate.ToString("o"));
            DateTime since = lastUpdate == DateTime.MinValue ? lastUpdate : lastUpdate.ToUniversalTime();
            List<string> files = Directory.GetFiles(DataPath("files")).Where(file => File.GetLastWriteTimeUtc(file) > since).OrderBy(file => file).ToList();
            SessionCallback target = callback;

            // The files follow once the call has returned.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(200);
                for (int i = 0; i < files.Count; i++)
                {
                    byte[] bytes = File.ReadAllBytes(files[i]);
                    for (int offset = 0; offset < bytes.Length; offset += 4096)
                    {
                        target.Part(bytes.Skip(offset).Take(4096).ToArray());
                    }
                    target.Finished(Path.GetFileName(files[i]), i == files.Count - 1);
                }
            });
            return files.Count;
        }

        public void UploadFile(string fileName, byte[] buffer)
        {
            Call("UploadFile " + fileName + " " + buffer.Length);
            File.WriteAllBytes(DataPath("files", Path.GetFileName(fileName)), buffer);
        }
        #endregion

        public void Send(ExceptionMock exm, Guid id, string userName)
        {
            if (transport == null)
            {
                transport = SessionCallback.Transport(OperationContext.Current);
            }
            Program.Log("ErrorService.Send " + id + " " + userName + ": " + (exm == null ? null : exm.ToString().Replace("\r", string.Empty).Replace("\n", " | ")));
        }
    }
}
