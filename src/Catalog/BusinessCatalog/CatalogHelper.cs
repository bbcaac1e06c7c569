/*
 * Answers questions about catalogue data for callers that hold a Device or a section key. The kind
 * tests compare Informations.Type or Range with fixed strings, the text getters look up
 * Device.Texts by field name, and the counts sum the device's Module entries. Every device method
 * first checks for null and then returns false, null or 0, so callers need no null checks of their
 * own. Section keys are the Group strings that CatalogueService maps from family ids.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog
{
    /// <summary>
    /// Reads the kind and the figures of a catalogue device, and the kind of a catalogue section
    /// from its key. A null device is of no kind and has no data.
    /// </summary>
    public static class CatalogHelper
    {
        /// <summary>
        /// Compared with ==, which is ordinal and case-sensitive, so "cpu" in the data file is not
        /// a controller.
        /// </summary>
        private const string CpuType = "Cpu";
        private const string ExpanderType = "Expander";
        private const string CartridgeType = "Cartridge";
        private const string ModemType = "Modem";
        /// <summary>
        /// Matched against Informations.Range, which CatalogueService sets to empty when the data
        /// has no Range, so such devices are neither TM2 nor TM3.
        /// </summary>
        private const string TM2Range = "TM2";
        private const string TM3Range = "TM3";

        /// <summary>
        /// Section keys as the Group attribute of a Family element gives them; the same ordinal
        /// comparison applies.
        /// </summary>
        private const string CpuFamilyGroup = "Family:Controllers";
        private const string CartridgeFamilyGroup = "Family:Cartridges";
        private const string ExpertModuleFamilyGroup = "Family:ExpertModules";

        /// <summary>
        /// Values of Module.ModuleId that the channel counts below select.
        /// </summary>
        private const string DigitalInputsId = "DI";
        private const string AnalogInputsId = "AI";
        private const string DigitalOutputsId = "DO";
        private const string AnalogOutputsId = "AO";

        public static bool IsCpu(Device device)
        {
            return device != null && device.Informations.Type == CpuType;
        }

        public static bool IsExpander(Device device)
        {
            return device != null && device.Informations.Type == ExpanderType;
        }

        public static bool IsCartridge(Device device)
        {
            return device != null && device.Informations.Type == CartridgeType;
        }

        public static bool IsModem(Device device)
        {
            return device != null && device.Informations.Type == ModemType;
        }

        /// <summary>
        /// A device's Range holds one value, so at most one of IsTM2 and IsTM3 is true.
        /// </summary>
        public static bool IsTM2(Device device)
        {
            return device != null && device.Informations.Range == TM2Range;
        }

        public static bool IsTM3(Device device)
        {
            return device != null && device.Informations.Range == TM3Range;
        }

        /// <summary>
        /// Whether the section key (as ICatalogueService.GetGroupFamilyId gives it) is the
        /// controllers' section.
        /// </summary>
        public static bool IsCpu(string familyGroup)
        {
            return familyGroup == CpuFamilyGroup;
        }

        public static bool IsCartridge(string familyGroup)
        {
            return familyGroup == CartridgeFamilyGroup;
        }

        public static bool IsExpertModule(string familyGroup)
        {
            return familyGroup == ExpertModuleFamilyGroup;
        }

        /// <summary>
        /// These getters return null both for a null device and for a field the data file did not
        /// give, so a caller must check for null before reading the text.
        /// </summary>
        public static GlobalObject<string> GetInputText(Device device)
        {
            return GetText(device, "Input");
        }

        public static GlobalObject<string> GetOutputText(Device device)
        {
            return GetText(device, "Output");
        }

        public static GlobalObject<string> GetFormat(Device device)
        {
            return GetText(device, "Format");
        }

        public static GlobalObject<string> GetTerminalBlock(Device device)
        {
            return GetText(device, "TerminalBlock");
        }

        public static GlobalObject<string> GetModuleTypeText(Device device)
        {
            return GetText(device, "ModuleType");
        }

        public static GlobalObject<string> GetPowerSupplyText(Device device)
        {
            return GetText(device, "PowerSupply");
        }

        public static GlobalObject<string> GetCommPortsText(Device device)
        {
            return GetText(device, "CommPorts");
        }

        public static GlobalObject<string> GetFeaturesText(Device device)
        {
            return GetText(device, "Features");
        }

        /// <summary>
        /// Sum of the Count of every module with id DI; for instance, DI modules of 8 and 16 give
        /// 24, and a device without one gives 0.
        /// </summary>
        public static int GetDigitalInputsNumber(Device device)
        {
            return GetChannelsNumber(device, DigitalInputsId);
        }

        public static int GetAnalogInputsNumber(Device device)
        {
            return GetChannelsNumber(device, AnalogInputsId);
        }

        public static int GetDigitalOutputsNumber(Device device)
        {
            return GetChannelsNumber(device, DigitalOutputsId);
        }

        public static int GetAnalogOutputsNumber(Device device)
        {
            return GetChannelsNumber(device, AnalogOutputsId);
        }

        /// <summary>
        /// Current that the device supplies on the 5 V bus and at 24 V, in mA.
        /// </summary>
        public static void GetPowerCapacity(Device device, out int capacity5V, out int capacity24V)
        {
            // A null device reports 0 for both outputs, since out parameters must be set on every
            // path.
            capacity5V = device != null ? device.Capacity5V : 0;
            capacity24V = device != null ? device.Capacity24V : 0;
        }

        /// <summary>
        /// Current that the device draws from the 5 V bus and at 24 V, in mA.
        /// </summary>
        public static void GetPowerConsumption(Device device, out int consumption5V, out int consumption24V)
        {
            consumption5V = device != null ? device.Consumption5V : 0;
            consumption24V = device != null ? device.Consumption24V : 0;
        }

        public static int GetNumberOfSupportedExtensions(Device device)
        {
            // The device's maximum from the data file, or 0 when it was not given.
            return device != null ? device.MaxExtensions : 0;
        }

        /// <summary>
        /// Names of the expansion modules that the controller takes; null for no controller.
        /// </summary>
        public static List<string> GetSupportedExpansion(Device device)
        {
            // Returns the device's own list, not a copy, so changes by the caller show in the
            // catalogue's device.
            return device != null ? device.SupportedExpansions : null;
        }

        /// <summary>
        /// Names of the cartridges that the controller takes; null for no controller.
        /// </summary>
        public static List<string> GetSupportedCartridge(Device device)
        {
            return device != null ? device.SupportedCartridges : null;
        }

        private static GlobalObject<string> GetText(Device device, string field)
        {
            // Starts at null so that a null device or a missing key both yield null; TryGetValue
            // also sets it to null on a miss.
            GlobalObject<string> text = null;
            if (device != null)
                device.Texts.TryGetValue(field, out text);
            return text;
        }

        private static int GetChannelsNumber(Device device, string channelsId)
        {
            // Where keeps every match, so several modules of one id add up, and Sum over none
            // gives 0.
            return device != null ? device.Modules.Where(m => m.ModuleId == channelsId).Sum(m => m.Count) : 0;
        }
    }
}
