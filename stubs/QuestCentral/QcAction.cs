// Stand-in for Quest Central's automation types: IQcAction.Perform prints what Quest Central was
// asked to open, in place of opening it.
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace StdVCL
{
	public interface IStrings
	{
		int Add(object Item);
		void Clear();
		int Count();
		IEnumerator GetEnumerator();
		void Remove(int Index);
		object get_Item(int Index);
		void set_Item(int Index, object Value);
		[IndexerName("Strings")]
		object this[int Index] { get; set; }
	}
}

namespace QuestCentral
{
	public interface IQcAction
	{
		void Perform(string DbType, ushort Component, short Action, StdVCL.IStrings List);
	}

	public class QcActionClass : IQcAction
	{
		public void Perform(string DbType, ushort Component, short Action, StdVCL.IStrings List)
		{
			string[] items = new string[List.Count()];
			for (int i = 0; i < items.Length; i++)
			{
				items[i] = Convert.ToString(List.get_Item(i));
			}
			Console.WriteLine("Quest Central performs " + DbType + " component " + Component + " action " + Action + ": " + string.Join(" | ", items));
		}
	}
}
