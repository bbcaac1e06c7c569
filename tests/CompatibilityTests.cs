/*
 * Checks how catalogue items are greyed against the shared project's hardware. Setting the
 * controller reference, adding or removing extensions and reloading the project are each expected
 * to update IsEnabled and UncompatibleModuleType on the live catalogue with no further call. Plc
 * reads the project through SoMachineBasicContext.Instance on each access, so after a reload it
 * returns the new project's Plc.
 */
using System.Linq;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;
using JaldeMex.Automation.SoMachineBasic.Entities;
using JaldeMex.Automation.SoMachineBasic.Entities.PLCObjects.DeviceEntities;
using Xunit;

namespace DisplayCatalog.Tests
{
    public class CompatibilityTests
    {
        /// <summary>
        /// Six expansion modules across the TM3 and TM2 ranges, and two cartridges, passed as
        /// params lists to AssertState.
        /// </summary>
        private static readonly string[] Modules = { "TM3-DI16", "TM3-DQ8R", "TM3-XM6", "TM3-AI4", "TM2-DI8", "TM2-AQ2" };
        private static readonly string[] Cartridges = { "CART-AI2", "CART-SL1" };

        private static Plc Plc
        {
            get { return SoMachineBasicContext.Instance.CurrentProject.HardwareConfiguration.Plc; }
        }

        /// <summary>
        /// The reference is the message of the bool check so a failure names the item, and the
        /// reason is compared for each item too.
        /// </summary>
        private static void AssertState(ModuleCatalogViewModel catalog, bool isEnabled, UncompatibleModuleType reason, params string[] references)
        {
            foreach (string reference in references)
            {
                CatalogItemViewModel item = TestCatalog.Item(catalog, reference);
                Assert.True(isEnabled == item.IsEnabled, reference);
                Assert.Equal(reason, item.UncompatibleModuleType);
            }
        }

        [Fact]
        public void GreysWhatTheControllerDoesNotTake()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);

            // Assigning the reference alone is expected to re-evaluate the whole catalogue.
            Plc.Cpu.Reference = "CTL-24R";
            AssertState(catalog, true, UncompatibleModuleType.None, "TM3-DI16", "TM3-XM6", "TM3-AI4", "TM2-DI8", "CART-AI2", "XM-HSC2");
            AssertState(catalog, false, UncompatibleModuleType.ModuleWithController, "TM3-DQ8R", "TM2-AQ2");
            AssertState(catalog, false, UncompatibleModuleType.CartridgeWithController, "CART-SL1");
            // The item in two sections is updated in both.
            Assert.All(catalog.ProductFamilies.Values.SelectMany(items => items).Where(i => i.Reference == "TM3-XM6"), i => Assert.True(i.IsEnabled));

            // This controller takes no expansion at all, even the module that it lists.
            Plc.Cpu.Reference = "CTL-10R";
            // With CTL-10R all six modules are greyed, and cartridge support flips: CART-SL1
            // becomes allowed and CART-AI2 does not.
            AssertState(catalog, false, UncompatibleModuleType.ModuleWithController, Modules);
            AssertState(catalog, true, UncompatibleModuleType.None, "CART-SL1");
            AssertState(catalog, false, UncompatibleModuleType.CartridgeWithController, "CART-AI2");
        }

        [Fact]
        public void ReloadedProjectWithoutControllerGreysEveryModuleAndCartridge()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);
            // Right after construction the modules are expected enabled even though Create already
            // reloaded with no controller; only the reload below, seen by the live catalogue,
            // greys them.
            AssertState(catalog, true, UncompatibleModuleType.None, Modules);

            SoMachineBasicContext.Instance.CurrentProject.Reload(null);

            AssertState(catalog, false, UncompatibleModuleType.ModuleWithController, Modules);
            AssertState(catalog, false, UncompatibleModuleType.CartridgeWithController, Cartridges);
            // Controller, expander and expert module are expected to stay enabled with no
            // controller.
            AssertState(catalog, true, UncompatibleModuleType.None, "CTL-24R", "BX-TX", "XM-HSC2");
        }

        [Fact]
        public void ExpanderGreysEveryTM2Module()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);
            Plc.Cpu.Reference = "CTL-24R";

            // A TM3 module in the extensions leaves TM2 modules enabled; only adding the expander
            // greys them.
            Plc.Extensions.Add(new DeviceObject { Reference = "TM3-DI16" });
            AssertState(catalog, true, UncompatibleModuleType.None, "TM2-DI8");

            DeviceObject expander = new DeviceObject { Reference = "BX-TX" };
            Plc.Extensions.Add(expander);
            AssertState(catalog, false, UncompatibleModuleType.ModuleWithExpander, "TM2-DI8", "TM2-AQ2");
            AssertState(catalog, true, UncompatibleModuleType.None, "TM3-DI16");
            // A controller change keeps the expander's greying.
            Plc.Cpu.Reference = "CTL-10R";
            // The expander reason is expected to win over ModuleWithController, even with a
            // controller that takes no modules.
            AssertState(catalog, false, UncompatibleModuleType.ModuleWithExpander, "TM2-DI8", "TM2-AQ2");
            Plc.Cpu.Reference = "CTL-24R";

            Plc.Extensions.Remove(expander);
            AssertState(catalog, true, UncompatibleModuleType.None, "TM2-DI8");
            AssertState(catalog, false, UncompatibleModuleType.None, "TM2-AQ2");
        }
    }
}
