/*
 * Base for the catalog family lists. It makes the accordion view model the data context. Once the
 * list's item containers have been generated, it hooks a mouse-down handler on each container that
 * selects the clicked item in the catalog view model and then forwards the event to
 * MouseDownCallBack.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules
{
    public abstract class CatalogFamilyBaseUserControl : UserControl
    {
        readonly AccordionListViewModel _viewModel;
        ListView _listView;

        public MouseButtonEventHandler MouseDownCallBack { get; set; }

        protected CatalogFamilyBaseUserControl(AccordionListViewModel accordionListViewModel)
        {
            _viewModel = accordionListViewModel;
            DataContext = _viewModel;
        }

        protected void InitilizeDragAndDrop(ListView listViewControl)
        {
            _listView = listViewControl;
            _listView.ItemContainerGenerator.StatusChanged += OnGeneratorStatusChanged;
        }

        /// <summary>
        /// Once the Generator change the status to containers generated, remove the event and register the main events.
        /// </summary>
        private void OnGeneratorStatusChanged(object sender, EventArgs e)
        {
            if (_listView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                _listView.ItemContainerGenerator.StatusChanged -= OnGeneratorStatusChanged;
                //Fix Bug 28022: Catalog Search: Drag and drop not available just after searching - HF2
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() =>
                {
                    // Runs later, at Input priority, rather than inside the status handler; an
                    // item with no container at that time gives null and is skipped.
                    for (int i = 0; i < _listView.Items.Count; i++)
                    {
                        var container = _listView.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                        if (container != null)
                        {
                            // The true argument makes the handler run even when another handler
                            // has already marked the mouse-down event handled.
                            container.AddHandler(MouseDownEvent, new RoutedEventHandler(ListViewMouseDown), true);
                        }
                    }
                }));
            }
        }

        private void ListViewMouseDown(object sender, RoutedEventArgs e)
        {
            var item = sender as FrameworkElement;
            if (item != null)
            {
                // The container's DataContext is its list item, so an item that is not a
                // CatalogItemViewModel sets the selection to null.
                _viewModel.CatalogViewModel.SelectedItem = item.DataContext as CatalogItemViewModel;
            }
            if (MouseDownCallBack != null) MouseDownCallBack(sender, e as MouseButtonEventArgs);
        }
    }
}
