/*
 * Holds the display data for one catalog device. The constructor derives every value from a
 * Device, using CatalogHelper and culture lookup. Plain string fields are resolved once for the
 * current UI culture, while GlobalObject<string> fields are left for the view to resolve. Each
 * property raises change notification only when the new value differs. A null device gets only the
 * type flags, the default Ethernet text and an empty Image, and stays disabled.
 */
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Resources;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;
using JaldeMex.CustomerSoftware.Pace.ShellToolkit.ViewModel;
using System;
using System.Globalization;
using System.Linq;
namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel
{
    public class CatalogItemViewModel : ViewModelBase
    {
        private string _reference;
        private string _voltage;
        private GlobalObject<string> _output;
        private GlobalObject<string> _input;
        /// <summary>
        /// Starts empty rather than null, although the constructor may later set it to null through
        /// GetLocalisation.
        /// </summary>
        private string _image = string.Empty;
        private string _ethernet;
        private string _description;
        private bool _isCpu;
        private bool _isExpander;
        private bool _isCartridge;
        private Device _deviceSource;
        private GlobalObject<string> _format;
        private GlobalObject<string> _terminalBlock;
        private GlobalObject<string> _moduleType;
        private GlobalObject<string> _powerSupply;
        private GlobalObject<string> _commPorts;
        private GlobalObject<string> _features;
        private string _consumption5V;
        private string _consumption24V;
        private string _capacity5V;
        private string _capacity24V;
        /// <summary>
        /// Stays false unless the constructor receives a device. ModuleCatalog's section selection
        /// skips items whose flag is false.
        /// </summary>
        private bool _isEnabled;
        private UncompatibleModuleType _uncompatibleModuleType;
        private const string EthernetModuleId = "ETHERNET";
        /// <summary>
        /// For example, consumptions of 120 and 40 give "120 mA/5V, 40 mA/24V".
        /// </summary>
        private const string VoltageTemplate = "{0} mA/5V, {1} mA/24V";
        /// <summary>
        /// For example, 120 gives "120 mA".
        /// </summary>
        private const string CurrentTemplate = "{0} mA";

        #region constructors

        public CatalogItemViewModel(Device deviceSource)
        {
            // Defaults to the localized "No" and switches to "Yes" below only when the device has
            // a module with the Ethernet id.
            _ethernet = LocalizationResources.lblNo;
            // The type flags are computed before the null check, so CatalogHelper receives the
            // device even when it is null.
            IsCpu = CatalogHelper.IsCpu(deviceSource);
            IsExpander = CatalogHelper.IsExpander(deviceSource);
            IsCartridge = CatalogHelper.IsCartridge(deviceSource);
            DeviceSource = deviceSource;
            if(deviceSource != null)
            {
                Reference = GetLocalisation(deviceSource.Informations.Name);
                Description = GetLocalisation(deviceSource.Informations.Description);
                Image = GetLocalisation(deviceSource.Informations.Image);

                // The id comparison is exact and case-sensitive. The loop does not stop at a
                // match, but extra matches set the same value.
                foreach(Module module in deviceSource.Modules)
                {
                    if(module.ModuleId == EthernetModuleId)
                    {
                        Ethernet = LocalizationResources.lblYes;
                    }
                }
                IsEnabled = true;

                // When CatalogHelper gives no input text, the label falls back to the larger of
                // the digital and analog input counts, formatted invariantly and tagged with the
                // current UI culture. For example, 8 digital and 2 analog inputs give "8".
                Input = CatalogHelper.GetInputText(deviceSource) ?? new GlobalObject<string>(CultureInfo.CurrentUICulture, Math.Max(CatalogHelper.GetDigitalInputsNumber(deviceSource), CatalogHelper.GetAnalogInputsNumber(deviceSource)).ToString(CultureInfo.InvariantCulture));
                // Same fallback for outputs. For example, 0 digital and 4 analog outputs give "4".
                Output = CatalogHelper.GetOutputText(deviceSource) ?? new GlobalObject<string>(CultureInfo.CurrentUICulture, Math.Max(CatalogHelper.GetDigitalOutputsNumber(deviceSource), CatalogHelper.GetAnalogOutputsNumber(deviceSource)).ToString(CultureInfo.InvariantCulture));
                Format = CatalogHelper.GetFormat(deviceSource);
                TerminalBlock = CatalogHelper.GetTerminalBlock(deviceSource);
                ModuleType = CatalogHelper.GetModuleTypeText(deviceSource);
                PowerSupply = CatalogHelper.GetPowerSupplyText(deviceSource);
                CommPorts = CatalogHelper.GetCommPortsText(deviceSource);
                Features = CatalogHelper.GetFeaturesText(deviceSource);
                // Both integers are reused: GetPowerCapacity fills them first, and
                // GetPowerConsumption then overwrites them.
                int consumptionSystem, consumption24;
                CatalogHelper.GetPowerCapacity(deviceSource, out consumptionSystem, out consumption24);
                Capacity5V = string.Format(CurrentTemplate, consumptionSystem);
                Capacity24V = string.Format(CurrentTemplate, consumption24);
                CatalogHelper.GetPowerConsumption(deviceSource, out consumptionSystem, out consumption24);
                Consumption5V = string.Format(CurrentTemplate, consumptionSystem);
                Consumption24V = string.Format(CurrentTemplate, consumption24);
                // Voltage is formatted after the second call, so it shows consumption rather than
                // capacity. For example, a consumption of 120/40 gives "120 mA/5V, 40 mA/24V".
                Voltage = string.Format(VoltageTemplate, consumptionSystem, consumption24);
            }

        }
        #endregion constructors


        #region methods
        /// <summary>
        /// Returns the value for the current UI culture when AvailableCultures lists that culture,
        /// and otherwise Default. A null object returns null, which is how Reference, Description
        /// and Image can end up null.
        /// </summary>
        private static string GetLocalisation(GlobalObject<string> localisedObject)
        {
            string objectLocalisedValue = null;
            if (localisedObject != null)
            {
                objectLocalisedValue = localisedObject.AvailableCultures.Contains(CultureInfo.CurrentUICulture) ? localisedObject[CultureInfo.CurrentUICulture] : localisedObject.Default;
            }
            return objectLocalisedValue;
        }
        #endregion methods


        #region properties
        /// <summary>
        /// Holds the localized yes/no text that the constructor sets from the device's module list.
        /// </summary>
        public string Ethernet
        {
            get
            {
                return _ethernet;
            }
            set
            {
                // Like every setter in this class, this one notifies only on an actual change, so
                // assigning the same value triggers no binding update.
                if (_ethernet != value)
                {
                    _ethernet = value;
                    OnPropertyChanged("Ethernet");
                }
            }
        }

        public GlobalObject<string> TerminalBlock
        {
            get
            {
                return _terminalBlock;
            }
            set
            {
                if (_terminalBlock != value)
                {
                    _terminalBlock = value;
                    OnPropertyChanged("TerminalBlock");
                }
            }
        }

        public GlobalObject<string> Format
        {
            get
            {
                return _format;
            }
            set
            {
                if (_format != value)
                {
                    _format = value;
                    OnPropertyChanged("Format");
                }
            }
        }

        public string Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                if (_reference != value)
                {
                    _reference = value;
                    OnPropertyChanged("Reference");
                }
            }
        }

        /// <summary>
        /// Combined 5V/24V consumption text built from VoltageTemplate.
        /// </summary>
        public string Voltage
        {
            get
            {
                return _voltage;
            }
            set
            {
                if (_voltage != value)
                {
                    _voltage = value;
                    OnPropertyChanged("Voltage");
                }
            }
        }

        public GlobalObject<string> Output
        {
            get
            {
                return _output;
            }
            set
            {
                if (_output != value)
                {
                    _output = value;
                    OnPropertyChanged("Output");
                }
            }
        }

        public GlobalObject<string> Input
        {
            get
            {
                return _input;
            }
            set
            {
                if (_input != value)
                {
                    _input = value;
                    OnPropertyChanged("Input");
                }
            }
        }

        /// <summary>
        /// Localized image value from the device information, or null when the device has none.
        /// </summary>
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from CatalogHelper and never recomputed when DeviceSource
        /// changes.
        /// </summary>
        public bool IsCpu
        {
            get
            {
                return _isCpu;
            }
            set
            {
                if (_isCpu != value)
                {
                    _isCpu = value;
                    OnPropertyChanged("IsCpu");
                }
            }
        }

        public bool IsExpander
        {
            get
            {
                return _isExpander;
            }
            set
            {
                if (_isExpander != value)
                {
                    _isExpander = value;
                    OnPropertyChanged("IsExpander");
                }
            }
        }

        public bool IsCartridge
        {
            get
            {
                return _isCartridge;
            }
            set
            {
                if (_isCartridge != value)
                {
                    _isCartridge = value;
                    OnPropertyChanged("IsCartridge");
                }
            }
        }

        /// <summary>
        /// ModuleCatalog reads this to decide whether a selected item counts as a CPU before
        /// sending or dragging it.
        /// </summary>
        public Device DeviceSource
        {
            get
            {
                return _deviceSource;
            }
            set
            {
                if (_deviceSource != value)
                {
                    _deviceSource = value;
                    OnPropertyChanged("DeviceSource");
                }
            }
        }

        /// <summary>
        /// A plain auto-property: the constructor never sets it and no change notification is
        /// raised.
        /// </summary>
        public int Family { get; set; }

        public GlobalObject<string> ModuleType
        {
            get
            {
                return _moduleType;
            }
            set
            {
                if (_moduleType != value)
                {
                    _moduleType = value;
                    OnPropertyChanged("ModuleType");
                }
            }
        }

        public GlobalObject<string> PowerSupply
        {
            get
            {
                return _powerSupply;
            }
            set
            {
                if (_powerSupply != value)
                {
                    _powerSupply = value;
                    OnPropertyChanged("PowerSupply");
                }
            }
        }

        public GlobalObject<string> CommPorts
        {
            get
            {
                return _commPorts;
            }
            set
            {
                if (_commPorts != value)
                {
                    _commPorts = value;
                    OnPropertyChanged("CommPorts");
                }
            }
        }

        public GlobalObject<string> Features
        {
            get
            {
                return _features;
            }
            set
            {
                if (_features != value)
                {
                    _features = value;
                    OnPropertyChanged("Features");
                }
            }
        }

        /// <summary>
        /// "N mA" text from GetPowerConsumption. The 24V variant below comes from the same call.
        /// </summary>
        public string Consumption5V
        {
            get
            {
                return _consumption5V;
            }
            set
            {
                if (_consumption5V != value)
                {
                    _consumption5V = value;
                    OnPropertyChanged("Consumption5V");
                }
            }
        }

        public string Consumption24V
        {
            get
            {
                return _consumption24V;
            }
            set
            {
                if (_consumption24V != value)
                {
                    _consumption24V = value;
                    OnPropertyChanged("Consumption24V");
                }
            }
        }

        /// <summary>
        /// "N mA" text from GetPowerCapacity, read before the consumption values replace the shared
        /// integers.
        /// </summary>
        public string Capacity5V
        {
            get
            {
                return _capacity5V;
            }
            set
            {
                if (_capacity5V != value)
                {
                    _capacity5V = value;
                    OnPropertyChanged("Capacity5V");
                }
            }
        }

        public string Capacity24V
        {
            get
            {
                return _capacity24V;
            }
            set
            {
                if (_capacity24V != value)
                {
                    _capacity24V = value;
                    OnPropertyChanged("Capacity24V");
                }
            }
        }

        /// <summary>
        /// True only for items built from an actual device, unless someone sets it later.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Not set by the constructor, so it keeps the enum's default value until assigned.
        /// </summary>
        public UncompatibleModuleType UncompatibleModuleType
        {
            get { return _uncompatibleModuleType; }
            set
            {
                if (_uncompatibleModuleType != value)
                {
                    _uncompatibleModuleType = value;
                    OnPropertyChanged("UncompatibleModuleType");
                }
            }
        }
        #endregion properties
    }
}
