/*
 * Records why a catalog item is disabled, set alongside its enabled flag.
 */
namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules
{
    public enum UncompatibleModuleType
    {
        None,
        ModuleWithController,
        CartridgeWithController,
        /// <summary>
        /// Given to TM2 modules while an expander is fitted.
        /// </summary>
        ModuleWithExpander
    }
}
