/*
 * Draws a given element as an adorner over another element and keeps it centred on the last point
 * passed to UpdatePosition. The caller must update the adorner layer after setting the point for
 * the move to show.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.DisplayCatalog
{
    public class DragDropDeviceAdorner : Adorner
    {
        private Point _position;

        private readonly FrameworkElement _elementToShow;

        public DragDropDeviceAdorner(UIElement element, FrameworkElement elementToShow)
            : base(element)
        {
            _elementToShow = elementToShow;
            Width = elementToShow.Width;
            Height = elementToShow.Height;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Returns the whole constraint, so the adorner takes all the space offered rather than
            // the shown element's desired size.
            _elementToShow.Measure(constraint);
            return constraint;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _elementToShow.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return _elementToShow;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // Centres the icon on the pointer: for a 60 by 60 icon at position (100, 50), the
            // added offset is (70, 20).
            return new GeneralTransformGroup()
            {
                Children =
                    {
                        transform,
                        new TranslateTransform(_position.X - Width/2.0,_position.Y - Height/2.0),
                    }
            };
        }

        public void UpdatePosition(Point point)
        {
            _position = point;
        }
    }
}
