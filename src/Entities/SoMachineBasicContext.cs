namespace JaldeMex.Automation.SoMachineBasic.Entities
{
    /// <summary>
    /// The one program state, which the host registers as ISoMachineBasicContext. Its project is
    /// there from the start and is reloaded in place.
    /// </summary>
    public class SoMachineBasicContext : ISoMachineBasicContext
    {
        private static readonly SoMachineBasicContext _instance = new SoMachineBasicContext();

        public static SoMachineBasicContext Instance
        {
            get { return _instance; }
        }

        private SoMachineBasicContext()
        {
            ApplicationContext = new ApplicationContext();
            CurrentProject = new Project();
        }

        public ApplicationContext ApplicationContext { get; private set; }
        public Project CurrentProject { get; private set; }
    }
}
