/*
 * Represents a named material and parses comma-separated material lists into a list without
 * repeating names.
 */
using System.Collections.Generic;
using System;

namespace Vallara
{
	public class Material
	{
		private string _name;

		public Material (string getName)
		{
			_name = getName;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

        /// <summary>
        /// Empty input adds nothing; otherwise each field, empty ones included, is added once by
        /// name, and the list's total count is returned rather than the number added.
        /// </summary>
        static public int breakMaterials(string materialsStr, List<Material> saveToThisList)
        {

            if (materialsStr != "")
            {
                string[] splitVal = materialsStr.Split(',');
                for (int a = 0; splitVal.Length > a; a++)
                {
                    if (!saveToThisList.Exists(x => x.Name == splitVal[a]))
                    {
                        saveToThisList.Add(new Material(splitVal[a]));
                    }
                }
            }
            return saveToThisList.Count;
        }	
	}
}
