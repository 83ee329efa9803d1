/*
 * Keeps inactive clones of a prefab under a parent and hands them out in the order they were
 * made, growing by addCount clones when none is left.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool<T> where T : Component
{
	private T prefab;
	private string name;
	private Transform parent;
	private int addCount;
	private Queue<T> pool = new Queue<T>();

	public ObjectPool(T prefab, string name, Transform parent, int initCount, int addCount)
	{
		this.prefab = prefab;
		this.name = name;
		this.parent = parent;
		this.addCount = addCount;
		AddObjects(initCount);
	}

	private void AddObjects(int cnt)
	{
		for (int i = 0; i < cnt; i++)
		{
			T obj = Object.Instantiate(prefab, parent);
			obj.name = name;
			obj.gameObject.SetActive(false);
			pool.Enqueue(obj);
		}
	}

	public T Pop(bool active)
	{
		if (pool.Count == 0)
			AddObjects(addCount > 0 ? addCount : 1);
		T obj = pool.Dequeue();
		obj.gameObject.SetActive(active);
		return obj;
	}

	public void Push(T obj)
	{
		obj.gameObject.SetActive(false);
		pool.Enqueue(obj);
	}
}
