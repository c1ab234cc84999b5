using System;
using System.Collections.Specialized;

using QUAREFEN.Core;
using QUAREFEN.Funkspiel.Common;


namespace QUAREFEN.Funkspiel.Client.Services
{
  /// <summary>
  /// Netzwerkteil des Basis Service: lädt die Liste vom Server.
  /// </summary>
  public abstract partial class GenericService<TModel, TRepository>
  {
    #region protected virtual void BeginGetList()
    /// <summary>
    /// Loads the list from the server into the repository. WaitForListLoaded is set again when the
    /// load ends, also when it fails.
    /// </summary>
    protected virtual void BeginGetList()
    {
      waitForListLoaded.Reset();

      try
      {
        var list = Service.GetList(ServiceType) as TRepository;

        if (list != null)
        {
          foreach (var item in list)
          {
            if (_Repository.Contains(item) == false)
            {
              _Repository.Add(item);
            }
          }
        }

        _Repository.AcceptChanges();
      }
      finally
      {
        _Repository.IsLoading = false;
        waitForListLoaded.Set();
      }

      // The subscribers are told directly: the virtual OnCollectionChanged would clear the list.
      if (_CollectionChanged != null)
      {
        _CollectionChanged(this, new EventArgs<CollectionChangedInfo>(new CollectionChangedInfo(Guid.Empty, NotifyCollectionChangedAction.Reset, _Repository)));
      }
    }
    #endregion protected virtual void BeginGetList()
  }
}
