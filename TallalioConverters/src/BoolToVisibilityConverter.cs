/*
 * Turns a bool into a WPF Visibility and back: true gives Visible, anything else gives Hidden, or
 * Collapsed when Collapsed is set, and Reverse inverts the bool first.
 */
namespace Tallalio.Converters
{
    public class BoolToVisibilityConverter : BasicConverter
    {
        /// <summary>
        /// Hands back this same instance, so its own Reverse and Collapsed settings apply wherever
        /// it is used.
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }

        public bool Reverse { get; set; }

        public bool Collapsed { get; set; }

        public BoolToVisibilityConverter(bool reverse = false, bool collapsed = false)
        {
            Reverse = reverse;
            Collapsed = collapsed;
        }
        /// <summary>
        /// Leaves both flags false, matching the defaults of the optional arguments above.
        /// </summary>
        public BoolToVisibilityConverter()
        {

        }

        public override object Convert(object value, System.Type targetType,
                                       object parameter,
                                       System.Globalization.CultureInfo culture)
        {
            bool visible = false;
            // A null or non-bool value counts as false, so with Reverse set it shows as Visible.
            if (value is bool && (bool)value)
            {
                visible = true;
            }

            if (Reverse)
            {
                visible = !visible;
            }

            // Example: true with Reverse set gives visible false, which maps to Hidden unless
            // Collapsed is true.
            return visible ? System.Windows.Visibility.Visible : Collapsed ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Hidden;

        }

        public override object ConvertBack(object value, System.Type targetType,
                                       object parameter,
                                        System.Globalization.CultureInfo culture)
        {
            // Visible gives true, Hidden, Collapsed or any other value false; Reverse flips it as in
            // Convert.
            bool visible = value is System.Windows.Visibility && (System.Windows.Visibility)value == System.Windows.Visibility.Visible;
            return Reverse ? !visible : visible;
        }

    }
}
