/*
 * Base control for catalog items that can be dragged. After InitializeDragAndDrop, it shows or
 * hides the shared drag icon as a drag passes over it and moves the icon with the pointer. It ends
 * the drag through the shared manager on a left button release, a mouse move over it, or a drop on
 * the main window. Dispose undoes those subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JaldeMex.CustomerSoftware.Pace.ShellToolkit.Extensions;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog
{
    public class DragableFromCatalogueUserControl : UserControl, IDisposable
    {
        #region Private Members
        private int _borderLeft;
        private int _borderTop;
        private int _borderRight;
        private int _borderBottom;
        #endregion

        private bool IsInDragingArea(Point currentPosition)
        {
            // Fix bug 31419 - SoMachine: Drag & Drop not working when pressing Enter over the cataloguer element.
            // Check NaN on X and Y due to Enter keyboard don't have X or Y
            if (double.IsNaN(currentPosition.X) || double.IsNaN(currentPosition.Y))
                return false;
            
            // Borders are excluded with strict comparisons: with ActualWidth 200 and left and
            // right borders of 10, X must lie strictly between 10 and 190.
            return (currentPosition.X > _borderLeft && currentPosition.X < ActualWidth - _borderRight &&
                    currentPosition.Y > _borderTop && currentPosition.Y < ActualHeight - _borderBottom);
        }

        /// <summary>
        /// Needs the application's main window to exist, because it subscribes to that window's
        /// Drop event; calling it twice adds every handler twice.
        /// </summary>
        public void InitializeDragAndDrop(int borderLeftSize = 0, int borderTopSize = 0, int borderRightSize = 0, int borderBottomSize = 0)
        {
            PreviewDragOver += DragOverMethode;
            MouseLeftButtonUp += ReleaseDrop;
            MouseMove += ReleaseDrop;
            Application.Current.MainWindow.Drop += MainWindowDrop;
            _borderLeft = borderLeftSize;
            _borderTop = borderTopSize;
            _borderRight = borderRightSize;
            _borderBottom = borderBottomSize;
        }

        #region protected
        private void MainWindowDrop(object sender, DragEventArgs e)
        {
            DragAndDropIconManager.Instance.StopDrag();
        }

        protected void ReleaseDrop(object sender, MouseEventArgs e)
        {
            DragAndDropIconManager.Instance.StopDrag();
        }

        protected void DragOverMethode(object sender, DragEventArgs e)
        {
            if (DragAndDropIconManager.Instance.Adorner != null && DragAndDropIconManager.Instance.AdornerLayer != null && e != null)
            {
                // Visibility is judged from the position relative to this control, but the icon is
                // placed relative to the container saved by SetAdorner; the layer update makes the
                // adorner ask again for its transform, which reads the new position.
                DragAndDropIconManager.Instance.Adorner.Visibility =
                    IsInDragingArea(e.GetPosition(this)) ? Visibility.Visible : Visibility.Hidden;
                DragAndDropIconManager.Instance.Adorner.UpdatePosition(e.GetPosition(DragAndDropIconManager.Instance.AdornerContainer));
                DragAndDropIconManager.Instance.AdornerLayer.Update(DragAndDropIconManager.Instance.Adorner.AdornedElement);
            }
        }
        #endregion

        #region
        /// <summary>
        /// Static, so its handlers are shared by all instances, and SendItem on any control reaches
        /// them with the item reference.
        /// </summary>
        public static event EventHandler<EventArgs<string>> KeyBoardDragStartEvent;

        protected void SendItem(string reference)
        {
            if (KeyBoardDragStartEvent != null)
                KeyBoardDragStartEvent(this, new EventArgs<string>(reference));
        }
        #endregion

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does its work only from Dispose, on the control's thread; the finalizer touches no UI
        /// object. Removing the adorner goes through the shared manager, so it clears the icon of
        /// whatever drag is current.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            DragAndDropIconManager.Instance.RemoveAdorner();
            PreviewDragOver -= DragOverMethode;
            MouseLeftButtonUp -= ReleaseDrop;
            MouseMove -= ReleaseDrop;
            // Until this is removed, the main window's Drop event keeps a reference to this
            // control.
            Application.Current.MainWindow.Drop -= MainWindowDrop;
        }

        ~DragableFromCatalogueUserControl()
        {
            Dispose(false);
        }
    }
}
