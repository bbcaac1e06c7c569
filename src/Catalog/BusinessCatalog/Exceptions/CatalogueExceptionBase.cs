using System;

namespace JaldeMex.Automation.SoMachineBasic.Catalog.BusinessCatalog.Exceptions
{
    /// <summary>
    /// Base of the errors met while reading the catalogue.
    /// </summary>
    public abstract class CatalogueExceptionBase : Exception
    {
        protected CatalogueExceptionBase(string message)
            : base(message)
        {
        }
    }
}
