/*
 * Holds the one drag icon state shared by the catalog controls: the adorner that draws the dragged
 * item, the layer it sits in, the control it is placed against, and a dragging flag read and
 * written under a lock. SetAdorner stores all three, adds the adorner to its layer and starts the
 * drag. StopDrag clears the flag and takes the adorner off the layer, while RemoveAdorner does the
 * removal without touching the flag.
 */
using System;
using System.Windows.Documents;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog
{
    public class DragAndDropIconManager
    {
        public const double IconWidth = 60d;
        public const double IconHeight = 60d;

        private static DragAndDropIconManager _instance;

        public static DragAndDropIconManager Instance
        {
            get
            {
                // Created on first access; the constructor is private, so this property is the
                // only way to get an instance.
                return _instance ?? (_instance = new DragAndDropIconManager());
            }
        }

        private readonly object _locker = new object();
        private bool _isDragging;

        private DragAndDropIconManager()
        {
        }

        public AdornerLayer AdornerLayer { get; set; }
        public DragDropDeviceAdorner Adorner { get; set; }
        public DragableFromCatalogueUserControl AdornerContainer { get; set; }

        /// <summary>
        /// Works on the shared instance. Any exception from the removal is swallowed, and when
        /// Remove throws, Adorner is not cleared here, which is why the public overload sets it to
        /// null again.
        /// </summary>
        private static void RemoveAdorner(AdornerLayer layer)
        {
            try
            {
                if (Instance.Adorner != null && layer != null)
                    layer.Remove(Instance.Adorner);
                Instance.Adorner = null;
            }
            catch (Exception)
            {
                // Adorner may be null in some cases, like a quick mouse down up event
            }
        }

        public void RemoveAdorner()
        {
            RemoveAdorner(AdornerLayer);
            Adorner = null;
        }

        public void SetAdorner(DragDropDeviceAdorner adornerToAdd, AdornerLayer layer, DragableFromCatalogueUserControl container)
        {
            AdornerLayer = layer;
            AdornerContainer = container;
            Adorner = adornerToAdd;
            layer.Add(adornerToAdd);
            StartDrag();
        }

        public bool IsMoving
        {
            get
            {
                lock (_locker)
                {
                    return _isDragging;
                }
            }
        }
        public void StartDrag()
        {
            lock (_locker)
            {
                _isDragging = true;
            }
        }
        public void StopDrag()
        {
            lock (_locker)
            {
                _isDragging = false;
                RemoveAdorner(Instance.AdornerLayer);
            }
        }
    }
}
