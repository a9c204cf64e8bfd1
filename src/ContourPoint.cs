/*
 * Holds one contour point read from a style: its file ID, its 1-based position, curve and grading
 * flags, and x/y coordinates that are set afterwards through getCoordinates.
 */
namespace Vallara
{
	public class ContourPoint
	{
		private int _ID;
		private int _number;
		private double _xCoordinate;
		private double _yCoordinate;
		private int _xCordinate;
		private bool _grading;
		private bool _curve;
		private string _name = "";

		public ContourPoint (int getID, int getNumber, bool getCurve, bool getGrading)
		{
			_ID = getID;
			_number = getNumber;
			_grading = getGrading;
			_curve = getCurve;
		}
		/// <summary>
		/// Sets the point's x and y rather than returning them.
		/// </summary>
		public void getCoordinates (double x, double y)
		{
			_xCoordinate = x;
			_yCoordinate = y;
		}
		public string Name
		{
			get 
			{ 
				return _name; 
			}
			set
			{
				_name = value;
			}
		}
		public int Number
		{
			get
			{
				return _number;
			}
		}
	}
}
