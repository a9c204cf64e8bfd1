/*
 * Describes a marker layout by name, width, length, ply count and optional file name, plus the
 * materials and sub-styles placed on it. Materials arrive as comma-separated names through
 * Material.breakMaterials, which skips names already held, and MaterialString joins them back.
 */
using System;
using System.Collections.Generic;

namespace Vallara
{
	public class Marker
	{
		private class Margin
		{
			public int xLeft;
			public int xRight;
			public int yLeft;
			public int yRight;
		}
		private class Stripe
		{
			public bool hasStripe;
			public int yStep;
			public int xStep;
			public Stripe(bool getHasStripe)
			{
				yStep = 0;
				xStep = 0;
				hasStripe = getHasStripe;
			}
		}

		private enum LayoutMode
		{
			Single = 1,
			Tubular = 2,
			Faced = 3,
			FoldedAll = 4,
		}
		private string _name;
		private int _width;
		private int _length;
		private int _plies;
		private LayoutMode _layout;
		List<Material> _materials = new List<Material>();
		List<SubStyle> _styles = new List<SubStyle>();
		Margin _margins = new Margin();
		Stripe _stripe = new Stripe(false);
		private string _filename = "";

		/// <summary>
		/// Runs the four-argument constructor first and then records the file name; markers built
		/// without this overload keep an empty file name.
		/// </summary>
		public Marker(string getName, int getWidth, int getLength, int getPlies, string filename) : this(getName, getWidth, getLength, getPlies)
		{
			_filename = filename;  
		}

		public Marker (string getName, int getWidth, int getLength, int getPlies)
		{
			_name = getName;
			_width = getWidth;
			_length = getLength;
			_plies = getPlies;
		}
		/// <summary>
		/// Returns the total material count after adding, not the number newly added; e.g. holding
		/// A and adding "A,B" returns 2.
		/// </summary>
		public int addMaterial(string getMatName)
		{
			return Material.breakMaterials(getMatName, _materials);
		}
		public void addStyle(SubStyle getStyle)
		{
			_styles.Add(getStyle);
		}
		public List<Material> Materials
		{
			get
			{
				return _materials;
			}
		}
		public List<SubStyle> Styles
		{
			get
			{
				return _styles;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}
        public string FileName
        {
            get
            {
                return _filename;
            }
        }

        public int Lenght
		{
			get
			{
				return _length;
			}
		}
		public int Width
		{
			get
			{
				return _width;
			}
		}
		/// <summary>
		/// Every name is followed by a comma, the last one included, so materials A and B give
		/// "A,B," and no materials give an empty string.
		/// </summary>
		public string MaterialString
		{
			get
			{
				string matString = "";
				foreach (Material mat in _materials)
				{
					matString += mat.Name + ",";
				}				
				return matString;
			}
		}
	}
}
