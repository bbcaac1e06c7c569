// Stand-in for the host framework's ViewModelBase: change notification for view models.
using System.ComponentModel;

namespace JaldeMex.CustomerSoftware.Pace.ShellToolkit.ViewModel
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
