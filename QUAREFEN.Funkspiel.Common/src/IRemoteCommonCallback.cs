namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Callback contract of the common service, made of the callbacks of its contracts.
    /// </summary>
    public interface IRemoteCommonCallback : IRemoteGenericCallback, IRemoteMessageCallback, IRemoteUpdateCallback, IRemoteFileCallback
    {
    }
}
