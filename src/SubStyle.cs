/*
 * Holds a set of pieces and their materials, plus the size groups used for ordering. One
 * constructor reads a style file header line by line, either an "@ Begin" text block or an XML
 * block between "<STYLE>" and "</STYLE>", and fills the pieces and the first size group. The other
 * constructor takes ready lists from a reader. NewGroup clones the first group into a further
 * group and makes the clone current.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace Vallara
{
	public class SubStyle
	{    
        //this class is render style info, but uses single array for pieces.
        //not like PDS external style which has style->model->piece hierarchy, but more like Marker Maker's use (where each style has its own array

		private string _styleName = "";
		List<Piece> _pieces;
        List<Material> _materials;
        /// <summary>
        /// Index 0 is the base group filled while the header is read; later groups are copies made
        /// by NewGroup.
        /// </summary>
        private List<SizeOrder> sizesGroup;
		private SizeOrder _currentGroup;

        /// <summary>
        /// The first group is created and made current before ReadHeader runs, because ReadHeader
        /// adds the header's sizes to sizesGroup[0].
        /// </summary>
        public SubStyle(string StylePath) 
        {
            _pieces = new List<Piece>();
            sizesGroup = new List<SizeOrder>();
            sizesGroup.Add(_currentGroup = new SizeOrder());
            ReadHeader(StylePath);
        }

        public SubStyle( List<Piece> getPieces, List <Material> getmaterials)
        {
            _pieces = getPieces;
            _materials = getmaterials;
        }

        public string Name
        {
            get
            {
                return _styleName;
            }
            set
            {
                _styleName = value;
            }
        }

        public List<Material> Materials
        {
            get
            {
                return _materials;
            }
        }
        public List<Piece> Pieces
        {
            get
            {
                return _pieces;
            }
        }
        /// <summary>
        /// Counts pieces that hold the material by name; through Piece.HasMaterial, a material
        /// named "" also counts pieces with no materials.
        /// </summary>
        public int MaterialsPieceSum(Material mat)
        {
            int pieceCount = 0;

            foreach (Piece piece in _pieces)
            {
                if (piece.HasMaterial(mat))
                {
                    pieceCount++;
                }        
            }
            return pieceCount;
        }

        public SizeOrder CurrentGroup 
		{
			get
			{
				return _currentGroup;
			}
		}
		/// <summary>
		/// An index past the end gives a fresh empty SizeOrder that is not added to the groups.
		/// </summary>
		public SizeOrder Groups (int index)
		{
			if (sizesGroup.Count > index)
			{
				return sizesGroup[index];
			}
			return new SizeOrder() ;
		}
		public int GroupCount
		{
			get
			{
				return sizesGroup.Count;
			}
		}
		/// <summary>
		/// Clones group 0, not the current group, so the new group takes group 0's names and
		/// quantities with no sizes selected.
		/// </summary>
		public SizeOrder NewGroup()
		{
			SizeOrder groupSizes = sizesGroup[0].clone();
			sizesGroup.Add(groupSizes);
			_currentGroup = groupSizes;
			return groupSizes;
		}

        /// <summary>
        /// Returns true once a header is parsed, and false for an empty file name, a file that
        /// cannot be opened, or no header. The first line that is exactly the begin marker or
        /// exactly "&lt;STYLE&gt;" decides the format; lines before it are ignored.
        /// </summary>
        private bool ReadHeader(string currentfileName)
        {
            StreamReader styleReader = null;
            string TempLineValue;
            string xmlContent = "";
            int fileType = 0;

            if (currentfileName != "")
            {
                try
                {
                    styleReader = File.OpenText(currentfileName);
                }
                catch
                {
                    MessageBox.Show("Error Cannot open file! Close it if it is open in PDS, and try again");
                    return false;
                }
            }
            else
            {
                return false;
            }
            while ((TempLineValue = styleReader.ReadLine()) != null)
            {
                if (TempLineValue == "@ Begin\0") //oldStyle
                {
                    fileType = 1;
                    break;
                }
                else if (TempLineValue == "<STYLE>")
                {
                    xmlContent += TempLineValue + "\n";
                    // Copies lines up to and including "</STYLE>", which must stand alone on its
                    // own line; without it the end of the file counts as no header.
                    while ((TempLineValue = styleReader.ReadLine()) != "</STYLE>" && TempLineValue != null)
                    {
                        xmlContent += TempLineValue + "\n";
                    }
                    // Adds the closing tag too, so the text is a complete element for LoadXml.
                    xmlContent += TempLineValue + "\n";
                    fileType = 2; //newStyle XML
                    break;
                }
            }
            // Null here means neither marker appeared, or the XML block had no closing line.
            if (TempLineValue == null)
            {
                styleReader.Close();
                MessageBox.Show("No XML header found in the Style file, please resave this file using the XML header");
                return false;
            }
            if (fileType == 1)
            {
                Piece currentPiece = null;
                // Reads until a line that is exactly "@ End", or to the end of the file.
                while ((TempLineValue = styleReader.ReadLine()) != "@ End" && TempLineValue != null)
                {
                    // Fields are split on spaces and commas, so a quoted value containing a space
                    // ends up spread over several fields.
                    char[] breakChars = " ,".ToCharArray();
                    string[] splitVal = TempLineValue.Split(breakChars);
                    char[] prefixTrim = new char[] { '\"' };
                    switch (splitVal[0])
                    {
                        case "-F":    //Style name
                            if (splitVal.Length > 2)
                            {
                                _styleName = splitVal[2];
                            }
                            break;
                        // A piece takes two lines. Fields 3 and 4 of this line, with double quotes
                        // trimmed, become the code and the description, and field 4 of the
                        // following line gives the quantity. That following line is consumed here.
                        case "-P":    //Piece
                            if (splitVal.Length > 4)
                            {
                                TempLineValue = styleReader.ReadLine();
                                string[] PieceBreak = (TempLineValue ?? "").Split(breakChars);
                                if (PieceBreak.Length > 4) //piece = name, desc, code, ,num
                                {
                                    currentPiece = new Piece(splitVal[2].Trim(prefixTrim), Convert.ToInt32(PieceBreak[4]) ,splitVal[3].Trim(prefixTrim), splitVal[4].Trim(prefixTrim));
                                    _pieces.Add(currentPiece);
                                }
                            }
                            break;
                        case "-S": 	//Size name
                            if (splitVal.Length > 2)
                            {
                                // Sizes from the text header all start in the base group with
                                // quantity 1.
                                sizesGroup[0].Add(splitVal[2], 1);
                            }
                            break;
                        case "-A": //material name
                            if (splitVal.Length > 4)
                            {
								int q = 4;
								// Materials attach to the most recent piece; a material line
								// before any piece adds nothing.
								if (currentPiece != null) 
								{
                                    // Material names run from the fifth field up to the first
                                    // empty field or the end of the line.
                                    while (q < splitVal.Length && splitVal[q] != "")
                                    {
                                        currentPiece.addMaterial(splitVal[q]);
                                        q++;
                                    }					
                                }
                            }
                            break;
                    }
                }
                styleReader.Close();
                return true;
            }
            else if (fileType == 2)
            {
                styleReader.Close();
                XmlDocument headerDoc = new XmlDocument();
                // With no resolver set, external entities and DTDs named in the header are not
                // fetched.
                headerDoc.XmlResolver = null;
                headerDoc.LoadXml(xmlContent);
                // The PIECES and SIZES counts drive the loops below, so each must not exceed the
                // number of PIECE elements and size NAME elements.
                XmlNodeList theNodeList = headerDoc.GetElementsByTagName("PIECES");

                int numOfPieces = Convert.ToInt32(theNodeList[0].InnerText);
                theNodeList = headerDoc.GetElementsByTagName("SIZES");
                int numOfSizes = Convert.ToInt32(theNodeList[0].InnerText);
                // GetElementsByTagName searches the whole document, so the first NAME in document
                // order is taken as the style name and must come before any piece or size NAME.
                theNodeList = headerDoc.GetElementsByTagName("NAME");

                _styleName = theNodeList[0].InnerText;
                //read pieces
                theNodeList = headerDoc.GetElementsByTagName("PIECE");
                XmlDocument pieceDoc = new XmlDocument();
                for (int a = 0; a < numOfPieces; a++)
                {
					// Each piece is reparsed on its own so that NAME, CODE and the other tags are
					// looked up within that piece only.
					pieceDoc.LoadXml("<PIECE>" + theNodeList[a].InnerXml + "</PIECE>");
					XmlNodeList childNodes = pieceDoc.GetElementsByTagName("NAME");
					string name = childNodes[0].InnerText;
					childNodes = pieceDoc.GetElementsByTagName("CODE");
					string code = childNodes[0].InnerText;
					childNodes = pieceDoc.GetElementsByTagName("DESCRIPTION");
					string desc = childNodes[0].InnerText;
					childNodes = pieceDoc.GetElementsByTagName("QUANTITY");
					int quantity = Convert.ToInt32(childNodes[0].InnerText);
					Piece piece = new Piece(name, quantity, code, desc);
					_pieces.Add(piece);
					childNodes = pieceDoc.GetElementsByTagName("MATERIAL");

					//breaking strings
					// Unlike breakMaterials, empty fields here become materials named "".
					string[] splitVal = childNodes[0].InnerText.Split(',');

					for (int i = 0; splitVal.Length > i; i++)
					{
						piece.addMaterial(splitVal[i]);
                    }

                }
                //read sizes
                theNodeList = headerDoc.GetElementsByTagName("SIZES_TABLE");
                XmlDocument sizesDoc = new XmlDocument();
                sizesDoc.LoadXml("<SIZES_TABLE>" + theNodeList[0].InnerXml + "</SIZES_TABLE>");
                // The size table is reparsed alone so that NAME here means size names only; each
                // size gets quantity 1.
                theNodeList = sizesDoc.GetElementsByTagName("NAME");

                for (int a = 0; a < numOfSizes; a++)
                {
                    sizesGroup[0].Add(theNodeList[a].InnerText, 1);
                }
                return true;
            }
            return false;
        }
	}
}
