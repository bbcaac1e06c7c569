namespace JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog
{
    /// <summary>
    /// Settings of the catalogue that the host program sets.
    /// </summary>
    public static class CatalogContext
    {
        /// <summary>
        /// Whether controllers may be dragged or sent with Enter; off until the host sets it.
        /// </summary>
        public static bool ActivateDragAndDrop { get; set; }
    }
}
