// Stand-in for MahApps.Metro.IconPacks, which the package feed here does not serve. The icon
// glyphs and their font are not rebuilt: an icon shows its kind's name as text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]

namespace MahApps.Metro.IconPacks
{
    public enum PackIconMaterialKind
    {
        AccountGroup,
        AutoFix,
        Balloon,
        BasketFill,
        Bike,
        ClosedCaption,
        Coffee,
        Dumbbell,
        EmoticonHappy,
        Flower,
        Food,
        FormatQuoteClose,
        Halloween,
        Home,
        HumanChild,
        InformationVariant,
        Leaf,
        Lipstick,
        Palette,
        PartyPopper,
        Paw,
        Refresh,
        School,
        Shape,
        ShapePolygonPlus,
        Silverware,
        Soccer,
        Star,
        Upload,
        VectorLink
    }

    /// <summary>
    /// An icon element; Spin turns it round and round.
    /// </summary>
    public class MaterialDesignExtension : TextBlock
    {
        private PackIconMaterialKind _kind;
        private bool _spin;

        public MaterialDesignExtension()
        {
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = new RotateTransform();
        }

        public PackIconMaterialKind Kind
        {
            get { return _kind; }
            set
            {
                _kind = value;
                Text = value.ToString();
            }
        }

        public bool Spin
        {
            get { return _spin; }
            set
            {
                _spin = value;
                var turn = value ? new DoubleAnimation(0, 360, new Duration(System.TimeSpan.FromSeconds(1))) { RepeatBehavior = RepeatBehavior.Forever } : null;
                RenderTransform.BeginAnimation(RotateTransform.AngleProperty, turn);
            }
        }
    }
}
