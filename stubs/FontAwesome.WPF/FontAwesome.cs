// Stand-in for FontAwesome.WPF, which the package feed here does not serve. The icon font is not
// rebuilt: the element shows its icon's name as text.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.fontawesome.io/icons/", "FontAwesome.WPF")]

namespace FontAwesome.WPF
{
    public enum FontAwesomeIcon
    {
        Spinner
    }

    public class FontAwesome : TextBlock
    {
        private FontAwesomeIcon _icon;

        public FontAwesomeIcon Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                Text = value.ToString();
            }
        }
    }
}
