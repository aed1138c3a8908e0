/*
 * Two one-way converters from bool to Visibility that are mirror images. LikeConverter shows its
 * target when the value is false and UnlikeConverter when it is true, so two elements bound to the
 * same flag swap places. ConvertBack throws NotSupportedException in both.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace PhotoBucket.Uwp.Converter
{
    public class LikeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws for null or any value that is not a bool.
            return (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class UnlikeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
