/*
 * Every view's indexer passes the index through ByteArray.Check before touching native memory, so
 * all element types share one bounds rule; string elements go through Module1.GetString and
 * SetString with the slot's address.
 */
namespace JwFile
{
	// The indexers of the array views: each reads or writes the native element at the moment of
	// access.
	public unsafe partial class ByteArray
	{
		public byte this[int index] { get => _elems[Check(index, _size)]; set => _elems[Check(index, _size)] = value; }

		/// <summary>
		/// Returns the index unchanged, so callers can check and subscript in one expression.
		/// </summary>
		internal static int Check(int index, int size)
		{
			// The unsigned cast folds negative and too-large indexes into one compare: -1 becomes
			// 4294967295, which is not below a size of 256, so it throws.
			if ((uint)index >= (uint)size)
				throw new System.IndexOutOfRangeException();
			return index;
		}
	}

	public unsafe partial class CStringArray
	{
		public string this[int index]
		{
			get => Module1.GetString(&_elems[ByteArray.Check(index, _size)]);
			set => Module1.SetString(&_elems[ByteArray.Check(index, _size)], value);
		}
	}

	public unsafe partial class DoubleArray
	{
		public double this[int index] { get => _elems[ByteArray.Check(index, _size)]; set => _elems[ByteArray.Check(index, _size)] = value; }
	}

	public unsafe partial class FloatArray
	{
		public float this[int index] { get => _elems[ByteArray.Check(index, _size)]; set => _elems[ByteArray.Check(index, _size)] = value; }
	}

	public unsafe partial class ShortArray
	{
		public short this[int index] { get => _elems[ByteArray.Check(index, _size)]; set => _elems[ByteArray.Check(index, _size)] = value; }
	}

	public unsafe partial class UIntArray
	{
		public uint this[int index] { get => _elems[ByteArray.Check(index, _size)]; set => _elems[ByteArray.Check(index, _size)] = value; }
	}

	public unsafe partial class UShortArray
	{
		public ushort this[int index] { get => _elems[ByteArray.Check(index, _size)]; set => _elems[ByteArray.Check(index, _size)] = value; }
	}
}
