using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;

using QAITBase;
using QAITBoulder;
using Quest.QSAuth;
using Quest.Common.Interop;
using QAITBoulder.ConnectionProfiles;


namespace QcDB2Adapter
{
	public class QcDB2Main : IQAITAdapter,IQAITLicense2
	{
		QcDB2Launch DB2launch;
		private string dbtype,dbname,userid,userpwd,schema,objname,objtype,objsubtype,systemobject,componentid,actionid,sqlstatement;
		public QcDB2Main()
		{
			DB2launch = new QcDB2Launch();
			InitializeParams();
		}

		#region properties
		public string DBType
		{
			get{return dbtype;}
			set{dbtype=value;}
		}
		public string DBName
		{
			get{return dbname;}
			set{dbname=value;}
		}
		public string UserID
		{
			get{return userid;}
			set{userid=value;}
		}
		public string UserPwd
		{
			get{return userpwd;}
			set{userpwd=value;}
		}
		public string Schema
		{
			get{return schema;}
			set{schema=value;}
		}
		public string ObjName
		{
			get{return objname;}
			set{objname=value;}
		}
		public string ObjType
		{
			get{return objtype;}
			set{objtype=value;}
		}
		public string ObjSubtype
		{
			get{return objsubtype;}
			set{objsubtype=value;}
		}
		public string SystemObject
		{
			get{return systemobject;}
			set{systemobject=value;}
		}
		public string ComponentID
		{
			get{return componentid;}
			set{componentid=value;}
		}
		public string ActionID
		{
			get{return actionid;}
			set{actionid=value;}
		}
		public string SqlStatement
		{
			get{return sqlstatement;}
			set{sqlstatement=value;}
		}
		#endregion

		private void InitializeParams()
		{
			this.dbtype = "Udb";
			this.dbname = "MONK85";
			this.userid = "db2admin";
			this.userpwd = "PASSWORD_PLACEHOLDER";
			this.schema = "QUEST";
			this.objname = "SM_IDS";
			this.objtype = "13";
			this.objsubtype = "13";
			this.systemobject = "0";
			this.componentid = "1000";
			this.actionid = "3023"; 
			this.sqlstatement = "Select * from QUEST.SM_IDS;";

			//Assign the same params to launch object
			this.DB2launch.DBType = this.dbtype;
			this.DB2launch.DBName = this.dbname;
			this.DB2launch.UserID = this.userid;
			this.DB2launch.UserPwd = this.userpwd;
			this.DB2launch.Schema = this.schema;
			this.DB2launch.ObjName = this.objname;
			this.DB2launch.ObjType = this.objtype;
			this.DB2launch.ObjSubtype = this.objsubtype;
			this.DB2launch.SystemObject = this.systemobject;
			this.DB2launch.ComponentID = this.componentid;
			this.DB2launch.ActionID = this.actionid;
		}
		public string ExecQcDB2()
		{
			DB2launch = new QcDB2Launch();
			//Assign the same params to launch object
			this.DB2launch.DBType = this.dbtype;
			this.DB2launch.DBName = this.dbname;
			this.DB2launch.UserID = this.userid;
			this.DB2launch.UserPwd = this.userpwd;
			this.DB2launch.Schema = this.schema;
			this.DB2launch.ObjName = this.objname;
			this.DB2launch.ObjType = this.objtype;
			this.DB2launch.ObjSubtype = this.objsubtype;
			this.DB2launch.SystemObject = this.systemobject;
			this.DB2launch.ComponentID = this.componentid;
			this.DB2launch.ActionID = this.actionid;
			this.DB2launch.SqlStatement = this.sqlstatement;

			this.DB2launch.LaunchQcDB2();
			
			return Describe();
		}
		
		#region QAITBase::IQAITAdapter-Inherited methods
		public string Describe()
		{
			AdapterDescribe ad =new AdapterDescribe();
			Platform plat = ad.Platforms["Udb"];
			DescribeQuestCentralDB2(plat);
			return ad.XML;
		}

		private string GetDatabaseName(BoulderClass bc)
		{
			string entityURI = bc.QAITContext.DDMURL;
			EntityManager em = new EntityManagerClass();
			IEntity entity = em.EntityFromURL(entityURI);
			return entity.Name;
		}

