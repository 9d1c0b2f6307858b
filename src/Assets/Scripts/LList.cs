/*
 * A LinkedList that only stores a maxCount; nothing here limits the count.
 */
using System.Collections.Generic;

public class LList<T> : LinkedList<T> {
	public int maxCount;

	public LList(int maxCount){
		this.maxCount = maxCount;
	}
}
