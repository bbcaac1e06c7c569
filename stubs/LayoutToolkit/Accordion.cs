// Stand-in for the WPF layout toolkit's Accordion, which no registry serves: a list of
// AccordionItem sections of which one at a time is open.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class Accordion : ItemsControl
    {
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Closes every other open section and tells the listeners which sections changed.
        /// </summary>
        internal void OnItemOpened(AccordionItem openedItem)
        {
            List<AccordionItem> closedItems = Items.OfType<AccordionItem>().Where(i => i != openedItem && i.IsExpanded).ToList();
            foreach (AccordionItem item in closedItems)
            {
                item.IsExpanded = false;
            }
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, closedItems, new List<AccordionItem> { openedItem }));
        }
    }
}
