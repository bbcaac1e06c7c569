/*
 * Loads the whole data file in the constructor and then serves it from memory. Family elements
 * fill three maps: their order by id, id to section key, and section key to label. Device elements
 * become Device objects whose texts carry a value in the file's default culture plus any
 * Translation children. The query methods read only these collections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog.Exceptions;
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.ServicesCatalog
{
    /// <summary>
    /// The catalogue read from its data file (modules.xml): the families in their order, each
    /// with its section key and label, and the devices.
    /// </summary>
    public class CatalogueService : ICatalogueService
    {
        /// <summary>
        /// Attribute names copied into Device.Texts when present; CatalogHelper reads them back by
        /// the same names.
        /// </summary>
        private static readonly string[] TextFields = { "Input", "Output", "Format", "TerminalBlock", "ModuleType", "PowerSupply", "CommPorts", "Features" };

        /// <summary>
        /// Ids in document order; FamilyComparator ranks by position in this list.
        /// </summary>
        private readonly List<int> _familyOrder = new List<int>();
        private readonly Dictionary<int, string> _familyGroups = new Dictionary<int, string>();
        /// <summary>
        /// Keyed by section key; several families may share one key, and the first family's label
        /// is kept.
        /// </summary>
        private readonly Dictionary<string, GlobalObject<string>> _familyTranslations = new Dictionary<string, GlobalObject<string>>();
        private readonly List<Device> _devices = new List<Device>();

        public CatalogueService(string dataFilePath)
        {
            // XDocument.Load throws when the file is missing or is not well-formed XML, so
            // construction fails.
            XElement catalogue = XDocument.Load(dataFilePath).Root;
            // A missing Culture attribute casts to null, which GetCultureInfo rejects with an
            // exception.
            CultureInfo defaultCulture = CultureInfo.GetCultureInfo((string)catalogue.Attribute("Culture"));
            ResourcePath = (string)catalogue.Attribute("ResourcePath");

            foreach (XElement family in catalogue.Elements("Family"))
            {
                // The int cast throws when Id is absent. A duplicate id appears twice in the
                // order, where IndexOf finds the first, and the later Group replaces the earlier
                // one.
                int familyId = (int)family.Attribute("Id");
                string familyGroup = (string)family.Attribute("Group");
                _familyOrder.Add(familyId);
                _familyGroups[familyId] = familyGroup;
                // A family with no Group gives a null key, which ContainsKey rejects with
                // ArgumentNullException.
                if (!_familyTranslations.ContainsKey(familyGroup))
                    _familyTranslations[familyGroup] = ReadText(family, "Label", defaultCulture);
            }

            foreach (XElement element in catalogue.Elements("Device"))
            {
                Device device = new Device();
                device.Informations.Name = ReadText(element, "Name", defaultCulture);
                device.Informations.Description = ReadText(element, "Description", defaultCulture);
                device.Informations.Image = ReadText(element, "Image", defaultCulture);
                device.Informations.Family.AddRange(ReadList(element, "Family"));
                device.Informations.Type = (string)element.Attribute("Type");
                // Empty rather than null, so range comparisons need no null check.
                device.Informations.Range = (string)element.Attribute("Range") ?? string.Empty;
                foreach (string field in TextFields)
                {
                    GlobalObject<string> text = ReadText(element, field, defaultCulture);
                    if (text != null)
                        device.Texts[field] = text;
                }
                // Absent numeric attributes become 0; a value that is present but not an integer
                // makes the cast throw.
                device.Capacity5V = (int?)element.Attribute("Capacity5V") ?? 0;
                device.Capacity24V = (int?)element.Attribute("Capacity24V") ?? 0;
                device.Consumption5V = (int?)element.Attribute("Consumption5V") ?? 0;
                device.Consumption24V = (int?)element.Attribute("Consumption24V") ?? 0;
                device.MaxExtensions = (int?)element.Attribute("MaxExtensions") ?? 0;
                device.SupportedExpansions.AddRange(ReadList(element, "Expansions"));
                device.SupportedCartridges.AddRange(ReadList(element, "Cartridges"));
                foreach (XElement module in element.Elements("Module"))
                {
                    // Count defaults to 1, so a Module element with only an Id counts as one.
                    device.Modules.Add(new Module { ModuleId = (string)module.Attribute("Id"), Count = (int?)module.Attribute("Count") ?? 1 });
                }
                _devices.Add(device);
            }
        }

        public string ResourcePath { get; private set; }

        public Dictionary<string, GlobalObject<string>> GetProductFamiliesTranslations()
        {
            return new Dictionary<string, GlobalObject<string>>(_familyTranslations);
        }

        public IEnumerable<Device> GetCatalogueItems()
        {
            // The internal list itself, in file order.
            return _devices;
        }

        public Device GetCatalogueItem(string reference)
        {
            // Matches the default-culture name exactly; with duplicate names, the first device in
            // file order wins.
            return _devices.FirstOrDefault(d => d.Informations.Name.ToString() == reference);
        }

        /// <summary>
        /// A family id that the catalogue lacks comes before every known one.
        /// </summary>
        public int FamilyComparator(int firstFamilyId, int secondFamilyId)
        {
            // IndexOf gives -1 for an unknown id. With order [3, 1, 7], comparing 1 and 7 gives 1
            // against 2, so -1, and an unknown id against 3 gives -1 against 0, so -1.
            return _familyOrder.IndexOf(firstFamilyId).CompareTo(_familyOrder.IndexOf(secondFamilyId));
        }

        public string GetGroupFamilyId(int familyId)
        {
            string familyGroup;
            if (!_familyGroups.TryGetValue(familyId, out familyGroup))
                throw new DeviceFamilyNotFoundException(familyId);
            return familyGroup;
        }

        /// <summary>
        /// The attribute's value in the catalogue's culture, with its Translation elements in
        /// other cultures; null when the element has no such attribute.
        /// </summary>
        private static GlobalObject<string> ReadText(XElement element, string field, CultureInfo defaultCulture)
        {
            XAttribute attribute = element.Attribute(field);
            if (attribute == null)
                return null;
            // Translations whose Field matches are applied after the default, so one in the
            // default culture replaces the attribute value, and a repeated culture keeps its last.
            GlobalObject<string> text = new GlobalObject<string>(defaultCulture, attribute.Value);
            foreach (XElement translation in element.Elements("Translation").Where(t => (string)t.Attribute("Field") == field))
            {
                text[CultureInfo.GetCultureInfo((string)translation.Attribute("Culture"))] = translation.Value;
            }
            return text;
        }

        private static string[] ReadList(XElement element, string name)
        {
            // Splits on single spaces and drops empty entries, so "A  B" gives two names and a
            // missing attribute gives none.
            return ((string)element.Attribute(name) ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
