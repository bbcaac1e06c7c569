#region Imports Directives

using System;
using System.Windows.Data;
using System.Globalization;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Resources;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules;

#endregion

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Converters
{
    /// <summary>
    /// Gives the tooltip explaining why a module cannot be placed with a controller or expander.
    /// </summary>
    internal class UncompatibleModuleTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts an UncompatibleModuleType value into its localized tooltip text. Any other value gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an UncompatibleModuleType, null included, is treated as None,
            // which gives an empty string.
            UncompatibleModuleType uncompatibleModuleType = value is UncompatibleModuleType ? (UncompatibleModuleType)value : UncompatibleModuleType.None;
            switch (uncompatibleModuleType)
            {
                case UncompatibleModuleType.ModuleWithController:
                    return LocalizationResources.uncompatibleModuleWithControllerTooltip;
                case UncompatibleModuleType.CartridgeWithController:
                    return LocalizationResources.uncompatibleCartridgeWithControllerTooltip;
                case UncompatibleModuleType.ModuleWithExpander:
                    return LocalizationResources.uncompatibleModuleWithExpanderTooltip;
                // Any other enum value gives an empty tooltip rather than an error.
                default :
                    return string.Empty;
            }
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
