/*
 * Base class for client services that wraps remote calls in retries and raises property change
 * notifications. The Action overloads wrap the call as a Func<bool> that reports success. The
 * async overloads run ExecuteSafe on a new task. ExecuteSafe retries with short pauses, gives up
 * at once when the endpoint is not found, and reports the last communication or timeout error.
 * Reports are limited to one per exception type per minute, tracked in a static dictionary shared
 * by every derived service. Connect and Initialize are empty hooks for subclasses.
 */
using QUAREFEN.Workspace;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Threading;
using System.ComponentModel;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public abstract class BaseService : INotifyPropertyChanged
    {
        const int defaultTries = 3;

        [Obsolete]
        public ErrorReportService ErrorService => ServiceFactory.Get<ErrorReportService>();

        protected static Dictionary<Type, DateTime> LastErrorReport = new Dictionary<Type, DateTime>();

        protected void ExecuteSafeAsync(Action action, int tries = -1, bool sendReport = true)
        {
            // A void action that returns without throwing counts as a success, so it is never
            // retried.
            ExecuteSafeAsync(() => 
            {
                action();
                return true;
            }, tries, sendReport);
        }

        protected void ExecuteSafeAsync(Func<bool> action, int tries = -1, bool sendReport = true)
        {
            // The task is not returned, so callers never see the result or any exception
            // ExecuteSafe does not catch.
            Task.Factory.StartNew(() => ExecuteSafe(action, tries, sendReport));
        }

        protected virtual void ExecuteSafe(Action action, int tries = -1, bool sendReport = true)
        {
            ExecuteSafe(() =>
            {
                action();
                return true;
            }, tries, sendReport);
        }

        /// <summary>
        /// Returns true as soon as the action returns true. A false result uses up one try without
        /// storing an exception. With the default -1 there are three attempts and two 500 ms
        /// pauses.
        /// </summary>
        protected virtual bool ExecuteSafe(Func<bool> action, int tries = -1, bool sendReport = true)
        {
            if (tries <= 0)
            {
                tries = defaultTries;
            }

            Exception exception = null;

            while (tries > 0)
            {
                try
                {
                    if (action())
                    {
                        return true;
                    }
                }
                catch (EndpointNotFoundException)
                {
                    // An unreachable endpoint ends the call without retrying or reporting.
                    return false;
                }
                catch (CommunicationException ex)
                {
                    exception = ex;
                }
                catch (TimeoutException ex)
                {
                    exception = ex;
                }

                tries--;

                // Skips the pause after the final attempt.
                if (tries > 0)
                {
                    Thread.Sleep(500);
                }
            }

            if (sendReport && exception != null)
            {
                // Calls failing on several threads at once check and note the time one after another;
                // the report itself is sent outside the lock, so it holds up no other call.
                lock (LastErrorReport)
                {
                    if (LastErrorReport.ContainsKey(exception.GetType()))
                    {
                        // Example: if a TimeoutException was reported 30 seconds ago, this one is
                        // dropped; after 60 seconds it is sent and the stored time renewed.
                        if ((DateTime.Now - LastErrorReport[exception.GetType()]).TotalSeconds < 60)
                        {
                            return false;
                        }
                    }

                    LastErrorReport[exception.GetType()] = DateTime.Now;
                }

                ErrorService.Send(exception, true, null);
            }

            return false;
        }

        public virtual void Connect()
        {
        }

        public virtual void Initialize()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
