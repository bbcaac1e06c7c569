using System;
using System.IO;
using System.Linq;
using CatalogExample;
using CommonServiceLocator;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;
using JaldeMex.Automation.SoMachineBasic.Catalog.ServicesCatalog;
using JaldeMex.Automation.SoMachineBasic.Entities;
using Xunit;

// The view models read static state (the service locator, SoMachineBasicContext.Instance).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DisplayCatalog.Tests
{
    /// <summary>
    /// Joins the catalogue as the host does: the service on a data file in the service locator,
    /// an empty project, then the view model.
    /// </summary>
    internal static class TestCatalog
    {
        public static readonly string ShippedDataFile = Path.Combine(AppContext.BaseDirectory, "modules.xml");

        public static ModuleCatalogViewModel Create(string dataFile)
        {
            HostServiceLocator locator = new HostServiceLocator();
            locator.Register<ICatalogueService>(new CatalogueService(dataFile));
            ServiceLocator.SetLocatorProvider(() => locator);
            SoMachineBasicContext.Instance.CurrentProject.Reload(null);
            return new ModuleCatalogViewModel();
        }

        public static CatalogItemViewModel Item(ModuleCatalogViewModel catalog, string reference)
        {
            return catalog.ProductFamilies.Values.SelectMany(items => items).First(i => i.Reference == reference);
        }
    }
}
