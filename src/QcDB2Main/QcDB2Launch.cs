/*
 * Holds connection and object settings as string properties and hands them to a registered desktop
 * application. LaunchQcDB2 packs nine of the settings into a list and parses the component and
 * action IDs. QcPerform then finds the install folder under the Windows App Paths registry key and
 * starts the executable. Unless the component ID is zero, it also copies the list into a myIString
 * and calls Perform on a lazily created COM action object.
 */
using System;
using QuestCentral;
using StdVCL;
using Microsoft.Win32;
using System.Diagnostics;
using System.Collections;


namespace QcDB2Adapter
{
	public class QcDB2Launch
	{
		//create instance of com interface
		private IQcAction ActionIntf = null;
		private IQcAction pQcComConnection = null;

		private string dbtype,dbname,userid,userpwd,schema,objname,objtype,objsubtype,systemobject,componentid,actionid,sqlstatement;

		public QcDB2Launch()
		{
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

		/// <summary>
		/// Creates the COM action object on first use. If creation throws, the error is swallowed
		/// and null is returned, so the next call tries again.
		/// </summary>
		private IQcAction QcComConnection()
		{
			if (this.pQcComConnection == null)
			{
				try
				{
					pQcComConnection = new QcActionClass() ;
					ActionIntf=pQcComConnection;

				}
				catch {}
			}
			return ActionIntf;
		}

		private void QcPerform(string DbType, short usComponent, short usAction, System.Collections.ArrayList strListData)
		{
			QuestCentral.IQcAction pConnect;//easier to use then new connection.
			
			pConnect = null;

			// The component ID is reinterpreted as unsigned, so -1 would become 65535, while the
			// action ID is passed on as signed.
			ushort usComp = (ushort)usComponent;
			
			try
			{
				// Get currently running process, this will be later useful to check if the exe 
				// is actually spawned after the invocation completes.
				RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\QuestCentral.exe");
				string qcPath = (string)rk.GetValue("Path");
				Process[] runningProcs = Process.GetProcessesByName("QuestCentral");
			
				//Start quest central process
				string outLine = LaunchEXE.Run(qcPath + "\\QuestCentral.exe","", 5000);

				if(usComponent!=0)
				{
					// Perform should point to the proper location for QuestCentral.
					pConnect = QcComConnection();
				}
				
				StdVCL.IStrings strList = new myIString();
				for(int iCount=0; iCount<strListData.Count; iCount++)
				{
					strList.Add(strListData[iCount]);
				}
				
				//invoke action...
				if(usComponent!=0)
					pConnect.Perform(DbType, usComp, usAction, strList);
			}
			catch
			{
				throw;
			}

		}
		
		public void LaunchQcDB2()
		{
			ArrayList strListData = new ArrayList();
			strListData.Clear();
			try
			{
				// Values go in by position, so this order fixes which slot each setting occupies.
				strListData.Add(this.dbname);
				strListData.Add(this.userid);
				strListData.Add(this.userpwd);
				strListData.Add(this.sqlstatement);
				strListData.Add(this.schema);
				strListData.Add(this.objname);
				strListData.Add(this.objtype);
				strListData.Add(this.objsubtype);
				strListData.Add(this.systemobject);
				// Int16.Parse throws on null, non-numeric or out-of-range IDs (above 32767);
				// "1000" gives 1000.
				this.QcPerform(this.dbtype,Int16.Parse(this.componentid),Int16.Parse(this.actionid),strListData);
			}
			catch
			{
				throw;
			}
		}
		
	}
}
