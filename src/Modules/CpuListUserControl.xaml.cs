/*
 * Builds the controllers list from its XAML and, after its first load, hands its list view to the
 * base class's InitilizeDragAndDrop.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules
{
    /// <summary>
    /// Interaction logic for CpuListUserControl.xaml
    /// </summary>
    public partial class CpuListUserControl
    {
        public CpuListUserControl(AccordionListViewModel accordionListViewModel)
            : base(accordionListViewModel)
        {
            InitializeComponent();
            Loaded += ControlLoaded;
        }

        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the control re-enters the visual tree, and
            // unsubscribing first keeps the setup from running again.
            Loaded -= ControlLoaded;
            InitilizeDragAndDrop(listViewControl);
        }
    }
}
