using Telvibex.Common.App.Interaction.Provider;

namespace Telvibex.ProducerProducts.App
{
    /// <summary>
    /// The program's version state: demo until the licence check has found a valid licence.
    /// </summary>
    public class AppSoftwareVersionProvider : SoftwareVersionProviderBase
    {
        public AppSoftwareVersionProvider(string softwareName)
            : base(false, softwareName)
        {
            IsDemoVersion = true;
        }
    }
}
