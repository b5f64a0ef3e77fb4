/*
 * Wraps an ArrayList behind the StdVCL.IStrings interface so the settings list can be handed to
 * Perform. Its interface members are explicit implementations, so they are reachable only through
 * an interface reference.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace QcDB2Adapter
{
	public class myIString : StdVCL.IStrings, System.Collections.IEnumerable
	{
		private ArrayList sList;
		public myIString()
		{
			sList = new ArrayList();
		}
		int StdVCL.IStrings.Add(object Item)
		{
			return sList.Add(Item);

		}
		void StdVCL.IStrings.Clear()
		{
			sList.Clear();

		}

		int StdVCL.IStrings.Count()
		{
			return sList.Count;

		}

		System.Collections.IEnumerator StdVCL.IStrings.GetEnumerator()
		{
			return sList.GetEnumerator();
		}

		void StdVCL.IStrings.Remove(int Index)
		{
			sList.RemoveAt(Index);
		}

		/// <summary>
		/// Indexes outside 0..Count-1 throw ArgumentOutOfRangeException from the ArrayList.
		/// </summary>
		object StdVCL.IStrings.get_Item(int Index)
		{
			return sList[Index];
		}

		void StdVCL.IStrings.set_Item(int Index, object Value)
		{
			sList[Index] = Value;
		}

		object StdVCL.IStrings.this[int Index]
		{
			get
			{
				return sList[Index];
			}
			set
			{
				sList[Index] = value;

			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
