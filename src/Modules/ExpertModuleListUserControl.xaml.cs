/*
 * Shows the expert module list from its XAML and, on first load, gives its list view to the base
 * class, which hooks the drag and drop mouse handling to the items.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.ViewModel;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules
{
    /// <summary>
    /// Interaction logic for ExpertModuleListUserControl.xaml
    /// </summary>
    public partial class ExpertModuleListUserControl
    {
        public ExpertModuleListUserControl(AccordionListViewModel accordionListViewModel)
            : base(accordionListViewModel)
        {
            this.InitializeComponent();
            Loaded += ControlLoaded;
        }

        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps the setup to one run even if the control loads again.
            Loaded -= ControlLoaded;
            InitilizeDragAndDrop(this.listViewControl);
        }
    }
}
