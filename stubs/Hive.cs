// Stand-in for the Malee Hive utility library: RangedFloat and a List Where.
using System;
using System.Collections.Generic;

namespace Malee.Hive.Util
{
	[Serializable]
	public class RangedFloat
	{
		public float min;
		public float max;
		public float from;
		public float to;
		public bool clamp;

		public RangedFloat(float min, float max, float from, float to, bool clamp)
		{
			this.min = min;
			this.max = max;
			this.from = from;
			this.to = to;
			this.clamp = clamp;
		}
	}
}

namespace Malee.Hive.Linq
{
	public static class ListExtensions
	{
		public static List<T> Where<T>(this List<T> list, Func<T, bool> predicate)
		{
			return list.FindAll(item => predicate(item));
		}
	}
}
