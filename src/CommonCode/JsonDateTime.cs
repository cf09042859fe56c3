/*
 * Holds a DateTime as a UTC file-time tick count in one long field, with implicit conversions both
 * ways.
 */
using System;

namespace CodeBase.CommonCode
{
	[Serializable]
	public class JsonDateTime
	{
		public static implicit operator DateTime(JsonDateTime jdt)
		{
			return DateTime.FromFileTimeUtc(jdt.value);
		}

		public static implicit operator JsonDateTime(DateTime dt)
		{
			return new JsonDateTime
			{
				value = dt.ToFileTimeUtc()
			};
		}

		public long value;
	}
}
