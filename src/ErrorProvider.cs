using Brimerel.MIP.Platform.Domain;
using Brimerel.MIP.Reader.MultiskanFC.Domain.Resources;

namespace Brimerel.MIP.Reader.MultiskanFC.Domain
{
    /// <summary>
    /// Error provider of Multiskan FC.
    /// </summary>
    public class ErrorProvider : ErrorProviderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorProvider"/> class.
        /// </summary>
        public ErrorProvider() : base( MultiskanFC_Domain_Resources.ResourceManager )
        {
        }
    }
}
