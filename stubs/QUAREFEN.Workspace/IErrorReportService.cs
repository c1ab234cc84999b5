// Stand-in for the maker's WPF workspace library, which can't be had here (see README, stubs/).
using System;

namespace QUAREFEN.Workspace
{
    /// <summary>
    /// Service that reports an exception.
    /// </summary>
    public interface IErrorReportService
    {
        bool Log(Exception ex);
    }
}
