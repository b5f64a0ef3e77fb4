// Stand-in for Quest's licence authority (Quest.QSAuth). The authority can't be had here, so this
// one always refuses: no key is ever applied and no program is licensed.
using QAITBase;

namespace Quest.QSAuth
{
	public interface IQSAuthorize
	{
	}

	public class QSAuthHelper
	{
		public delegate string GetOptionsStringDelegate(IQSAuthorize auth);
		public event GetOptionsStringDelegate GetOptionsString;

		public int AllowedTrialKeys { get; set; }
		public int DaysUntilExpiry { get; set; }
		public string Caption { get; set; }
		public string KeyDirectory { get; set; }
		public decimal ProductID { get; set; }

		public void PopulateLicenseInfo(ref Licensing licensing)
		{
			licensing.LicenseType = LicenseOptions.eNoLicense;
		}

		public EnterLicenseResult ApplyLicense(string key, string siteMessage)
		{
			return EnterLicenseResult.eRefused;
		}
	}
}
