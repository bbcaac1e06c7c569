namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.DragAndDrop
{
    /// <summary>
    /// The payload of a drag out of the catalogue: the value that the drop target receives.
    /// </summary>
    public class DraggedObject<T>
    {
        public DraggedObject(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
