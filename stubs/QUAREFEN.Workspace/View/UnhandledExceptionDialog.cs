// Stand-in for the maker's WPF workspace library, which can't be had here (see README, stubs/).
// No window: the exception goes to standard error, and with send it is reported as a user who
// clicks "send" would.
using System;

namespace QUAREFEN.Workspace.View
{
    public static class UnhandledExceptionDialog
    {
        public static IErrorReportService Service { get; set; }

        public static void Show(Exception ex, bool send, bool askUser, string description = null)
        {
            Console.Error.WriteLine("{0}{1}", description == null ? string.Empty : description + Environment.NewLine, ex);

            if (send && Service != null)
            {
                Service.Log(ex);
            }
        }

        public static void ShowDialog(Exception ex, bool send, bool askUser, string description = null)
        {
            Show(ex, send, askUser, description);
        }
    }
}
