using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Tallalio.Converters
{
    /// <summary>
    /// Base of the converters: usable both as a markup extension in XAML and as an IValueConverter.
    /// </summary>
    public abstract class BasicConverter : MarkupExtension, IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
