/*
 * Keeps the app to one running copy through a named mutex and sends unhandled exceptions to
 * message boxes. Errors on the UI thread are reported and the process keeps going.
 */
using ControlzEx.Theming;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Wpf.Ui.Appearance;
using Wpf.Ui.Controls;

namespace PhotoBucket
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The field is created already owned when the name is new. If another process already made
        /// the name, no ownership is granted and the check in OnStartup fails.
        /// </summary>
        private static Mutex? _singleton = new Mutex(true, "PhotoBucket");

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // A zero timeout makes this a non-blocking probe. The owning first copy gets true and
            // a later copy gets false at once.
            if (!_singleton.WaitOne(TimeSpan.Zero, true))
            {
                // Execution continues after this call, so the exception handlers below are still
                // installed.
                Current.Shutdown();
            }
            SetupExceptionHandling();
        }

        private void Current_ThemeChanged(object? sender, ThemeChangedEventArgs e)
        {
            // Ignores the theme carried in e and always reapplies the light Mica backdrop to
            // MainWindow.
            WindowBackgroundManager.UpdateBackground(
                MainWindow,
                ApplicationTheme.Light,
                WindowBackdropType.Mica,
                true
            );
        }

        private void SetupExceptionHandling()
        {
            // ToString includes the exception type and stack trace, not only the message.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                ShowMessage(e.ExceptionObject.ToString());

            DispatcherUnhandledException += (s, e) =>
            {
                // Marking it handled keeps the dispatcher, and so the app, running after the
                // error.
                e.Handled = true;
                ShowMessage(e.Exception.Message);
            };

            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                // Unobserved task faults are only marked observed, with no message shown.
                e.SetObserved();
            };
        }
        private void ShowMessage(string message)
        {
            System.Windows.MessageBox.Show(message, "Something went wrong ! Please try again...");
        }
    }
}
