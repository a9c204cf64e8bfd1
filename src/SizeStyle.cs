/*
 * SizeStyle is one named size with a quantity and a selected flag. SizeOrder keeps sizes in order,
 * answers lookups by index or name, copies itself, and builds a group name from the selected
 * sizes.
 */
using System.Collections.Generic;
namespace Vallara
{

	public class SizeStyle
	{
		private string _name;
		private int _quantity;
		private bool _selected;
		public SizeStyle(string getName, int getQuantity)
		{
			_name = getName;
			_quantity = getQuantity;
			_selected = false;
		}
		public string Name
		{
			get 
			{
				return _name;
			}
		}
		public int Quantity
		{
			get
			{
				return _quantity;
			}
			set 
			{
				_quantity = value;
			}
		}
		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
			}
		}
	}
	public class SizeOrder
	{		
		List<SizeStyle> sizes = new List<SizeStyle>();
		private string _gName;

        public SizeOrder()
		{
			_gName = "New";
		}

        public void Add(string getName, int getQuantity)
		{
			sizes.Add(new SizeStyle(getName, getQuantity));
		}
		/// <summary>
		/// An index at or past the count gives ""; the Quantity overloads give -1 when nothing
		/// matches.
		/// </summary>
		public string SizeName(int index)
		{
			if (index < sizes.Count)
			{
				return sizes[index].Name;
			}
			return "";
		}
		public int Quantity(int index)
		{
            if (index < sizes.Count)
            {
                return sizes[index].Quantity;
            }
            return -1;
		}
        /// <summary>
        /// The first size with that name wins.
        /// </summary>
        public int Quantity(string name)
        {
            SizeStyle tempStyle = sizes.Find(s => s.Name == name);

            if (tempStyle != null) 
            {
                return tempStyle.Quantity;
            }
            return -1;
        }
        public List<SizeStyle> SizeList
        {
            get 
            {
                return sizes;
            }
		}

		/// <summary>
		/// Copies names and quantities into new SizeStyle objects; selection flags and the group
		/// name are not carried over, so the copy starts as "New".
		/// </summary>
		public SizeOrder clone()
		{
			SizeOrder clnSizes = new SizeOrder();
			foreach (SizeStyle size in sizes)
			{
				clnSizes.Add(size.Name, size.Quantity);
			}
			return clnSizes;
		}
		/// <summary>
		/// Joins the selected sizes as quantity, "X" and name, separated by "_": S at 2 and M at 1,
		/// both selected, give "2XS_1XM". The result also becomes the group name.
		/// </summary>
		public string genarateGroupName()
		{
			string tempName = "";
			string leadingString = "";
			foreach (SizeStyle size in sizes)
			{
				if (size.Selected)
				{
					tempName += leadingString  + size.Quantity + "X" + size.Name;
					leadingString = "_";
				}
			}
			_gName = tempName;
			
			return tempName;
		}

		public string GroupName
		{
			get
			{
				if (_gName == null)
				{
					return genarateGroupName();
				}
				return _gName;
			}
			set
			{
				_gName = value;
			}
		}

	}
}
