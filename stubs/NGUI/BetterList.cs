// Stand-in for NGUI's BetterList: a list whose buffer and size are open to the caller; the buffer
// grows by doubling (at least 32) and Clear only resets size.
using System.Collections.Generic;

public class BetterList<T> {
	public T[] buffer;
	public int size = 0;

	public void Add(T item) {
		if(buffer == null || size == buffer.Length) {
			T[] newList = new T[buffer != null ? System.Math.Max(buffer.Length << 1, 32) : 32];
			if(buffer != null && size > 0)
				System.Array.Copy(buffer, newList, size);
			buffer = newList;
		}
		buffer[size++] = item;
	}

	public bool Remove(T item) {
		if(buffer != null) {
			EqualityComparer<T> comp = EqualityComparer<T>.Default;
			for(int i = 0; i < size; ++i) {
				if(comp.Equals(buffer[i], item)) {
					RemoveAt(i);
					return true;
				}
			}
		}
		return false;
	}

	public void RemoveAt(int index) {
		if(buffer != null && index > -1 && index < size) {
			--size;
			System.Array.Copy(buffer, index + 1, buffer, index, size - index);
			buffer[size] = default(T);
		}
	}

	public void Clear() {
		size = 0;
	}

	// A copy of the used part, so later changes to the list do not touch the array given out.
	public T[] ToArray() {
		T[] array = new T[size];
		if(size > 0)
			System.Array.Copy(buffer, array, size);
		return array;
	}
}
