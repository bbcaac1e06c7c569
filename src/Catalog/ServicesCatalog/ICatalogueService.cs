using System.Collections.Generic;
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.ServicesCatalog
{
    /// <summary>
    /// The catalogue of devices and product families, which the host registers in the service
    /// locator.
    /// </summary>
    public interface ICatalogueService
    {
        /// <summary>
        /// The image sub-folder beside the assembly.
        /// </summary>
        string ResourcePath { get; }

        /// <summary>
        /// Each section key with its label per culture.
        /// </summary>
        Dictionary<string, GlobalObject<string>> GetProductFamiliesTranslations();

        IEnumerable<Device> GetCatalogueItems();

        /// <summary>
        /// The device of that reference, or null when there is none.
        /// </summary>
        Device GetCatalogueItem(string reference);

        /// <summary>
        /// Orders two family ids as the catalogue orders its families.
        /// </summary>
        int FamilyComparator(int firstFamilyId, int secondFamilyId);

        /// <summary>
        /// The section key of a family id.
        /// </summary>
        /// <exception cref="BusinessCatalog.Exceptions.DeviceFamilyNotFoundException">The catalogue has no such family.</exception>
        string GetGroupFamilyId(int familyId);
    }
}