		public ExecuteResult Execute(IParams LaunchParams)
		{
			try
			{
				//boulder class will take care of converting xml to boulderclass object
				BoulderClass bc;
				bc = BoulderClass.GetBoulderFromFile(LaunchParams.Boulderfile());
				
				try
				{
					int cpCount = bc.QAITContext.ConnectionProfiles.Count;
					if(cpCount>0)
					{
						IConnectionProfileClass cp = bc.QAITContext.ConnectionProfiles.GetConnectionProfileByIndex(cpCount-1);
						DB2launch.DBType = LaunchParams.Platform();//Platform is there in boulder file no need to pick from xml
						DB2launch.DBName = cp.GetProperty("DBName");
						DB2launch.UserID = cp.GetProperty("userid");
						DB2launch.UserPwd = cp.GetProperty("password");
						DB2launch.Schema = cp.GetProperty("schema");
						DB2launch.DBName = GetDatabaseName(bc);
					}
				}
				catch
				{}
				//Assign generic values if it is empty
				if((DB2launch.DBName=="")||(DB2launch.DBName==null))
				{
					DB2launch.DBName = "a";
				}
				if(DB2launch.UserID=="")
				{
					DB2launch.UserID = "b";
				}
				if(DB2launch.UserPwd=="")
				{
					DB2launch.UserPwd = "c";
				}
				if(DB2launch.Schema=="")
				{
					DB2launch.Schema = "d";
				}


				DB2launch.UserID = LaunchParams.Feature().ToLower();//Using UserID property as a hook so that action can be determined
				switch(LaunchParams.Feature().ToLower())
				{
					case "kx":
						DB2launch.ComponentID = "999";
						break;
					case "launchquestcentral":
#if DEBUG
						Console.WriteLine(LaunchParams.Feature().ToLower());
#endif
						DB2launch.ComponentID = "0";//nothing is set which effectively launches QC
						break;
					case "sqlanalysis":
#if DEBUG
						Console.WriteLine(LaunchParams.Feature().ToLower());
#endif
						DB2launch.ComponentID = "3500";
						break;
					case "idfystorexcept":
						DB2launch.ComponentID = "2000";
						DB2launch.ActionID = "2003"; 
						DB2launch.ObjName = bc.AdditionalContext.GetContextByName("ObjName").ToString();
						DB2launch.ObjType = bc.AdditionalContext.GetContextByName("ObjType").ToString();
						break;
					case "idfystorexcepttbl":
						DB2launch.ComponentID = "2000";
						DB2launch.ActionID = "2003"; 
						DB2launch.ObjType = "-13";
						break;
					case "idfystorexcepttblspc":
						DB2launch.ComponentID = "2000";
						DB2launch.ActionID = "2003"; 
						DB2launch.ObjType = "-14";
						break;
					case "idfystorexceptindx":
						DB2launch.ComponentID = "2000";
						DB2launch.ActionID = "2003"; 
						DB2launch.ObjType = "-7";
						break;
					case "sqltuning":
#if DEBUG
						Console.WriteLine(LaunchParams.Feature().ToLower());
#endif
						DB2launch.SqlStatement = bc.QAITContext.SQLInfo.SQLText.SQLString;
						DB2launch.ComponentID = "3000";
						break;
					case "batchanalwiz":
#if DEBUG
						Console.WriteLine(LaunchParams.Feature().ToLower());
#endif
						DB2launch.ComponentID = "2000";
						DB2launch.ActionID = "2022"; 
						DB2launch.ObjType = "3";//This will be sent to invoke analysis wizard
						break;
					case "comparewiz":
#if DEBUG
						Console.WriteLine(LaunchParams.Feature().ToLower());
#endif
						DB2launch.ComponentID = "1000";
						DB2launch.ActionID = "3032";
						break;
					case "migrationwiz":
#if DEBUG
						Console.WriteLine(LaunchParams.Feature().ToLower());
#endif
						DB2launch.ComponentID = "1000";
						DB2launch.ActionID = "3031";
						break;
					default:
#if DEBUG
						Console.WriteLine(LaunchParams.Feature());
#endif
						return ExecuteResult.isDeclined; 
				}
#if DEBUG
				Console.WriteLine("Inside QcDB2Main::Execute, calling DB2Launch.");
#endif
				DB2launch.LaunchQcDB2();

#if DEBUG
				Console.WriteLine("Inside QcDB2Main::Execute, Done with DB2Launch.");
#endif
				return ExecuteResult.isLaunched;
			}
			catch
			{
				return ExecuteResult.isDeclined;
			}
		}

		public Guid GetAdaptorGUID()
		{
			Guid guidQCDB2 = new Guid("{6A441E53-351E-4a64-AC65-6F55C7B4A08D}");
			return guidQCDB2;
		}
		#endregion

