/*
 * Shows the device catalog as an accordion with one section per product family, and lets the user
 * send or drag the selected item's reference. On Loaded, FillAccordion builds one AccordionItem
 * for each entry in the view model's ProductFamilies. It picks a CPU list, an
 * expert-module/cartridge list or a plain module list by the family key, and wires each section to
 * the selection, key and mouse-down handlers. Selecting a section sets the shared view model's
 * SelectedItem. Return or a mouse press then acts on that SelectedItem, either through SendItem or
 * by starting a drag-and-drop that carries its Reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonServiceLocator;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Log;
using JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.DragAndDrop;
using JaldeMex.Automation.SoMachineBasic.Entities;
using JaldeMex.BrandIdentity.Common.Helpers;
using JaldeMex.CustomerSoftware.Pace.Shell.Controls;
using JaldeMex.Automation.SoMachineBasic.Catalog.EntitiesCatalog;
using JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization;
using System.Globalization;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules
{
    /// <summary>
    /// Interaction logic for ModuleCatalog.xaml
    /// </summary>
    public partial class ModuleCatalog : DragableFromCatalogueUserControl
    {
        /// <summary>
        /// The XAML accordion must carry this name. FillAccordion searches AccordionContainer's
        /// children for it and does nothing when there is no match.
        /// </summary>
        private const string AccordionName = "catalogueAccordion";

        /// <summary>
        /// One instance is shared by every family section. Each AccordionListViewModel receives it,
        /// and the handlers here read and set its SelectedItem.
        /// </summary>
        private readonly ModuleCatalogViewModel _viewModel;
 
        public ModuleCatalog()
        {
            InitializeComponent();
            _viewModel = new ModuleCatalogViewModel();
            DataContext = _viewModel;
            InitializeDragAndDrop(0, 50, 50, 50);
            // The accordion is filled on Loaded rather than in the constructor. FillAccordion's
            // ItemsSource check keeps a later Loaded event from rebuilding the sections.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {            
            FillAccordion(_viewModel);
        }

        private void AccordionKeyDown(object sender, KeyEventArgs e)
        {
            // Return sends the selection only when catalog drag-and-drop is activated or the item
            // is not a CPU. MouseDownMethode applies the same rule to dragging.
            if(_viewModel.SelectedItem != null 
                && e.Key == Key.Return 
                && (CatalogContext.ActivateDragAndDrop || !CatalogHelper.IsCpu(_viewModel.SelectedItem.DeviceSource)))
            {
                SendItem(_viewModel.SelectedItem.Reference);
            }
        }

        private void AccordionItemSelected(object sender, RoutedEventArgs e)
        {
            // The event source must be an AccordionItem whose Content is a UserControl bound to an
            // AccordionListViewModel, as FillAccordion builds them; any other shape fails the
            // casts.
            ObservableCollection<CatalogItemViewModel> list = ((AccordionListViewModel)((UserControl)((AccordionItem)e.Source).Content).DataContext).Items;
            if(list != null
                && list.Count > 0)
            {
                // The first enabled item becomes the selection. A section whose items are all
                // disabled yields null from FirstOrDefault, the same result as an empty section.
                _viewModel.SelectedItem = list.FirstOrDefault(i => i.IsEnabled);
            }
            else
            {
                _viewModel.SelectedItem = null;
            }
        }

        private void OnAccordionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            catalogueAccordion.UpdateLayout();
        }

        private void MouseDownMethode(object sender, MouseButtonEventArgs e)
        {
            // during the previous drag-and-drop operation the adorner might not have been correctly removed
            DragAndDropIconManager.Instance.RemoveAdorner();
            // Relies on a section selection having set SelectedItem before any press arrives here.
            bool isCPU = CatalogHelper.IsCpu(_viewModel.SelectedItem.DeviceSource);

            if (CatalogContext.ActivateDragAndDrop || !isCPU)
            {
                // The drag icon reuses the preview image's source, sized to the manager's fixed
                // icon dimensions.
                Image cloneIcon = new Image { Source = this.PreviewImg.Source, Width = DragAndDropIconManager.IconWidth, Height = DragAndDropIconManager.IconHeight };
                ContainerControl currentEditor = this.GetVisualAncestor<ContainerControl>();

                
                // The adorner goes into the adorner layer of the nearest ContainerControl
                // ancestor, so it can be drawn over the surrounding editor rather than only inside
                // this control.
                DragAndDropIconManager.Instance.SetAdorner(new DragDropDeviceAdorner(this, cloneIcon), AdornerLayer.GetAdornerLayer(currentEditor), this);
                DragAndDropIconManager.Instance.Adorner.UpdatePosition(e.GetPosition(this));

                // The adorner is positioned at the press point but starts hidden.
                DragAndDropIconManager.Instance.Adorner.Visibility = Visibility.Hidden;

                try
                {
                    // DoDragDrop blocks until the drop or the cancel. It offers only Copy, with
                    // the item's reference string as the payload.
                    System.Windows.DragDrop.DoDragDrop(this, new DraggedObject<string>(_viewModel.SelectedItem.Reference), DragDropEffects.Copy);
                }
                catch (Exception)
                {
                    // Any exception raised during the drag is swallowed and logged at info level,
                    // so the press ends quietly.
                    LoggerManager.Get<ModuleCatalog>().LogInfo("Trying to drop Cpu/Module/Cartridge output MainWindow bounds");
                }
            }
        }

        /// <summary>
        /// Runs repeatedly while a drag is in progress. When the application context forbids
        /// editing the configuration, default cursors are turned off and the "No" cursor is forced.
        /// Handled stops further feedback processing.
        /// </summary>
        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            if(ServiceLocator.Current.GetInstance<ISoMachineBasicContext>().ApplicationContext.CanEditConfiguration)
            {
                e.UseDefaultCursors = true;
            }
            else
            {
                e.UseDefaultCursors = false;
                Mouse.SetCursor(Cursors.No);
            }
            e.Handled = true;
        }

        private void FillAccordion(ModuleCatalogViewModel moduleCatalogViewModel)
        {
            Accordion modulesAccordion = AccordionContainer.Children.OfType<Accordion>().FirstOrDefault(e => e.Name == AccordionName);
            // Filling happens once only. A missing accordion or an ItemsSource that is already set
            // leaves everything unchanged.
            if (modulesAccordion != null && modulesAccordion.ItemsSource == null)
            {
                List<AccordionItem> items = new List<AccordionItem>();
                foreach (KeyValuePair<string, ObservableCollection<CatalogItemViewModel>> keyValuePair in moduleCatalogViewModel.ProductFamilies)
                {
                    AccordionItem accordionItem = new AccordionItem();
                    // The header uses the family's translation for the current UI culture when one
                    // exists, and otherwise the raw family key.
                    if(_viewModel.ProductFamiliesTranslations.ContainsKey(keyValuePair.Key))
                    {
                        GlobalObject<string> localizedLabel = _viewModel.ProductFamiliesTranslations[keyValuePair.Key];
                        accordionItem.Header = localizedLabel[System.Globalization.CultureInfo.CurrentUICulture];
                    }
                    else
                    {
                        accordionItem.Header = keyValuePair.Key;
                    }
                    string[] headerKeys = keyValuePair.Key.Split(':');
                    // The element name takes the segment after the first colon. For example, key
                    // "A:B:C" gives "Accordion_B", and a key without a colon is used whole.
                    accordionItem.Name = string.Format("Accordion_{0}", headerKeys.Length > 1 ? headerKeys[1] : headerKeys[0]);
                    accordionItem.HorizontalContentAlignment = HorizontalAlignment.Stretch;
                    accordionItem.HorizontalAlignment = HorizontalAlignment.Stretch;
                    accordionItem.VerticalContentAlignment = VerticalAlignment.Stretch;
                    accordionItem.VerticalAlignment = VerticalAlignment.Stretch;
                    accordionItem.Selected += AccordionItemSelected;
                    
                    AccordionListViewModel accordionListViewModel = new AccordionListViewModel(moduleCatalogViewModel, keyValuePair.Key);
                    CatalogFamilyBaseUserControl subUserControl;
                    // The CPU test runs first, so a key that also passes the expert or cartridge
                    // tests still gets the CPU list.
                    if (CatalogHelper.IsCpu(keyValuePair.Key))
                    {
                        subUserControl = new CpuListUserControl(accordionListViewModel);
                    }
                    else if (CatalogHelper.IsExpertModule(keyValuePair.Key) || CatalogHelper.IsCartridge(keyValuePair.Key))
                    {
                        subUserControl = new ExpertModuleListUserControl(accordionListViewModel);
                    }
                    else
                    {
                        subUserControl = new ModuleListUserControl(accordionListViewModel);
                    }
                           
                    // Every section reports mouse presses to the same handler, which drags the
                    // shared SelectedItem.
                    subUserControl.MouseDownCallBack = MouseDownMethode;

                    accordionItem.Content = subUserControl;
                    accordionItem.KeyDown += AccordionKeyDown;
                    items.Add(accordionItem);
                }
                // Assigning ItemsSource last is what marks the accordion as filled for later
                // calls.
                modulesAccordion.ItemsSource = items;
            }
        }
    }
}
