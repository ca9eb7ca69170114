/*
 * Makes an item comparable and tracks its current position in a heap.
 */
using UnityEngine;
using System;

public interface IHeapItem<T> : IComparable<T> {

	int heapIndex { get; set; }
}
