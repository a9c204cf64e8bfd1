/*
 * Abstract source for a style's main set, its extra style sets and its size order; commaBreak
 * turns a comma-separated string into a list for subclasses.
 */
using System;
using System.Collections.Generic;

namespace Vallara
{
	abstract class BaseStyleReader
	{
		abstract public List<SubStyle> StyleSets
		{
			get;
		}
		/// <summary>
		/// Empty input yields an empty list.
		/// </summary>
		protected List<string> commaBreak(string content)
		{
			List<string> list = new List<string>();

			if (content != "")
			{
				string[] splitVal = content.Split(',');

				for (int a = 0; splitVal.Length > a; a++)
				{
					list.Add(splitVal[a]);
				}
			}
			return list;
		}
		abstract public SubStyle MainStyle
		{
			get;
		}
		abstract public SizeOrder Sizes
		{
			get;
		}
	}
}
