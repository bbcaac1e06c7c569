using System.Globalization;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog.Exceptions
{
    /// <summary>
    /// A family id that the catalogue does not define.
    /// </summary>
    public class DeviceFamilyNotFoundException : CatalogueExceptionBase
    {
        public DeviceFamilyNotFoundException(int familyId)
            : base(string.Format(CultureInfo.InvariantCulture, "Device family {0} is not in the catalogue.", familyId))
        {
        }
    }
}
