// Stand-in for the WPF layout toolkit's AccordionItem: a section with a header and content that
// opens on a click on its header and then raises its own Selected event.
namespace System.Windows.Controls
{
    public class AccordionItem : Expander
    {
        public static readonly RoutedEvent SelectedEvent =
            EventManager.RegisterRoutedEvent("Selected", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(AccordionItem));

        public event RoutedEventHandler Selected
        {
            add { AddHandler(SelectedEvent, value); }
            remove { RemoveHandler(SelectedEvent, value); }
        }

        protected override void OnExpanded()
        {
            base.OnExpanded();
            RaiseEvent(new RoutedEventArgs(SelectedEvent, this));
            Accordion accordion = ItemsControl.ItemsControlFromItemContainer(this) as Accordion;
            if (accordion != null)
                accordion.OnItemOpened(this);
        }
    }
}
