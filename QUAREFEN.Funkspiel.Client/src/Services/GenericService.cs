/*
 * Client-side base for one kind of entity list. It keeps a lazily created repository, loads it
 * from the remote generic service, applies change notifications from the server to it, and sends
 * saves and deletes back. Initialize registers the instance as the callback for its ServiceType,
 * which lets the server's notifications reach OnCollectionChanged; that method updates the
 * repository and then raises CollectionChanged. Subscribing to CollectionChanged or calling
 * GetList creates the repository and, while it is empty, starts an asynchronous load and resets
 * WaitForListLoaded. Items without a positive id get one from the server before they are saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

using QUAREFEN.Core;
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.Repository;

using RepositoryItem = QUAREFEN.Repository.RepositoryItem;


namespace QUAREFEN.Funkspiel.Client.Services
{
  /// <summary>
  /// Basis Service, welches den Zugriff auf Server und Repository übernimmt.
  /// </summary>
  public abstract partial class GenericService<TModel, TRepository> : BaseService, IRemoteGenericCallback, IDisposable
    where TModel : EntityBase
    where TRepository : EntityRepository<TModel>, new()
  {
    /// <summary>
    /// Created signaled, so a wait before any load returns at once; GetList resets it when it
    /// starts a load.
    /// </summary>
    private readonly ManualResetEvent waitForListLoaded;
    private EventHandler<EventArgs<CollectionChangedInfo>> _CollectionChanged;
    /// <summary>
    /// Null until the first GetList call or the first CollectionChanged subscription.
    /// </summary>
    private TRepository _Repository;
    /// <summary>
    /// Guards only the creation of _Repository, not the reload or the count check in GetList.
    /// </summary>
    private readonly object mutex = new object();

    #region internal constructor * GenericService()
    internal GenericService()
    {
      waitForListLoaded = new ManualResetEvent(true);
    }
    #endregion internal constructor * GenericService()


    /// <summary>
    /// Key under which this instance is registered for callbacks and which is passed with every
    /// remote call.
    /// </summary>
    public abstract GenericServiceType ServiceType { get; }


    #region protected IRemoteGenericService2 Service [property]
    protected IRemoteGenericService2 Service
    {
      get
      {
        // Resolved again on each access rather than cached.
        return ServiceFactory.Get<CommonService>().RemoteService;
      }
    }
    #endregion protected IRemoteGenericService2 Service [property]


    #region public TRepository Repository [property]
    public TRepository Repository
    {
      get
      {
        return _Repository;
      }
    }
    #endregion public TRepository Repository [property]

    #region public ManualResetEvent WaitForListLoaded [property]
    public ManualResetEvent WaitForListLoaded
    {
      get
      {
        return waitForListLoaded;
      }
    }
    #endregion public ManualResetEvent WaitForListLoaded [property]




    #region public override void Initialize()
    public override void Initialize()
    {
      base.Initialize();

      // Until this runs, server notifications for this ServiceType are not routed to
      // OnCollectionChanged.
      ServiceFactory.Get<CommonService>().GenericCallback.Add(this.ServiceType, this);
    }
    #endregion public override void Initialize()


    #region public event EventHandler<EventArgs<CollectionChangedInfo>> CollectionChanged [event]
    public event EventHandler<EventArgs<CollectionChangedInfo>> CollectionChanged
    {
      add
      {
        _CollectionChanged += value;
        // Subscribing before any GetList call creates the repository and starts its load.
        if (_Repository == null)
        {
          GetList();
        }
      }
      remove
      {
        _CollectionChanged -= value;
      }
    }
    #endregion


    #region public int GetNewId()
    public int GetNewId()
    {
      // Stays -1 unless the remote call completes and assigns a value.
      int returnValue = -1;
      ExecuteSafe(() =>
      {
        returnValue = this.Service.GetNewId(this.ServiceType);
      }, -1);

      return returnValue;
    }
    #endregion public int GetNewId()


    #region public TRepository GetList()
    /// <summary>
    /// Always returns the same repository instance, which can still be empty when it returns
    /// because the load runs asynchronously.
    /// </summary>
    public TRepository GetList(bool forceReload = false)
    {
      lock (mutex)
      {
        if (_Repository == null)
        {
          _Repository = new TRepository();
        }
      }

      if (forceReload)
      {
        _Repository.IsLoading = true;
        _Repository.Clear();
        // Clearing and then accepting changes leaves an empty repository with no pending changes
        // before the reset is announced.
        _Repository.AcceptChanges();

        // Going through OnCollectionChanged clears the repository again and sends subscribers a
        // Reset that carries Guid.Empty as the item id.
        OnCollectionChanged(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Reset, this.Repository), ServiceType);
      }



      // A load starts only for an empty repository, so repeated calls on a filled one make no
      // server call.
      if (_Repository.Count == 0)
      {
        // Reset here, so a caller that waits on WaitForListLoaded right after this call waits for the load.
        waitForListLoaded.Reset();
        ExecuteSafeAsync(() =>
        {
          BeginGetList();
        }, -1);
      }

      return _Repository;
    }
    #endregion public TRepository GetList()


    #region public virtual void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type)
    /// <summary>
    /// Übernimmt die gemeldete Änderung in das Repository und leitet sie an die Abonnenten weiter
    /// </summary>
    /// <param name="info">Enthält die notwendigen Informationen zum durchgeführten Befehl</param>
    /// <param name="type">Typ des Services / der Collection</param>
    public virtual void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type)
    {
      // A null notification changes nothing and is not forwarded to subscribers.
      if (info == null)
      {
        return;
      }

      try
      {
        switch (info.Action)
        {
          case NotifyCollectionChangedAction.Add:
            {
              var item = info.Item as TModel;
              if (item != null)
              {
                // An item already in the repository is not inserted again, but its changes are
                // accepted in either case. An index beyond Count makes Insert throw, and the catch
                // below rethrows that.
                if (_Repository.Contains(item) == false)
                {
                  _Repository.Insert(info.Index, item);
                }
                item.AcceptChanges();
              }
            }
            break;
          case NotifyCollectionChangedAction.Remove:
            {
              // The item is removed only if the index is in range and the item there has the
              // reported id; otherwise nothing changes, but subscribers are still notified.
              if ((info.Index < _Repository.Count) && (info.Index >= 0))
                if (_Repository[info.Index].Id == info.ItemId)
                {
                  _Repository.RemoveAt(info.Index);
                }
            }
            break;
          case NotifyCollectionChangedAction.Reset:
            {
              _Repository.Clear();
            }
            break;
          case NotifyCollectionChangedAction.Replace:
            {
              var item = info.Item as TModel;
              if (item != null)
              {
                var dbItem = _Repository.GetById(info.ItemId);
                // If no item has the id, the last item is used when its Id is 0 and it equals the
                // incoming item. Example: repository [A(Id 5), B(Id 0)] and a Replace with ItemId
                // 7 whose item equals B; GetById(7) is null, so B is updated in place.
                if ((dbItem == null) && (_Repository.Count > 0))
                {
                  var lastItem = _Repository[_Repository.Count - 1];

                  if ((lastItem.Id == 0) && lastItem.Equals(item))
                  {
                    dbItem = lastItem;
                  }
                }

                if (dbItem != null)
                {
                  dbItem.Update(item);
                  dbItem.AcceptChanges();

                  // Subscribers receive the repository's own instance instead of the transmitted
                  // copy.
                  info.Item = dbItem;
                }

              }
            }
            break;
        }
      }
      catch (ArgumentOutOfRangeException ex)
      {
        // Rethrows with the action name as the parameter name and the original exception as the
        // inner one.
        throw new ArgumentOutOfRangeException(info.Action.ToString(), ex);

      }

      // Raised after the repository is updated, even when the notification changed nothing.
      if (_CollectionChanged != null)
      {
        _CollectionChanged(this, new EventArgs<CollectionChangedInfo>(info));
      }
    }
    #endregion public virtual void OnCollectionChanged(CollectionChangedInfo info)


    #region public void Save()
    public void Save()
    {
      if (_Repository.IsDirty == false)
      {
        return;
      }

      // Unlike the other Save overloads, this one goes through the synchronous ExecuteSafe.
      ExecuteSafe(() =>
      {
        return BeginSave(_Repository);
      }, -1);
    }
    #endregion public void Save()


    #region public void Save(TRepository repository)
    public void Save(TRepository repository)
    {
      if (repository.IsDirty == false)
      {
        return;
      }

      ExecuteSafeAsync(() =>
      {
        return BeginSave(repository);
      }, -1);
    }
    #endregion public void Save(TRepository repository)


    #region public void Save(TModel item)
    public void Save(TModel item)
    {
      if (item.IsDirty == false)
      {
        return;
      }

      ExecuteSafeAsync(() =>
      {
        return BeginSave(item);
      }, -1);
    }
    #endregion public void Save(TModel item)


    /// <summary>
    /// Ids are assigned first, one GetNewId call per item without a positive id; if that returns
    /// -1, the item keeps a non-positive id. A false result from Save returns before deletions and
    /// AcceptChanges, so the changes stay pending.
    /// </summary>
    protected virtual bool BeginSave(TRepository repository)
    {
      var saveList = new List<TModel>();

      foreach (var item in repository)
      {
        if (item.Id <= 0)
        {
          item.Id = GetNewId();
        }

        if (item.ChangeState != ChangeState.None)
        {
          saveList.Add(item);
        }
      }

      // If nothing has changed, the save call is skipped, but removed items are still deleted. The
      // result of Delete is not checked.
      if (saveList.Count > 0 && Service.Save(saveList, ServiceType) == false)
      {
        return false;
      }

      if (repository.RemovedItems.Count > 0)
      {
        Service.Delete(repository.RemovedItems, ServiceType);
      }

      repository.AcceptChanges();

      return true;
    }
    protected virtual bool BeginSave(TModel item)
    {
      if (item.Id <= 0)
      {
        item.Id = GetNewId();
      }

      // On failure AcceptChanges is skipped, so the item stays dirty.
      if (Service.Save(item, ServiceType) == false)
      {
        return false;
      }

      item.AcceptChanges();

      return true;
    }

    public void Delete(TModel item)
    {
      // Only the server is asked to delete; the local repository is not changed here.
      ExecuteSafeAsync(() =>
      {
        BeginRemove(item);
      }, -1);
    }

    private void BeginRemove(TModel item)
    {
      Service.Delete(item, ServiceType);
    }


    #region public void Dispose()
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the wait handle is disposed; the repository and the callback registration made in
    /// Initialize are left as they are.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (WaitForListLoaded != null)
        {
          WaitForListLoaded.Dispose();
        }
      }
    }
    #endregion public void Dispose()
  }
}
