/*
 * Binding converter from a message severity to a small status bitmap: Error and Warning map to
 * their icons and any other severity to null, which shows no icon.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.Integration.Driver.Implementation.InformationCenter.WPF
{
    public class SeverityToStatusIconConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is not a MessageSeverity.
            MessageSeverity severity = (MessageSeverity)value;
            if (severity == MessageSeverity.Error)
            {
                return ResourcesWpfMapper.TerminalImages.GetBitmapSource("ErrorSmall");
            }
            if (severity == MessageSeverity.Warning)
            {
                return ResourcesWpfMapper.TerminalImages.GetBitmapSource("WarningSmall");
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings work, since ConvertBack always throws.
            throw new NotImplementedException();
        }
    }
}
