// Stand-in for the Infralution.Licensing library, which no registry serves here. There is no
// licence key or licence file for it: the provider always refuses, so the module's own rules
// decide its licence state.
namespace Infralution.Licensing
{
    public class EncryptedLicense
    {
        public string ProductInfo { get; }
    }

    public class EncryptedLicenseProvider
    {
        /// <summary>Always refuses: returns no licence.</summary>
        public EncryptedLicense GetLicense(string licenseParameters, string licenseFile)
        {
            return null;
        }
    }
}
