// Stand-in for Quest's Quest.Common.Interop library: the entity manager that names the entity a
// DDM URL points at (its last path segment).
namespace Quest.Common.Interop
{
	public interface IEntity
	{
		string Name { get; }
	}

	public interface IEntityManager
	{
		IEntity EntityFromURL(string url);
	}

	public interface EntityManager : IEntityManager
	{
	}

	public class EntityManagerClass : EntityManager
	{
		public IEntity EntityFromURL(string url)
		{
			return new Entity(url.Substring(url.LastIndexOf('/') + 1));
		}

		private class Entity : IEntity
		{
			public Entity(string name)
			{
				Name = name;
			}
			public string Name { get; private set; }
		}
	}
}
