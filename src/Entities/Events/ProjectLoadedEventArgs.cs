using System;

namespace JaldeMex.Automation.SoMachineBasic.Entities.Events
{
    /// <summary>
    /// Data of Project.NewProjectReLoaded.
    /// </summary>
    public class ProjectLoadedEventArgs : EventArgs
    {
    }
}
