using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CommonServiceLocator;
using JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog.Exceptions;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules;
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.ServicesCatalog;
using JaldeMex.Automation.SoMachineBasic.Entities;
using JaldeMex.Automation.SoMachineBasic.Entities.Events;
using JaldeMex.Automation.SoMachineBasic.Entities.PLCObjects.DeviceEntities;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;
using JaldeMex.CustomerSoftware.Pace.ShellToolkit.ViewModel;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel
{
    /// <summary>
    /// ViewModel of the module catalog.
    /// </summary>
    public class ModuleCatalogViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Separator character between attribute values of the 
        /// field DeviceFamily (Externalisation in the modules.xml file)        
        /// </summary>
        private const char DeviceFamilySeparator = ':';

        /// <summary>
        /// Product familly dictionary.
        /// The key is the familly tranlation of the button.
        /// The values associated are all the items of the module library belonging to the family.
        /// </summary>
        private Dictionary<string, ObservableCollection<CatalogItemViewModel>> _productFamilies;

        /// <summary>
        /// Dictionary of product family translations
        /// </summary>
        private Dictionary<string, GlobalObject<string>> _productFamiliesTranslations;

        /// <summary>
        /// Resource images path
        /// </summary>
        private string _resourceImagesPath;

        /// <summary>
        /// Service of catalog
        /// </summary>
        private readonly ICatalogueService _catalogueService;

        /// <summary>
        /// The selected item
        /// </summary>
        private CatalogItemViewModel _selectedItem;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the product families translations.
        /// </summary>
        /// <value>
        /// The product families.
        /// </value>
        public Dictionary<string, GlobalObject<string>> ProductFamiliesTranslations
        {
            get { return _productFamiliesTranslations; }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public CatalogItemViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    // The two visibility flags are computed from the selected item, so they must
                    // be re-raised whenever it changes or bound tables keep a stale state.
                    OnPropertyChanged("IsVisibleConsumptionTable");
                    OnPropertyChanged("IsVisibleCapacityTable");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible consumption table.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is visible consumption table; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleConsumptionTable
        {
            // Cartridges and controllers have no consumption table; a null selection hides both
            // tables.
            get { return _selectedItem != null && !_selectedItem.IsCartridge && !_selectedItem.IsCpu; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible capacity table.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is visible capacity table; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisibleCapacityTable
        {
            get { return _selectedItem != null && (_selectedItem.IsCpu || _selectedItem.IsExpander); }
        }

        /// <summary>
        /// Gets the product familly dictionary.
        /// The key is the familly translation of the button.
        /// The values associated are all the items of the module library belonging to the family.
        /// </summary>
        /// <value>The product families.</value>
        public Dictionary<string, ObservableCollection<CatalogItemViewModel>> ProductFamilies
        {
            get { return _productFamilies; }
        }

        /// <summary>
        /// Gets or sets the resource images path.
        /// </summary>
        /// <value>The resource images path.</value>
        public string ResourceImagesPath
        {
            get { return _resourceImagesPath; }
            set
            {
                if (_resourceImagesPath != value)
                {
                    _resourceImagesPath = value;
                    OnPropertyChanged("ResourceImagesPath");
                }
            }
        }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleCatalogViewModel"/> class.
        /// </summary>
        public ModuleCatalogViewModel()
        {
            _catalogueService = ServiceLocator.Current.GetInstance<ICatalogueService>();
            ResourceImagesPath = _catalogueService.ResourcePath;

            _productFamilies = new Dictionary<string, ObservableCollection<CatalogItemViewModel>>();
            _productFamiliesTranslations = _catalogueService.GetProductFamiliesTranslations();

            // These handlers are attached to the project's current controller and extension
            // collection at construction time, so they stay bound to those instances.
            SoMachineBasicContext.Instance.CurrentProject.HardwareConfiguration.Plc.Cpu.PropertyChanged += OnCpuPropertyChanged;
            SoMachineBasicContext.Instance.CurrentProject.HardwareConfiguration.Plc.Extensions.CollectionChanged += OnExtensionsCollectionChanged;
            SoMachineBasicContext.Instance.CurrentProject.NewProjectReLoaded += OnCurrentProjectReloaded;
            // Runs after the handlers are attached; any catalogue exception from loading escapes
            // the constructor.
            TryToLoadCatalog();
        }

        /// <summary>
        /// Handles the CurrentProjectReloaded event of the SoMachineBasicContext control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="projectLoadedEventArgs">The <see cref="ProjectLoadedEventArgs"/> instance containing the event data.</param>
        private void OnCurrentProjectReloaded(object sender, ProjectLoadedEventArgs projectLoadedEventArgs)
        {
            // A reloaded project may bring a different controller, so every module and cartridge
            // is checked again.
            UpdateAllCatalogItemAvailability();
        }

        /// <summary>
        /// Called when ObservableCollection Extensions is changed.
        /// </summary>
        /// <param name="sender">Object that sends the event</param>
        /// <param name="e">Contains collecion changed event informations</param>
        private void OnExtensionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Materialised once because the list is filtered again for each removed or added
            // expander.
            IEnumerable<Device> devices = _catalogueService.GetCatalogueItems().ToList();
            Device controller = _catalogueService.GetCatalogueItem(SoMachineBasicContext.Instance.CurrentProject.HardwareConfiguration.Plc.Cpu.Reference);

            // Removals are handled before additions, so when one change both removes and adds an
            // expander, the added expander's greying wins.
            if (e.OldItems != null)
            {
                // Once an expander is removed, TM2 modules go back to plain controller
                // compatibility: enabled only if the controller takes expansions and lists the
                // module's name.
                int maxNumberOfSupportedExpansion = CatalogHelper.GetNumberOfSupportedExtensions(controller);
                List<string> modulesSupportedReferences = CatalogHelper.GetSupportedExpansion(controller);

                foreach (DeviceObject removedItem in e.OldItems)
                {
                    if (CatalogHelper.IsExpander(_catalogueService.GetCatalogueItem(removedItem.Reference)))
                    {
                        // Removing an expander also rewrites the reason on TM2 modules to None,
                        // even for modules this rule leaves disabled.
                        foreach (Device tm2Device in devices.Where(CatalogHelper.IsTM2))
                        {
                            bool isEnabled = maxNumberOfSupportedExpansion > 0 && modulesSupportedReferences != null &&
                                             modulesSupportedReferences.Contains(tm2Device.Informations.Name.ToString());

                            UpdateCatalogItemEnabled(tm2Device, isEnabled, UncompatibleModuleType.None);
                        }
                    }
                }
            }

            if(e.NewItems !=null)
            {
                foreach (DeviceObject addedItem in e.NewItems)
                {
                    if (CatalogHelper.IsExpander(_catalogueService.GetCatalogueItem(addedItem.Reference)))
                    {
                        foreach (Device tm2Device in devices.Where(CatalogHelper.IsTM2))
                        {
                            // With an expander fitted, every TM2 module is greyed out regardless
                            // of controller support.
                            UpdateCatalogItemEnabled(tm2Device, false, UncompatibleModuleType.ModuleWithExpander);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when cpu property is changed.
        /// </summary>
        /// <param name="sender">Object that sends the event</param>
        /// <param name="e">Contains cpu property changed event informations</param>
        private void OnCpuPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of controller reference alters compatibility; other controller
            // properties are ignored.
            if (e.PropertyName == "Reference")
            {
                UpdateAllCatalogItemAvailability();
            }
        }

        /// <summary>
        /// Updates all catalog item availability.
        /// </summary>
        public void UpdateAllCatalogItemAvailability()
        {
            IEnumerable<Device> devices = _catalogueService.GetCatalogueItems().ToList();
            Device controller = _catalogueService.GetCatalogueItem(SoMachineBasicContext.Instance.CurrentProject.HardwareConfiguration.Plc.Cpu.Reference);

            // A controller allowing zero expansions disables every TM2 and TM3 module, even ones
            // in its supported list.
            int maxNumberOfSupportedExpansion = CatalogHelper.GetNumberOfSupportedExtensions(controller);
            List<string> modulesSupportedReferences = CatalogHelper.GetSupportedExpansion(controller);
            List<string> cartridgesSupportedReferences = CatalogHelper.GetSupportedCartridge(controller);
            // A fitted expander keeps every TM2 module greyed out, as when it was added.
            bool isExpanderFitted = SoMachineBasicContext.Instance.CurrentProject.HardwareConfiguration.Plc.Extensions
                .Any(extension => CatalogHelper.IsExpander(_catalogueService.GetCatalogueItem(extension.Reference)));

            foreach (Device device in devices.Where(d => CatalogHelper.IsTM2(d) || CatalogHelper.IsTM3(d)))
            {
                if (device != null)
                {
                    // A null or empty supported list disables the module, since the check requires
                    // a non-null list that names it.
                    bool isEnabled = maxNumberOfSupportedExpansion > 0 && modulesSupportedReferences != null &&
                                     modulesSupportedReferences.Contains(device.Informations.Name.ToString());
                    UncompatibleModuleType uncompatibleModuleType = isEnabled ? UncompatibleModuleType.None : UncompatibleModuleType.ModuleWithController;
                    if (isExpanderFitted && CatalogHelper.IsTM2(device))
                    {
                        isEnabled = false;
                        uncompatibleModuleType = UncompatibleModuleType.ModuleWithExpander;
                    }
                    UpdateCatalogItemEnabled(device, isEnabled, uncompatibleModuleType);
                }
            }

            foreach (Device device in devices.Where(CatalogHelper.IsCartridge))
            {
                if (device != null)
                {
                    // An empty or null cartridge list disables every cartridge.
                    bool isEnabled = cartridgesSupportedReferences != null && cartridgesSupportedReferences.Count > 0 &&
                                     cartridgesSupportedReferences.Contains(device.Informations.Name.ToString());
                    UncompatibleModuleType uncompatibleModuleType = isEnabled ? UncompatibleModuleType.None : UncompatibleModuleType.CartridgeWithController;
                    UpdateCatalogItemEnabled(device, isEnabled, uncompatibleModuleType);
                }
            }
        }

        /// <summary>
        /// Tries to load catalog.
        /// </summary>
        private void TryToLoadCatalog()
        {
            // Fill Cataloge
            try
            {
                LoadCatalogue();
            }
            catch (CatalogueExceptionBase)
            {
                // Rethrown unchanged; the exception still reaches the constructor's caller.
                throw;
            }
        }

        /// <summary>
        /// Loads the catalogue.
        /// </summary>
        private void LoadCatalogue()
        {
            IEnumerable<Device> devices = _catalogueService.GetCatalogueItems();
            CatalogueExceptionBase cachedException = null;
            foreach (Device device in devices)
            {
                try
                {
                    // Modems are never listed in this catalog.
                    if (CatalogHelper.IsModem(device)) continue;
                    var catalogItemVm = new CatalogItemViewModel(device);
                    // An item may belong to several families and is then added to each section.
                    foreach (string deviceFamily in device.Informations.Family)
                    {
                        AddInCatalogueSection(deviceFamily, catalogItemVm);
                    }
                }
                catch (CatalogueExceptionBase exception)
                {
                    // Keeps the exception and throws it after sorting.
                    cachedException = exception;
                }
            }

            {
                // Sort the sections based on their families
                var pairs = _productFamilies.ToList();
                // Sections are sorted by the family number of their first item; an empty section
                // sorts as family 0.
                pairs.Sort((i, j) =>
                           {
                               var iFamilyData = i.Value.FirstOrDefault();
                               int iFamily = iFamilyData != null ? iFamilyData.Family : default(int);

                               var jFamilyData = j.Value.FirstOrDefault();
                               int jFamily = jFamilyData != null ? jFamilyData.Family : default(int);

                               return _catalogueService.FamilyComparator(iFamily, jFamily);
                           });

                // Put into the dictionary
                _productFamilies = pairs.ToDictionary(pair => pair.Key,
                                                      pair => pair.Value);

                if (cachedException != null)
                    throw cachedException;
            }
        }
        
        /// <summary>
        /// Adds the catalog item in its parent section.
        /// </summary>
        /// <param name="deviceFamily">The device family.</param>
        /// <param name="catalogItemVmToAdd">The catalog item to add in its parent section.</param>
        private void AddInCatalogueSection(string deviceFamily, CatalogItemViewModel catalogItemVmToAdd)
        {
            // A family value like "a:12" uses the part after the first separator, giving "12"; a
            // value without a separator is used whole.
            string tmpDeviceFamily = deviceFamily.Contains(DeviceFamilySeparator.ToString(CultureInfo.InvariantCulture))
                ? deviceFamily.Split(DeviceFamilySeparator)[1]
                : deviceFamily;

            int familyId;
            // Families that are not integers are skipped, so such an item appears in no section.
            if (Int32.TryParse(tmpDeviceFamily, out familyId))
            {
                string parentGroupName = string.Empty;
                try
                {
                    parentGroupName = _catalogueService.GetGroupFamilyId(familyId);
                    catalogItemVmToAdd.Family = familyId;
                }
                catch (DeviceFamilyNotFoundException)
                {
                    // An unknown family id files the item under the empty-string section and
                    // leaves its Family unset.
                    parentGroupName = string.Empty;
                }
                finally
                {
                    // In finally so the item is added whether or not the family lookup succeeded.
                    if (!ProductFamilies.ContainsKey(parentGroupName))
                    {
                        // Add Entry
                        ProductFamilies.Add(parentGroupName, new ObservableCollection<CatalogItemViewModel>());
                    }
                    // Add device
                    ProductFamilies[parentGroupName].Add(catalogItemVmToAdd);
                }
            }
        }

        /// <summary>
        /// Updates catalog item enabled.
        /// </summary>
        /// <param name="device">The device of catalog item.</param>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        /// <param name="uncompatibleModuleType">Type of the uncompatible module.</param>
        private void UpdateCatalogItemEnabled(Device device, bool isEnabled, UncompatibleModuleType uncompatibleModuleType)
        {
            foreach (string deviceFamily in device.Informations.Family)
            {
                string tmpDeviceFamily = deviceFamily.Contains(DeviceFamilySeparator.ToString(CultureInfo.InvariantCulture))
                    ? deviceFamily.Split(DeviceFamilySeparator)[1]
                    : deviceFamily;

                int familyId;
                if (Int32.TryParse(tmpDeviceFamily, out familyId))
                {
                    // As in loading, an unknown family id stands for the empty-string section.
                    string familyName;
                    try
                    {
                        familyName = _catalogueService.GetGroupFamilyId(familyId);
                    }
                    catch (DeviceFamilyNotFoundException)
                    {
                        familyName = string.Empty;
                    }
                    if (ProductFamilies.ContainsKey(familyName))
                    {
                        var catalogItemVmCollection = ProductFamilies[familyName];
                        // Items are matched by reference name, so only the first item with that
                        // name in a section is updated.
                        var catalogItemVm = catalogItemVmCollection.FirstOrDefault(c => c.Reference == device.Informations.Name.ToString());
                        if (catalogItemVm != null)
                        {
                            catalogItemVm.IsEnabled = isEnabled;
                            catalogItemVm.UncompatibleModuleType = uncompatibleModuleType; 
                        }
                    }
                }
            }
        }
    }
}
