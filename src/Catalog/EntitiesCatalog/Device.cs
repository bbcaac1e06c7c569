using System.Collections.Generic;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog
{
    /// <summary>
    /// One catalogue item as the data file describes it. CatalogHelper reads its data.
    /// </summary>
    public class Device
    {
        public Device()
        {
            Informations = new DeviceInformations();
            Modules = new List<Module>();
            Texts = new Dictionary<string, GlobalObject<string>>();
            SupportedExpansions = new List<string>();
            SupportedCartridges = new List<string>();
        }

        public DeviceInformations Informations { get; private set; }

        /// <summary>
        /// The device's functions: a communication port such as ETHERNET, or a kind of I/O
        /// channel (DI, DO, AI, AO) with its number of channels.
        /// </summary>
        public List<Module> Modules { get; private set; }

        /// <summary>
        /// Localized texts by field name (Input, Output, Format, TerminalBlock, ModuleType,
        /// PowerSupply, CommPorts, Features); a field that the device lacks is absent.
        /// </summary>
        public Dictionary<string, GlobalObject<string>> Texts { get; private set; }

        /// <summary>
        /// Current that a controller or an expander supplies to the modules, in mA.
        /// </summary>
        public int Capacity5V { get; set; }
        public int Capacity24V { get; set; }

        /// <summary>
        /// Current that the device draws, in mA.
        /// </summary>
        public int Consumption5V { get; set; }
        public int Consumption24V { get; set; }

        /// <summary>
        /// How many expansion modules a controller takes.
        /// </summary>
        public int MaxExtensions { get; set; }

        /// <summary>
        /// Names of the expansion modules and of the cartridges that a controller takes.
        /// </summary>
        public List<string> SupportedExpansions { get; private set; }
        public List<string> SupportedCartridges { get; private set; }
    }

    public class DeviceInformations
    {
        public DeviceInformations()
        {
            Family = new List<string>();
        }

        public GlobalObject<string> Name { get; set; }
        public GlobalObject<string> Description { get; set; }
        public GlobalObject<string> Image { get; set; }

        /// <summary>
        /// Family values in the form "Family:12" or "12".
        /// </summary>
        public List<string> Family { get; private set; }

        /// <summary>
        /// Cpu, Expander, Cartridge, Modem, ExpertModule or Module.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The module range, TM2 or TM3; empty for a device outside them.
        /// </summary>
        public string Range { get; set; }
    }

    public class Module
    {
        public string ModuleId { get; set; }
        public int Count { get; set; }
    }
}
