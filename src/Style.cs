/*
 * Loads a style from a .pdml file through PDMLReader and keeps its main set, extra style sets and
 * size list. The constructor rejects any other extension.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Vallara
{
	public class Style
	{
        private SubStyle _mainStyleSet;
        private string _filenamePath;
        private List<SubStyle> _styles = new List<SubStyle>();
        private List<SizeStyle> _sizes = new List<SizeStyle>();

        public Style(string StylePath)
        {
            _filenamePath = StylePath;
            FileInfo file = new FileInfo(StylePath);         

            // The extension test ignores case, so ".PDML" is accepted too.
            if (file.Extension.ToLower() == ".pdml")
            {
                try
                {
                    PDMLReader styleReader = new PDMLReader(StylePath);
                    _mainStyleSet = styleReader.MainStyle;
                    // Null when the file has no sub-set element.
                    _styles = styleReader.StyleSets;   // saving external styles
                    // Only the size list is kept; the SizeOrder's group name is discarded.
                    _sizes = styleReader.Sizes.SizeList; // only size range is currently implemented
                }
                catch
                {
                    // Any reader failure, not only a missing file, is reported with this message.
                    throw new Exception("Can't find File : " + StylePath);
                }
            }
            else
            {
                throw new Exception("style can be read from PDML file only");
            }
        }
        public SubStyle MainStyle
        {
            get
            {
                return _mainStyleSet;
            }
        }
        public List<SubStyle> StyleSets
        {
            get
            {
                return _styles;
            }
        }
        public List<SizeStyle> Sizes 
        {
            get 
            {
                return _sizes;
            }
        }
	}
}
