/*
 * Stores AnsiChar mappings in an ArrayList behind the non-generic IList interface, adding typed
 * overloads and lookups by ANSI character or byte code. The object-typed IList members and the
 * typed ones share the same list. The scans and typed indexers cast each entry to AnsiChar, so
 * anything else added through IList.Add makes them throw InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace ZENMEFEN.Tools.Converters
{
	public class AnsiCharCollection:IList
	{
		ArrayList ContainerIlist=new ArrayList();

		#region IList Members
		public int Add(AnsiChar value)
		{
			return this.ContainerIlist.Add(value);
		}
		public void Clear()
		{
			this.ContainerIlist.Clear();
		}

		/// <summary>
		/// AnsiChar declares no Equals, so Contains, IndexOf and Remove with an AnsiChar match by
		/// reference, not by equal codes.
		/// </summary>
		public bool Contains(AnsiChar value)
		{
			return this.ContainerIlist.Contains(value);
		}

		public void CopyTo(Array array, int index)
		{
			this.ContainerIlist.CopyTo(array,index);
		}

		public IEnumerator GetEnumerator()
		{
			return this.ContainerIlist.GetEnumerator();
		}

		public int IndexOf(AnsiChar value)
		{
			return this.ContainerIlist.IndexOf(value);
		}

		/// <summary>
		/// Linear scan returning the first entry whose truncated byte code matches, or -1; with
		/// chars above 255, two entries can share a code.
		/// </summary>
		public int IndexOf(byte CharCode)
		{
			for (int i= 0; i < ContainerIlist.Count; i++)
			{
				if (this[i].AnsiCharCode==CharCode)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Unlike the byte overload, this compares full 16-bit chars, so U+0142 and 'B' (0x42) do
		/// not collide here.
		/// </summary>
		public int IndexOf(char Charecter)
		{
			for (int i = 0; i < ContainerIlist.Count; i++)
			{
				if (this[i].AnsiCharecter == Charecter)
				{
					return i;
				}
			}

			return -1;
		}

		public void Insert(int index, AnsiChar value)
		{
			this.ContainerIlist.Insert(index,value);
		}

		public void Remove(AnsiChar value)
		{
			this.ContainerIlist.Remove(value);
		}

		public void RemoveAt(int index)
		{
			this.ContainerIlist.RemoveAt(index);
		}


		int IList.Add(object value)
		{
			return this.ContainerIlist.Add(value);
		}

		void IList.Clear()
		{
			this.ContainerIlist.Clear();
		}

		bool IList.Contains(object value)
		{
			return this.ContainerIlist.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return this.ContainerIlist.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			this.ContainerIlist.Insert(index,value);
		}

		void IList.Remove(object value)
		{
			this.ContainerIlist.Remove(value);
		}


		public int Count
		{
			get{return this.ContainerIlist.Count;}
		}

		bool IList.IsFixedSize
		{
			get{return this.ContainerIlist.IsFixedSize;}
		}

		public bool IsFixedSize
		{
			get{return this.ContainerIlist.IsFixedSize;}
		}

		public bool IsReadOnly
		{
			get{return this.ContainerIlist.IsReadOnly;}
		}

		public bool IsSynchronized
		{
			get{return this.ContainerIlist.IsSynchronized;}
		}

		public AnsiChar this[int index]
		{
			get{return (AnsiChar)this.ContainerIlist[index];}
			set{this.ContainerIlist[index]=value;}
		}

		/// <summary>
		/// Returns the first entry with this ANSI character, or null if none. The setter replaces
		/// that entry in place and does nothing when no entry matches, so it cannot add.
		/// </summary>
		public AnsiChar this[char Charecter]
		{
			get
			{
				int Index=IndexOf(Charecter);
				if (Index>-1)
				{
					return this[Index];
				}

				return null;
			}
			set
			{
				int Index=IndexOf(Charecter);
				if (Index>-1)
				{
					this[Index]=value;
				}
			}
		}

		public AnsiChar this[byte CharCode]
		{
			get
			{
				int Index=IndexOf(CharCode);
				if (Index>-1)
				{
					return this[Index];
				}

				return null;
			}
			set
			{
				int Index=IndexOf(CharCode);
				if (Index>-1)
				{
					this[Index]=value;
				}
			}
		}
	
		object IList.this[int index]
		{
			get{return this.ContainerIlist[index];}
			set{this.ContainerIlist[index]=value;}
		}

		/// <summary>
		/// Locking on SyncRoot locks the collection object itself.
		/// </summary>
		public object SyncRoot
		{
			get{return (object)this;}
		}
		#endregion
	}
}
