// Stand-in for MahApps.Metro's controls (MahApps.Metro.Controls), which the package feed here does
// not serve. Only the members that PhotoBucket uses, each handing on to WPF's own controls.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Shows its selected item through ItemTemplate, between a back and a forward button. The first
    /// item is selected once items arrive.
    /// </summary>
    public class FlipView : Selector
    {
        static FlipView()
        {
            var page = new FrameworkElementFactory(typeof(ContentPresenter));
            page.SetBinding(ContentPresenter.ContentProperty, new Binding("SelectedItem") { RelativeSource = RelativeSource.TemplatedParent });
            page.SetBinding(ContentPresenter.ContentTemplateProperty, new Binding("ItemTemplate") { RelativeSource = RelativeSource.TemplatedParent });
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(Arrow("<", Dock.Left, -1));
            panel.AppendChild(Arrow(">", Dock.Right, 1));
            panel.AppendChild(page);
            TemplateProperty.OverrideMetadata(typeof(FlipView), new FrameworkPropertyMetadata(new ControlTemplate(typeof(FlipView)) { VisualTree = panel }));
        }

        private static FrameworkElementFactory Arrow(string text, Dock dock, int step)
        {
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(ContentControl.ContentProperty, text);
            button.SetValue(DockPanel.DockProperty, dock);
            button.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                var flip = (FlipView)((FrameworkElement)sender).TemplatedParent;
                flip.SelectedIndex = Math.Max(0, Math.Min(flip.Items.Count - 1, flip.SelectedIndex + step));
                e.Handled = true;
            }));
            return button;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// WPF's progress bar.
    /// </summary>
    public class MetroProgressBar : ProgressBar
    {
    }
}
