// Stand-in for the maker's licence server client, which cannot be reached or had here. It always
// refuses: no activation code is accepted, so the program stays the demo.
namespace SysLicensGeneration
{
    public static class LicenseHelper
    {
        /// <summary>Asks the licence server whether the activation code is valid: there is none here, so never.</summary>
        public static bool ValidateKey(string p_activationCode)
        {
            return false;
        }
    }
}