		#region Supporting methods
		void DescribeQuestCentralDB2(Platform plat)
		{
			try
			{
				RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\QuestCentral.exe");
				string qcPath = (string)rk.GetValue("Path");
				if (string.IsNullOrEmpty(qcPath))
					return;

				Guid guidQcinstance = this.GetAdaptorGUID();
				Program pr;

				if (File.Exists(qcPath + @"\" + @"QcResources.bpl"))
				{
					System.Diagnostics.FileVersionInfo fviQuestCentralDB2 = System.Diagnostics.FileVersionInfo.GetVersionInfo(qcPath + @"\" + @"QcResources.bpl");
					pr = plat.Programs["QuestCentralDB2", new Version(fviQuestCentralDB2.FileMajorPart, fviQuestCentralDB2.FileMinorPart, fviQuestCentralDB2.FileBuildPart, fviQuestCentralDB2.FilePrivatePart)];
				}
				else
				{
					pr = plat.Programs["QuestCentralDB2",new Version("4.9.4")];//This version is being written only to resolve compile time error.
				}


				Licensing licensing = pr.LicensingInfo;
				CreateAuthHelper();
				PopulateLicenseInfo(licensing);

				pr.InstallationLocation = qcPath;
				pr.InstallerComponentName = "qcdb2";
				pr.DisplayName = "Quest Central for DB2";
				pr.DefaultFeature = "LaunchQuestCentral";
				pr.Features.Add("LaunchQuestCentral", guidQcinstance);
				pr.Features.Add("SqlTuning", guidQcinstance);

				// Define services associated with the QuestCentralDB2
				for (int i=0; i<2 ;i++)
				{
					plat.Services.Add(pr.Features[i].FeatureName,pr, pr.Features[i]);
					Feature fr = pr.Features[i];
					fr.Licensed = LicenseOptions.eEvaluationLicense;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// function to create common QSAuthHelper to be passed around	
		/// </summary>
		/// <returns></returns>
		public QSAuthHelper CreateAuthHelper()
		{
			//Initialize QSAuthHelper object & populate it
			QSAuthHelper authHelper = new QSAuthHelper();
			//Quest Authorization data
			authHelper.AllowedTrialKeys = 100;
			authHelper.DaysUntilExpiry = 100;
			authHelper.Caption = "Enter key for Quest Central for DB2";
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\QuestCentral.exe");
			string qcPath = (string)rk.GetValue("Path");			
			authHelper.KeyDirectory = qcPath;
			authHelper.ProductID = Decimal.Parse("106");
			authHelper.GetOptionsString += new QSAuthHelper.GetOptionsStringDelegate(ReturnOptionString);
			return authHelper;
		}

		public void PopulateLicenseInfo(Licensing licensing)
		{
			QSAuthHelper authHelper = CreateAuthHelper();

			if ((!File.Exists(authHelper.KeyDirectory + @"\" + @"QSAuthorize106.key")) && !string.IsNullOrEmpty(authHelper.KeyDirectory))
			{
				licensing.LicenseType = LicenseOptions.eNoLicense;
			}
			else
			{
				authHelper.PopulateLicenseInfo(ref licensing);
			}
		}


		/// <summary>
		/// Delegate function to return options supported by this product, this will initially work w/o any defined options, which would throw exception
		/// </summary>
		/// <param name="auth">reference to active QSAuthorize object</param>
		/// <returns>options string</returns>
		private string ReturnOptionString(IQSAuthorize auth)
		{
			string sOption = string.Empty;
			return sOption;
		}

		public EnterLicenseResult ApplyLicense(string key, string siteMessage)
		{
			QSAuthHelper helper = CreateAuthHelper();		// a function that creates a new QSAuthHelper and sets its values
			// set any other properties you need before calling EnterLicense
			return helper.ApplyLicense(key, siteMessage);
		}
		public EnterLicenseResult EnterLicense(Program program, string key, string siteMessage, out Licensing licDetails)
		{
			licDetails = null;
			// this method is called by QuestCentral in place of the program's actual application of the key
			EnterLicenseResult retVal = ApplyLicense(key, siteMessage);
			if (retVal == EnterLicenseResult.eApplied)
			{
				licDetails = new Licensing((System.Xml.XmlReader)null);
				PopulateLicenseInfo(licDetails);
			}
			return retVal;
		}

		#endregion
	}
}
