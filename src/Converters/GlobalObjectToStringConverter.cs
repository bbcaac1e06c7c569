#region Imports Directives

using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;

#endregion

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Converters
{
    /// <summary>
    /// Shows a localized GlobalObject&lt;string&gt; as text, preferring the current UI culture and
    /// falling back to its default value.
    /// </summary>
    public class GlobalObjectToStringConverter : IValueConverter
    {
        /// <summary>
        /// The functionality: 
        /// To convert the GlobalObject<string> object, first to retrieve the actual value according to the language setting. If there is no actual value should be used then use the default value.
        /// </summary>
        /// <see cref="JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization.GlobalObject<T>"/>       
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertedResult = null;
            GlobalObject<string> resultValue = value as GlobalObject<string>;
            // The culture argument from the binding is ignored, so the language shown always
            // follows the application's current UI culture.
            CultureInfo currentGlobalCulture = CultureInfo.CurrentUICulture;

            if ((resultValue != null) && (resultValue.AvailableCultures.Contains(currentGlobalCulture)))
            {
                convertedResult = resultValue[currentGlobalCulture];
            }
            else if (resultValue != null) //will use the default settign if current culture string is not be provided
            {
                convertedResult = resultValue.Default;
            }
            // Null when the bound value is not a GlobalObject<string>, so the target shows nothing
            // rather than the object's type name.
            return convertedResult;
        }

        /// <summary>
        /// This method is not necessary, so will throw NotImplementedException
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
