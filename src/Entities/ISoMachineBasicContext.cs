namespace JaldeMex.Automation.SoMachineBasic.Entities
{
    /// <summary>
    /// The program's state: the application settings and the open project.
    /// </summary>
    public interface ISoMachineBasicContext
    {
        ApplicationContext ApplicationContext { get; }
        Project CurrentProject { get; }
    }
}
