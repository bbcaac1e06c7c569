/*
 * Adapts one product family of a ModuleCatalogViewModel to a single accordion section. It exposes
 * the parent view model and that family's item collection.
 */
using System.Collections.ObjectModel;
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.CustomerSoftware.Pace.ShellToolkit.ViewModel;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel
{
    public class AccordionListViewModel : ViewModelBase
    {
        private readonly ModuleCatalogViewModel _catalogViewModel;

        private readonly ObservableCollection<CatalogItemViewModel> _items;

        #region properties
        public ModuleCatalogViewModel CatalogViewModel { get { return _catalogViewModel; } }

        public ObservableCollection<CatalogItemViewModel> Items
        {
            get { return _items; }
        }
        #endregion properties

        public AccordionListViewModel(ModuleCatalogViewModel moduleCatalogViewModel, string familyName)
        {
            _catalogViewModel = moduleCatalogViewModel;
            if (moduleCatalogViewModel.ProductFamilies.ContainsKey(familyName))
            {
                // The family's collection is shared by reference, so changes made through
                // ProductFamilies appear here too.
                _items = moduleCatalogViewModel.ProductFamilies[familyName];
            }
            else
            {
                // An unknown family name gets an empty collection instead of a null Items.
                _items = new ObservableCollection<CatalogItemViewModel>();
            }
        }
    }
}
