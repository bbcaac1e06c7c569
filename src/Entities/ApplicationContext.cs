namespace JaldeMex.Automation.SoMachineBasic.Entities
{
    public class ApplicationContext
    {
        public ApplicationContext()
        {
            CanEditConfiguration = true;
        }

        /// <summary>
        /// Whether the hardware configuration may be changed; true until the host sets it
        /// otherwise.
        /// </summary>
        public bool CanEditConfiguration { get; set; }
    }
}
