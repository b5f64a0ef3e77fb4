// Stand-in for the QAIT host's QAITBoulder library: reads the boulder file, the XML file that the
// host writes for an adapter. Its format is this stand-in's own, for example:
// <Boulder>
// 	<QAITContext DDMURL="ddm://Udb/MONK85">
// 		<ConnectionProfile DBName="MONK85" userid="db2admin" password="secret" schema="QUEST" />
// 		<SQLText>select * from QUEST.SM_IDS</SQLText>
// 	</QAITContext>
// 	<AdditionalContext ObjName="SM_IDS" ObjType="13" />
// </Boulder>
using System.Linq;
using System.Xml.Linq;
using QAITBoulder.ConnectionProfiles;

namespace QAITBoulder.ConnectionProfiles
{
	public interface IConnectionProfileClass
	{
		string GetProperty(string name);
	}
}

namespace QAITBoulder
{
	public class BoulderClass
	{
		public QAITContext QAITContext { get; private set; }
		public AdditionalContext AdditionalContext { get; private set; }

		public static BoulderClass GetBoulderFromFile(string path)
		{
			XElement root = XDocument.Load(path).Root;
			if (root.Name != "Boulder")
			{
				throw new System.FormatException(path + " is not a boulder file.");
			}
			XElement context = root.Element("QAITContext") ?? new XElement("QAITContext");
			return new BoulderClass { QAITContext = new QAITContext(context), AdditionalContext = new AdditionalContext(root.Element("AdditionalContext")) };
		}
	}

	public class QAITContext
	{
		public QAITContext(XElement context)
		{
			DDMURL = (string)context.Attribute("DDMURL");
			ConnectionProfiles = new ConnectionProfileList(context.Elements("ConnectionProfile").Select(e => new Attributes(e)).ToArray());
			SQLInfo = new SQLInfo { SQLText = new SQLText { SQLString = (string)context.Element("SQLText") } };
		}
		public string DDMURL { get; private set; }
		public ConnectionProfileList ConnectionProfiles { get; private set; }
		public SQLInfo SQLInfo { get; private set; }
	}

	public class ConnectionProfileList
	{
		private Attributes[] profiles;
		public ConnectionProfileList(Attributes[] profiles)
		{
			this.profiles = profiles;
		}
		public int Count
		{
			get{return profiles.Length;}
		}
		public IConnectionProfileClass GetConnectionProfileByIndex(int index)
		{
			return profiles[index];
		}
	}

	public class SQLInfo
	{
		public SQLText SQLText { get; set; }
	}

	public class SQLText
	{
		public string SQLString { get; set; }
	}

	public class AdditionalContext : Attributes
	{
		public AdditionalContext(XElement element) : base(element ?? new XElement("AdditionalContext"))
		{
		}
		public object GetContextByName(string name)
		{
			return GetProperty(name);
		}
	}

	/// <summary>
	/// An element of the boulder file whose attributes are named values
	/// </summary>
	public class Attributes : IConnectionProfileClass
	{
		private XElement element;
		public Attributes(XElement element)
		{
			this.element = element;
		}
		public string GetProperty(string name)
		{
			return (string)element.Attribute(name);
		}
	}
}
