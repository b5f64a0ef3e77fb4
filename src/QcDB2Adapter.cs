/*
 * Declares the contract for applying a license key to a program on a platform.
 */
namespace QcDB2Adapter
{
    internal interface IQcDB2License
    {
        QAITBase.EnterLicenseResult EnterLicense(string program, string platform, string key, string siteMessage, out QAITBase.Licensing licDetails);
    }
}
