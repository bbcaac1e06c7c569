/*
 * A device reference in the project that tells bindings and watchers through PropertyChanged when
 * the reference changes.
 */
using System.ComponentModel;

namespace JaldeMex.Automation.SoMachineBasic.Entities.PLCObjects.DeviceEntities
{
    /// <summary>
    /// A device placed in the project's configuration, known by its catalogue reference.
    /// </summary>
    public class DeviceObject : INotifyPropertyChanged
    {
        private string _reference;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Reference
        {
            get { return _reference; }
            set
            {
                // Setting the same string again raises nothing, so Project.Reload with an
                // unchanged controller stays silent.
                if (_reference != value)
                {
                    _reference = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Reference"));
                }
            }
        }
    }
}
