// Stand-ins for the converted scripts' runtime helpers: UnityScript.Lang.Array, the script language's growable
// list, and Boo.Lang.Runtime.RuntimeServices, its unboxing. No registry serves them.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang {
	public class Array {
		private List<object> items = new List<object>();

		public int length { get { return items.Count; } }

		public object this[int index] { get { return items[index]; } }

		public void push(object value)
		{
			items.Add(value);
		}

		public void clear()
		{
			items.Clear();
		}
	}
}

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}
	}
}
