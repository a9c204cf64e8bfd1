/*
 * Reads a style from a PDML XML file in a single pass inside the constructor. The main loop walks
 * the nodes after the RWF_STYLE element and hands each sub-set, size list or piece block to a
 * subtree reader. Pieces are gathered into a SubStyle together with their distinct materials. The
 * overridden properties then serve the results, and the main style is named from the RWF_STYLE
 * Name attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Vallara
{
	class PDMLReader : BaseStyleReader
	{
        /// <summary>
        /// Element names in the file must match these member names exactly, because matching
        /// compares against ToString().
        /// </summary>
        private enum RWFElement
		{
			RWF_STYLE,
			RWF_SIZES_LIST,
			RWF_SIZES_LIST_ITEM,
			RWF_PIECE,
			RWF_PIECE_ITEM,
			RWF_PIECE_CODE,
			RWF_PIECE_MATERIAL,
			RWF_PIECE_ANN,
			RWF_CONTOUR,
			RWF_CNT_POINTS,
			RWF_CNT_POINTS_ID,
			RWF_CNT_POINTS_ATT,
			RWF_POINT,
			RWF_POINT_ITEM,
			RWF_SUB_SET,
			RWF_SUB_SET_ITEM,
			RWF_SUB_ELEMENT,
			RWF_SUB_ELEMENT_ITEM,
			RWF_PIECE_LNG_QUANTITY
		}
        /// <summary>
        /// Stays null when the file has no RWF_SUB_SET element.
        /// </summary>
        private List<SubStyle> _styleSets;
        private SubStyle _mainStyle = null;
        private SizeOrder _sizes = new SizeOrder();

		public PDMLReader(string fileName) 
		{
			XmlReader xmlFile;
			XmlReaderSettings settings;
			// Any failure while creating the reader surfaces as a single generic exception.
			try
			{
				settings = new XmlReaderSettings();
				settings.IgnoreWhitespace = true; // we do not have really big styles, so performance is not an issue here
				xmlFile = XmlReader.Create(fileName, settings);
			}
			catch 
			{
				throw new Exception("Style not found");
			}

			string BasicStyleName = "";
			// Moves to the style element so its Name attribute can be read, then steps past it to
			// the first node inside it.
			xmlFile.ReadToFollowing(RWFElement.RWF_STYLE.ToString());
			BasicStyleName = xmlFile.GetAttribute("Name");
			xmlFile.Read();
			
			// Elements other than the three named blocks are passed over unread by Skip.
			while (xmlFile.ReadState != ReadState.EndOfFile)
			{
				if (xmlFile.Name == RWFElement.RWF_SUB_SET.ToString()) 
				{
					_styleSets = readStyleSetInfo(xmlFile.ReadSubtree());
				}
				else if (xmlFile.Name == RWFElement.RWF_SIZES_LIST.ToString()) 
				{
                    _sizes = readSizesInfo(xmlFile.ReadSubtree());
                }
				else if (xmlFile.Name == RWFElement.RWF_PIECE.ToString()) 
				{
                    _mainStyle = readPieceElement(xmlFile.ReadSubtree(), RWFElement.RWF_PIECE_ITEM);
				}
				xmlFile.Skip();
			}
			xmlFile.Close();
            // Requires that a piece block was read, since only that branch sets _mainStyle.
            _mainStyle.Name = BasicStyleName;
        }
        /// <summary>
        /// Every size gets quantity 1, and names are taken in document order.
        /// </summary>
        private SizeOrder readSizesInfo(XmlReader pdmlSizesBranch)
        {
            var sizesCollection = new SizeOrder();

            while (pdmlSizesBranch.ReadToFollowing(RWFElement.RWF_SIZES_LIST_ITEM.ToString()))
                {
                    string sizeName = pdmlSizesBranch.GetAttribute("Name").ToString();
                    sizesCollection.Add(sizeName, 1);
                }  
            return sizesCollection;
        }
		private List<SubStyle> readStyleSetInfo(XmlReader pdmlStylesBranch)
		{
			List<SubStyle> stylesCollection = new List<SubStyle>();

			// Each sub-set item becomes its own SubStyle, built from its RWF_SUB_ELEMENT_ITEM
			// children and named after the item.
			while (pdmlStylesBranch.ReadToFollowing(RWFElement.RWF_SUB_SET_ITEM.ToString()))
			{
				string styleName = pdmlStylesBranch.GetAttribute("Name").ToString();
				XmlReader styleSetBranch = pdmlStylesBranch.ReadSubtree();
                SubStyle temp =  readPieceElement(styleSetBranch, RWFElement.RWF_SUB_ELEMENT_ITEM);
                temp.Name = styleName;
                stylesCollection.Add(temp);
            }
            return stylesCollection;
        }
        /// <summary>
        /// Shared by the main style and the sub-sets; the element name passed in decides which
        /// children count as pieces.
        /// </summary>
        private SubStyle readPieceElement(XmlReader pdmlPiecesBranch, RWFElement pieceElement)
        {
            List<Material> materialsList = new List<Material>();
            List<Piece> piecesList = new List<Piece>();

            while (pdmlPiecesBranch.ReadToFollowing(pieceElement.ToString()))
            {
                Piece tempPiece = readPiece(pdmlPiecesBranch);
                saveUniqueMaterials(tempPiece.Materials, materialsList);

                piecesList.Add(tempPiece);
            }
            return new SubStyle(piecesList, materialsList);          
        }
        /// <summary>
        /// Materials are compared by name, and the first Material object seen for a name is the one
        /// kept, so that object is shared with its piece.
        /// </summary>
        private void saveUniqueMaterials(List<Material> source, List<Material> target)
        {
                foreach (Material mat in source)
                {
                    if (!target.Exists(x => x.Name == mat.Name))   //do not save same material twice
                    {
                        target.Add(mat);
                    }
                }        
        }
		/// <summary>
		/// CountAttr gives the starting quantity, which a RWF_PIECE_LNG_QUANTITY child can replace;
		/// a missing attribute converts to 0.
		/// </summary>
		private Piece readPiece(XmlReader pdmlPieceElement)
		{
			string pieceName = pdmlPieceElement.GetAttribute("Name");
			int quantity = Convert.ToInt32(pdmlPieceElement.GetAttribute("CountAttr"));

			return readPieceSubElements(pdmlPieceElement.ReadSubtree(), pieceName, quantity);
		}
		private Piece readPieceSubElements(XmlReader singlePieceBranch, string name, int quantity)
        {
            string pieceCode = "";
			string pieceAnn = "";
			string pieceMaterial = "";
			List<ContourPoint> contourPoints = null;

			// Scans every element in the piece, so a repeated child element overwrites the earlier
			// value.
			while (singlePieceBranch.Read())
			{
				// An end tag carries no attributes, so only start tags are read.
				if (singlePieceBranch.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (singlePieceBranch.Name == RWFElement.RWF_PIECE_CODE.ToString())
				{
					pieceCode = singlePieceBranch.GetAttribute("Contents");
				}
				else if (singlePieceBranch.Name == RWFElement.RWF_PIECE_ANN.ToString())
				{
					pieceAnn = singlePieceBranch.GetAttribute("Contents");
				}
				else if (singlePieceBranch.Name == RWFElement.RWF_PIECE_MATERIAL.ToString())
				{
					pieceMaterial = singlePieceBranch.GetAttribute("Contents");
                }
                else if (singlePieceBranch.Name == RWFElement.RWF_PIECE_LNG_QUANTITY.ToString())
                {
                    string quantityContents = singlePieceBranch.GetAttribute("Contents");
					string prefix = "1:";  // format looks like: 1:2
					// For "1:2" the prefix is stripped and the quantity becomes 2; a value without
					// the prefix, such as "3", converts directly.
					quantity = Convert.ToInt32(quantityContents.StartsWith(prefix) ? quantityContents.Substring(prefix.Length) : quantityContents); // we don't need '1:'
                }
                else if (singlePieceBranch.Name == RWFElement.RWF_CONTOUR.ToString()) // PointNumber CountAttr="x"
                {
                    int numOfPoints = Convert.ToInt32(singlePieceBranch.GetAttribute("CountAttr"));
                    contourPoints = readContourPoints(singlePieceBranch.ReadSubtree(), numOfPoints);
				}
			}
            // Contour points replace the piece's default empty list only when a contour element
            // was found.
            Piece currentPiece = new Piece(name, quantity, pieceCode, pieceAnn);
            if (contourPoints != null) 
            {
                currentPiece.ContourPoints = contourPoints;
            }

            // The material text is comma-separated, so "A,B" gives the piece two materials.
            Material.breakMaterials(pieceMaterial, currentPiece.Materials);
            return currentPiece;
		}
		/// <summary>
		/// Builds points only when IDs, coordinates and attributes are all present and their counts
		/// fit the contour's CountAttr n: n IDs, 2n coordinates and n attributes. In every other
		/// case it returns an empty list.
		/// </summary>
		private List<ContourPoint> readContourPoints(XmlReader contourBranch, int numOfPoints)
        {
            List<ContourPoint> contourPoints = new List<ContourPoint>();
			List<string> idList = null;
			List<string> attributesList = null;
			List<string> coordinatesList = null;
			
			while (contourBranch.Read()) 
			{
				if (contourBranch.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				if (contourBranch.Name == RWFElement.RWF_CNT_POINTS_ID.ToString()) 
				{
					idList = commaBreak(contourBranch.GetAttribute("Contents"));
				}
				else if (contourBranch.Name == RWFElement.RWF_CNT_POINTS.ToString()) 
				{
					coordinatesList = commaBreak(contourBranch.GetAttribute("Contents"));
				}
				else if (contourBranch.Name == RWFElement.RWF_CNT_POINTS_ATT.ToString())
				{
					attributesList = commaBreak(contourBranch.GetAttribute("Contents"));
				}
			}
			if ((idList != null) && (coordinatesList != null) && (attributesList != null))
			{
				if ((idList.Count == numOfPoints) && (coordinatesList.Count == (numOfPoints * 2)) && (attributesList.Count == numOfPoints)) 
				{
					for (int a = 0; a < numOfPoints; a++)
					{
						// The position runs from 1 in list order, while the ID comes from the
						// file; both flags are set to true.
						ContourPoint newPoint = new ContourPoint(Convert.ToInt32(idList[a]), a+1, true,true);
						// For numOfPoints 3, coordinatesList holds x0,y0,x1,y1,x2,y2, so point a
						// reads indexes 2a and 2a+1.
						newPoint.getCoordinates(Convert.ToDouble(coordinatesList[a*2]), Convert.ToDouble(coordinatesList[a*2+1]));
						contourPoints.Add(newPoint);   
					}
				}
			}
			
            return contourPoints;
		}

		override public SizeOrder Sizes
		{
			get 
			{
                return _sizes;
			}
		}
		override public List<SubStyle> StyleSets
		{
			get 
			{
				return _styleSets;
			}
		}
        override public SubStyle MainStyle
        {
            get
            {
                return _mainStyle;
            }
        }
	}
}
