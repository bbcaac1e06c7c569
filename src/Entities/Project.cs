using System;
using System.Collections.ObjectModel;
using JaldeMex.Automation.SoMachineBasic.Entities.Events;
using JaldeMex.Automation.SoMachineBasic.Entities.PLCObjects.DeviceEntities;

namespace JaldeMex.Automation.SoMachineBasic.Entities
{
    /// <summary>
    /// The open project. Its controller and extension collection stay the same instances for
    /// the life of the program, so that watchers subscribe once.
    /// </summary>
    public class Project
    {
        public Project()
        {
            HardwareConfiguration = new HardwareConfiguration();
        }

        public HardwareConfiguration HardwareConfiguration { get; private set; }

        public event EventHandler<ProjectLoadedEventArgs> NewProjectReLoaded;

        /// <summary>
        /// Puts in place a loaded project with that controller and no extensions, then raises
        /// NewProjectReLoaded.
        /// </summary>
        public void Reload(string cpuReference)
        {
            HardwareConfiguration.Plc.Cpu.Reference = cpuReference;
            HardwareConfiguration.Plc.Extensions.Clear();
            if (NewProjectReLoaded != null)
                NewProjectReLoaded(this, new ProjectLoadedEventArgs());
        }
    }

    public class HardwareConfiguration
    {
        public HardwareConfiguration()
        {
            Plc = new Plc();
        }

        public Plc Plc { get; private set; }
    }

    public class Plc
    {
        public Plc()
        {
            Cpu = new DeviceObject();
            Extensions = new ObservableCollection<DeviceObject>();
        }

        public DeviceObject Cpu { get; private set; }

        /// <summary>
        /// The devices added beside the controller, expanders among them.
        /// </summary>
        public ObservableCollection<DeviceObject> Extensions { get; private set; }
    }
}
