// Stand-in for ControlzEx.Theming, MahApps.Metro's theming library, which the package feed here
// does not serve: only the event-args type that App's theme handler takes.
using System;

namespace ControlzEx.Theming
{
    public class ThemeChangedEventArgs : EventArgs
    {
    }
}
