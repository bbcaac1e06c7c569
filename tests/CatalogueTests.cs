/*
 * Checks that the catalogue view model built over a data file groups items into sections keyed by
 * family group, carries texts per culture and display fields per item, and raises change notices
 * for its detail tables when the selection changes. Each test builds a fresh catalogue through
 * TestCatalog.Create, which puts the service in the static service locator and reloads the shared
 * project before constructing the view model. No test relies on another's selection or culture.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;
using JaldeMex.Automation.SoMachineBasic.Entities;
using Xunit;

namespace DisplayCatalog.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void LoadsSectionsByFamilyInCatalogueOrder()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);

            // Keys are expected in the order the catalogue file lists its families, not
            // alphabetical order, so reordering the data file changes this sequence.
            Assert.Equal(new[] { "Family:Controllers", "Family:Cartridges", "Family:DigitalModules", "Family:AnalogModules", "Family:ExpertModules", "Family:Expanders" },
                         catalog.ProductFamilies.Keys);
            // One reference is expected in no section at all, while TM3-XM6 is filed under two
            // families, so one item can appear in several sections at once.
            Assert.DoesNotContain(catalog.ProductFamilies.Values.SelectMany(items => items), i => i.Reference == "MDM-GSM");
            Assert.Contains(catalog.ProductFamilies["Family:DigitalModules"], i => i.Reference == "TM3-XM6");
            Assert.Contains(catalog.ProductFamilies["Family:AnalogModules"], i => i.Reference == "TM3-XM6");
            // Default gives the text with no culture, and the indexer with fr-FR gives the French
            // one.
            Assert.Equal("Cartridges", catalog.ProductFamiliesTranslations["Family:Cartridges"].Default);
            Assert.Equal("Cartouches", catalog.ProductFamiliesTranslations["Family:Cartridges"][new CultureInfo("fr-FR")]);
            Assert.Equal("Images", catalog.ResourceImagesPath);
        }

        [Fact]
        public void FilesItemsOfUnknownOrOddFamilies()
        {
            // GetTempFileName creates an empty file that WriteAllText overwrites; the finally
            // block deletes it even when an assertion fails.
            string dataFile = Path.GetTempFileName();
            // The data mixes a numeric family id ("2"), a well-formed group for an unknown family
            // ("Family:9"), a malformed one ("Family:x") and a group with another prefix
            // ("Other:1").
            File.WriteAllText(dataFile,
                @"<Catalogue Culture=""en-US"">
                    <Family Id=""1"" Group=""Family:Controllers"" Label=""Controllers"" />
                    <Family Id=""2"" Group=""Family:Cartridges"" Label=""Cartridges"" />
                    <Device Name=""PLAIN"" Type=""Cartridge"" Family=""2"" />
                    <Device Name=""UNKNOWN"" Type=""Module"" Range=""TM3"" Family=""Family:9"" />
                    <Device Name=""ODD"" Type=""Module"" Family=""Family:x"" />
                    <Device Name=""CPU"" Type=""Cpu"" Family=""Other:1"" />
                  </Catalogue>");
            try
            {
                ModuleCatalogViewModel catalog = TestCatalog.Create(dataFile);

                // The unknown but well-formed family is expected in an empty-string section placed
                // first, and the malformed one in no section. The numeric id 2 maps to Cartridges,
                // and CPU, whose family is Other:1, lands under Controllers.
                Assert.Equal(new[] { "", "Family:Controllers", "Family:Cartridges" }, catalog.ProductFamilies.Keys);
                Assert.Equal("UNKNOWN", Assert.Single(catalog.ProductFamilies[""]).Reference);
                Assert.Equal("CPU", Assert.Single(catalog.ProductFamilies["Family:Controllers"]).Reference);
                Assert.Equal("PLAIN", Assert.Single(catalog.ProductFamilies["Family:Cartridges"]).Reference);

                // Availability updates find the item where loading filed it.
                SoMachineBasicContext.Instance.CurrentProject.Reload(null);
                // Reload(null) leaves the project without a controller, so the TM3 module filed
                // under the empty key is expected to turn disabled in that same section list.
                Assert.False(catalog.ProductFamilies[""].Single().IsEnabled);
            }
            finally
            {
                File.Delete(dataFile);
            }
        }

        [Fact]
        public void SectionKeysPickTheirListControl()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);

            // Each predicate is expected to match exactly one of the six shipped keys.
            Assert.Equal(new[] { "Family:Controllers" }, catalog.ProductFamilies.Keys.Where(CatalogHelper.IsCpu));
            Assert.Equal(new[] { "Family:Cartridges" }, catalog.ProductFamilies.Keys.Where(CatalogHelper.IsCartridge));
            Assert.Equal(new[] { "Family:ExpertModules" }, catalog.ProductFamilies.Keys.Where(CatalogHelper.IsExpertModule));
        }

        [Fact]
        public void ShowsTheDisplayDataOfAnItem()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);

            // Item returns the first match across all sections, so for a reference filed twice it
            // gives the copy in the earlier section.
            CatalogItemViewModel controller = TestCatalog.Item(catalog, "CTL-24R");
            Assert.Equal("Compact controller, 24 I/O, relay outputs", controller.Description);
            Assert.Equal("placeholder.png", controller.Image);
            // Ethernet is the text "Yes" or "No", not a bool; the item built on null below falls
            // back to "No".
            Assert.Equal("Yes", controller.Ethernet);
            Assert.Equal("14 digital inputs, 2 of them fast", controller.Input.Default);
            Assert.Equal("10 relay outputs", controller.Output.Default);
            Assert.Equal("Compact", controller.Format.Default);
            Assert.Equal("Removable screw", controller.TerminalBlock.Default);
            Assert.Equal("Controller", controller.ModuleType.Default);
            Assert.Equal("100-240 Vac", controller.PowerSupply.Default);
            Assert.Equal("1 serial line, Ethernet", controller.CommPorts.Default);
            Assert.Equal("1 cartridge slot, 7 expansion modules", controller.Features.Default);
            // A controller carries Capacity values, while modules carry Consumption values.
            // Voltage joins both consumptions, for example "60 mA/5V, 45 mA/24V".
            Assert.Equal("520 mA", controller.Capacity5V);
            Assert.Equal("250 mA", controller.Capacity24V);
            Assert.True(controller.IsCpu && controller.IsEnabled && !controller.IsExpander && !controller.IsCartridge);

            CatalogItemViewModel module = TestCatalog.Item(catalog, "TM3-XM6");
            Assert.Equal("No", module.Ethernet);
            Assert.Equal("4", module.Input.Default);
            Assert.Equal("2", module.Output.Default);
            // A module with no power supply entry gives null, not an empty text.
            Assert.Null(module.PowerSupply);
            Assert.Equal("60 mA", module.Consumption5V);
            Assert.Equal("45 mA", module.Consumption24V);
            Assert.Equal("60 mA/5V, 45 mA/24V", module.Voltage);
            Assert.True(TestCatalog.Item(catalog, "BX-TX").IsExpander);
            Assert.True(TestCatalog.Item(catalog, "CART-AI2").IsCartridge);

            // Built on null, the item is expected to give null texts, "No" for Ethernet and false
            // for each flag, without throwing.
            CatalogItemViewModel nothing = new CatalogItemViewModel(null);
            Assert.Null(nothing.Reference);
            Assert.Null(nothing.Input);
            Assert.Equal("No", nothing.Ethernet);
            Assert.False(nothing.IsEnabled || nothing.IsCpu || nothing.IsExpander || nothing.IsCartridge);
        }

        [Fact]
        public void ShowsTextsInTheUserInterfaceCulture()
        {
            // The culture is restored in finally because it stays set on the thread for later
            // tests, which run one at a time under the assembly's CollectionBehavior.
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            try
            {
                // Set before the catalogue is built.
                CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);

                Assert.Equal("Contrôleur compact, 24 E/S, sorties relais", TestCatalog.Item(catalog, "CTL-24R").Description);
                // CTL-10R has no French text, so the English one is expected as the fallback.
                Assert.Equal("Compact controller, 10 I/O, no expansion", TestCatalog.Item(catalog, "CTL-10R").Description);
            }
            finally
            {
                CultureInfo.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void ShowsTheDetailTablesOfTheSelectedItem()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);
            // Records property names in the order PropertyChanged raises them.
            List<string> notices = new List<string>();
            ((INotifyPropertyChanged)catalog).PropertyChanged += (sender, e) => notices.Add(e.PropertyName);

            // Controller shows capacity only, a plain module consumption only, a cartridge
            // neither, and the expander both.
            var expected = new[]
            {
                new { Reference = "CTL-24R", Consumption = false, Capacity = true },
                new { Reference = "TM3-DI16", Consumption = true, Capacity = false },
                new { Reference = "CART-AI2", Consumption = false, Capacity = false },
                new { Reference = "BX-TX", Consumption = true, Capacity = true },
            };
            foreach (var item in expected)
            {
                notices.Clear();
                catalog.SelectedItem = TestCatalog.Item(catalog, item.Reference);

                Assert.Equal(item.Consumption, catalog.IsVisibleConsumptionTable);
                Assert.Equal(item.Capacity, catalog.IsVisibleCapacityTable);
                // Each selection is expected to raise these three notices in this order even when
                // a table's visibility does not change. Going from TM3-DI16 to CART-AI2, for
                // example, capacity stays false and is still announced.
                Assert.Equal(new[] { "SelectedItem", "IsVisibleConsumptionTable", "IsVisibleCapacityTable" }, notices);
            }

            // Clearing the selection hides both tables.
            catalog.SelectedItem = null;
            Assert.False(catalog.IsVisibleConsumptionTable || catalog.IsVisibleCapacityTable);
        }

        [Fact]
        public void SectionListsItsFamilysItems()
        {
            ModuleCatalogViewModel catalog = TestCatalog.Create(TestCatalog.ShippedDataFile);

            // Same means the section exposes the catalogue's own list rather than a copy. A key
            // with no section gives an empty list rather than throwing.
            Assert.Same(catalog.ProductFamilies["Family:Cartridges"], new AccordionListViewModel(catalog, "Family:Cartridges").Items);
            Assert.Empty(new AccordionListViewModel(catalog, "Family:Missing").Items);
        }
    }
}
