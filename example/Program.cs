/*
 * Builds the host program. It registers the catalogue service and the shared context and makes
 * them reachable through ServiceLocator, then builds a window whose bottom line shows the value of
 * each catalogue drop or Enter. Finally it loads a project and runs the message loop.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog;
using JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog.Modules;
using JaldeMex.Automation.SoMachineBasic.Catalog.ServicesCatalog;
using JaldeMex.Automation.SoMachineBasic.Common.CommonCore.DragAndDrop;
using JaldeMex.Automation.SoMachineBasic.Entities;
using JaldeMex.CustomerSoftware.Pace.Shell.Controls;

namespace CatalogExample
{
    /// <summary>
    /// Does the host program's part: registers the services, opens a project, places the
    /// catalogue in an editor container and shows what a drop or Enter sends.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            HostServiceLocator locator = new HostServiceLocator();
            locator.Register<ICatalogueService>(new CatalogueService(Path.Combine(AppContext.BaseDirectory, "modules.xml")));
            locator.Register<ISoMachineBasicContext>(SoMachineBasicContext.Instance);
            // The registrations and the provider come before any view is built below.
            ServiceLocator.SetLocatorProvider(() => locator);

            // The catalogue hooks the main window's Drop when it is created.
            Application application = new Application();
            Window window = new Window { Title = "Module catalogue", Width = 420, Height = 640, AllowDrop = true };
            // Has to be set before the ModuleCatalog is constructed further down, as the comment
            // above relies on it.
            application.MainWindow = window;

            TextBlock arrivals = new TextBlock { Margin = new Thickness(6) };
            window.Drop += (sender, e) =>
            {
                // GetData gives null when the drop carries no DraggedObject<string>, and as turns
                // any other type into null, so such drops leave the text unchanged.
                DraggedObject<string> dragged = e.Data.GetData(typeof(DraggedObject<string>)) as DraggedObject<string>;
                if (dragged != null)
                    arrivals.Text = "Dropped: " + dragged.Value;
            };
            DragableFromCatalogueUserControl.KeyBoardDragStartEvent += (sender, e) => arrivals.Text = "Enter: " + e.Value;

            DockPanel panel = new DockPanel();
            DockPanel.SetDock(arrivals, Dock.Bottom);
            panel.Children.Add(arrivals);
            panel.Children.Add(new ContainerControl { Content = new ModuleCatalog() });
            window.Content = panel;

            // Runs after the view exists, so any NewProjectReLoaded handler attached while
            // building it sees this load; it sets the controller to "CTL-24R" and empties the
            // extensions.
            SoMachineBasicContext.Instance.CurrentProject.Reload("CTL-24R");
            application.Run(window);
        }
    }
}
