// Stand-in for the engine: the UnityScript runtime pieces the scripts use (Array).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public Array()
		{
		}

		public Array(int n)
		{
			for (int i = 0; i < n; i++)
				items.Add(null);
		}

		public Array(params object[] items)
		{
			if (items == null)
				return;
			if (items.Length == 1 && items[0] is IEnumerable list && !(items[0] is string))
			{
				foreach (object item in list)
					this.items.Add(item);
			}
			else
				this.items.AddRange(items);
		}

		public object this[int index]
		{
			get => items[index];
			set
			{
				while (items.Count <= index)
					items.Add(null);
				items[index] = value;
			}
		}

		public int length => items.Count;

		public int Push(object item)
		{
			items.Add(item);
			return items.Count;
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				object item = items[i];
				if (item == null)
					continue;
				if (type.IsPrimitive && !type.IsInstanceOfType(item))
					item = Convert.ChangeType(item, type);
				result.SetValue(item, i);
			}
			return result;
		}

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
