using System;
using System.ComponentModel;

namespace QUAREFEN.Funkspiel.Client
{
    /// <summary>
    /// used for debugging
    /// </summary>
    public static class DebugHelper
    {
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public static event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private static void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local first keeps a handler that unsubscribes between the
            // null check and the call from causing a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                // The sender is null because the class is static and has no instance to pass.
                handler(null, e);
            }
        }

        private static string _NOTUSE_Text;
        /// <summary>
        /// Gets current debug log
        /// </summary>
        public static string Text
        {
            get { return _NOTUSE_Text; }
            set
            {
                // Listeners are only notified when the text actually changes, so assigning the
                // same log again raises no event.
                if (_NOTUSE_Text != value)
                {
                    _NOTUSE_Text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Writes the specified text
        /// </summary>
        /// <param name="text">The text.</param>
        public static void Write(string text)
        {
            // Each entry is appended to the whole log, so the text grows without bound and every
            // write copies it and notifies listeners.
            Text += $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {text}\n";
        }
    }
}
