// Stands in for NGUI: BetterList<T>, a growable list with a public buffer and size.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public delegate int CompareFunc(T left, T right);

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	void AllocateMore()
	{
		T[] newList = new T[buffer != null ? Math.Max(buffer.Length << 1, 32) : 32];
		if (buffer != null && size > 0) Array.Copy(buffer, newList, size);
		buffer = newList;
	}

	public void Clear() { size = 0; }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int i = buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T v = buffer[i];
			int j = i - 1;
			for (; j >= 0 && comparer(buffer[j], v) > 0; --j) buffer[j + 1] = buffer[j];
			buffer[j + 1] = v;
		}
	}
}
