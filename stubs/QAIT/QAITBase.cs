// Stand-in for the QAIT host's QAITBase library: the adapter interfaces and the Describe model,
// with only the members that the adapter calls.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace QAITBase
{
	public enum ExecuteResult { isLaunched, isDeclined }
	public enum EnterLicenseResult { eApplied, eRefused }
	public enum LicenseOptions { eNoLicense, eEvaluationLicense }

	public interface IParams
	{
		string Boulderfile();
		string Platform();
		string Feature();
	}

	public interface IQAITAdapter
	{
		string Describe();
		ExecuteResult Execute(IParams LaunchParams);
		Guid GetAdaptorGUID();
	}

	public interface IQAITLicense2
	{
		EnterLicenseResult ApplyLicense(string key, string siteMessage);
		EnterLicenseResult EnterLicense(Program program, string key, string siteMessage, out Licensing licDetails);
	}

	public class Licensing
	{
		public Licensing(XmlReader reader)
		{
		}
		public LicenseOptions LicenseType { get; set; }
	}

	public class Feature
	{
		public string FeatureName { get; set; }
		public Guid AdapterGUID { get; set; }
		public LicenseOptions Licensed { get; set; }
	}

	public class FeatureCollection : List<Feature>
	{
		public void Add(string name, Guid adapterGuid)
		{
			Add(new Feature { FeatureName = name, AdapterGUID = adapterGuid });
		}
	}

	public class Program
	{
		public string Name { get; set; }
		public Version Version { get; set; }
		public string DisplayName { get; set; }
		public string InstallationLocation { get; set; }
		public string InstallerComponentName { get; set; }
		public string DefaultFeature { get; set; }
		public Licensing LicensingInfo { get; } = new Licensing(null);
		public FeatureCollection Features { get; } = new FeatureCollection();
	}

	public class ProgramCollection : List<Program>
	{
		public Program this[string name, Version version]
		{
			get
			{
				Program pr = Find(p => p.Name == name && p.Version == version);
				if (pr == null)
				{
					pr = new Program { Name = name, Version = version };
					Add(pr);
				}
				return pr;
			}
		}
	}

	public class ServiceCollection : List<XElement>
	{
		public void Add(string name, Program program, Feature feature)
		{
			Add(new XElement("Service", new XAttribute("Name", name), new XAttribute("Program", program.Name), new XAttribute("Feature", feature.FeatureName)));
		}
	}

	public class Platform
	{
		public string Name { get; set; }
		public ProgramCollection Programs { get; } = new ProgramCollection();
		public ServiceCollection Services { get; } = new ServiceCollection();
	}

	public class PlatformCollection : List<Platform>
	{
		public Platform this[string name]
		{
			get
			{
				Platform plat = Find(p => p.Name == name);
				if (plat == null)
				{
					plat = new Platform { Name = name };
					Add(plat);
				}
				return plat;
			}
		}
	}

	public class AdapterDescribe
	{
		public PlatformCollection Platforms { get; } = new PlatformCollection();

		public string XML
		{
			get
			{
				XElement root = new XElement("AdapterDescribe");
				foreach (Platform plat in Platforms)
				{
					XElement xplat = new XElement("Platform", new XAttribute("Name", plat.Name));
					foreach (Program pr in plat.Programs)
					{
						XElement xpr = new XElement("Program", new XAttribute("Name", pr.Name), new XAttribute("Version", pr.Version),
							new XAttribute("DisplayName", pr.DisplayName ?? ""), new XAttribute("InstallationLocation", pr.InstallationLocation ?? ""),
							new XAttribute("InstallerComponentName", pr.InstallerComponentName ?? ""), new XAttribute("DefaultFeature", pr.DefaultFeature ?? ""),
							new XAttribute("LicenseType", pr.LicensingInfo.LicenseType));
						foreach (Feature fr in pr.Features)
						{
							xpr.Add(new XElement("Feature", new XAttribute("Name", fr.FeatureName), new XAttribute("AdapterGUID", fr.AdapterGUID), new XAttribute("Licensed", fr.Licensed)));
						}
						xplat.Add(xpr);
					}
					xplat.Add(plat.Services);
					root.Add(xplat);
				}
				return root.ToString();
			}
		}
	}
}
