/*
 * Exposes a native ushort buffer and its count as an IEnumerable<ushort>. The constructor keeps
 * the pointer and size as given. Each enumerator walks its own index from -1 up to Length - 1, and
 * Current reads through the class's indexer. The non-generic Current returns the value boxed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace JwFile
{
	public unsafe partial class UShortArray : IEnumerable<ushort>
	{
		/// <summary>
		/// Native memory read in place. It must stay valid while this wrapper or its enumerators
		/// are in use.
		/// </summary>
		ushort* _elems;
		int _size;

		public UShortArray(ushort* elems, int size)
		{
			_elems = elems;
			_size = size;
		}

		public int Length => _size;

		public virtual IEnumerator<ushort> GetEnumerator()
		{
			return new enumerator(this);
		}

		public virtual IEnumerator GetEnumerator2()
		{
			return new enumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator2();
		}

		class enumerator : IEnumerator<ushort>
		{
			public UShortArray colInst;
			public int currentIndex;

			public enumerator(UShortArray myArr)
			{
				colInst = myArr;
				currentIndex = -1;
			}

			[return:MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				// For Length 3, maxIndex is 2, so MoveNext returns true three times and false
				// afterwards.
				var maxIndex = colInst.Length - 1;
				if (currentIndex < maxIndex)
				{
					currentIndex++;
					return true;
				}
				return false;
			}

			public virtual ushort Current
			{
				get {
					ushort o = colInst[currentIndex];
					GC.KeepAlive(this);
					return o;
				}
			}

			object IEnumerator.Current {
				get {
					object o = colInst[currentIndex];
					GC.KeepAlive(this);
					return o;
				}
			}

			public virtual void Reset()
			{
				currentIndex = -1;
			}

			protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool disposing)
			{
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
				GC.KeepAlive(this);
			}
		}
	}
}
