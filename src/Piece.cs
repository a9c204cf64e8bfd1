/*
 * Holds one pattern piece: its name, quantity, code, description, materials and contour points.
 * Materials and contour points start as empty lists and can be replaced whole through their
 * setters.
 */
using System.Collections.Generic;

namespace Vallara
{
	public class Piece
	{
		private string _name;
		private int _quantity;
		private string _code;
        private string _desc;

        private List<Material> _materials = new List<Material>();
		List<ContourPoint> _contourPoints = new List<ContourPoint>();
		
		public Piece (string getName, int getQuantity, string getCode, string getDesc)
		{
			_name = getName;
			_quantity = getQuantity;
			_code = getCode;
            _desc = getDesc;			
		}

        /// <summary>
        /// Adds without checking for an existing name, so the same name can appear twice.
        /// </summary>
        public void addMaterial(string GetMatName)
        {
            _materials.Add(new Material(GetMatName));
        }

        /// <summary>
        /// A piece with no materials matches only a material named ""; otherwise the name must be
        /// in the list. Example: a piece with no materials returns true for "" and false for "A".
        /// </summary>
        public bool HasMaterial(Material material) 
        {
            if ((_materials.Count == 0) && (material.Name == "")) 
            {
                return true;
            }

            if (_materials.Exists(x => x.Name == material.Name))
            {
                return true;
            }

            return false;

        }
		
        public List<Material> Materials
        {
            get
            {
                return _materials;
            }
            // Replacing the list drops any materials added earlier.
            set
            {
                _materials = value;
            }
        }

        public List<ContourPoint> ContourPoints
        {
            get
            {
                return _contourPoints;
            }
            set
            {
                _contourPoints = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }
        public string Code
        {
            get
            {
                return _code;
            }
        }
        public string Description
        {
            get 
            {
                return _desc;
            }
        }
		public int Quantity
		{
			get
			{
				return _quantity;
			}
		}
	}
}
