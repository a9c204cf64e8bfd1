/*
 * Tests the style readers against small files written to the temp folder: a PDML document, an
 * STYLE block set between non-XML text, and an older line-based header. Other tests cover size
 * groups, per-material piece counts on a marker, and reading the install path from the local
 * machine registry. Each file gets a fresh GUID name, so tests share no files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;

namespace Vallara.Tests
{
	public class StyleTests
	{
		private const string PdmlStyle = @"<?xml version=""1.0""?>
<RWF_FILE>
	<RWF_PIECE><RWF_PIECE_ITEM Name=""Ghost"" CountAttr=""1""/></RWF_PIECE>
	<RWF_STYLE Name=""Shirt"">
		<RWF_SIZES_LIST><RWF_SIZES_LIST_ITEM Name=""36""/><RWF_SIZES_LIST_ITEM Name=""40""/></RWF_SIZES_LIST>
		<RWF_PIECE>
			<RWF_PIECE_ITEM Name=""Front"" CountAttr=""2"">
				<RWF_PIECE_CODE Contents=""F1""/>
				<RWF_PIECE_ANN Contents=""Front panel""/>
				<RWF_PIECE_MATERIAL Contents=""Cotton,Lining""/>
				<RWF_CONTOUR CountAttr=""2"">
					<RWF_CNT_POINTS_ID Contents=""7,9""></RWF_CNT_POINTS_ID>
					<RWF_CNT_POINTS Contents=""0,0,10,5""/>
					<RWF_CNT_POINTS_ATT Contents=""1,1""/>
				</RWF_CONTOUR>
			</RWF_PIECE_ITEM>
			<RWF_PIECE_ITEM Name=""Back"" CountAttr=""1"">
				<RWF_PIECE_LNG_QUANTITY Contents=""1:4""/>
				<RWF_PIECE_MATERIAL Contents=""Cotton""></RWF_PIECE_MATERIAL>
				<RWF_CONTOUR CountAttr=""3"">
					<RWF_CNT_POINTS_ID Contents=""1,2""/>
					<RWF_CNT_POINTS Contents=""0,0,1,1""/>
					<RWF_CNT_POINTS_ATT Contents=""1,1""/>
				</RWF_CONTOUR>
			</RWF_PIECE_ITEM>
			<RWF_PIECE_ITEM Name=""Collar"">
				<RWF_PIECE_LNG_QUANTITY Contents=""3""/>
			</RWF_PIECE_ITEM>
		</RWF_PIECE>
		<RWF_SUB_SET>
			<RWF_SUB_SET_ITEM Name=""Set A"">
				<RWF_SUB_ELEMENT><RWF_SUB_ELEMENT_ITEM Name=""Front"" CountAttr=""1""/></RWF_SUB_ELEMENT>
			</RWF_SUB_SET_ITEM>
			<RWF_SUB_SET_ITEM Name=""Set B"">
				<RWF_SUB_ELEMENT><RWF_SUB_ELEMENT_ITEM Name=""Back"" CountAttr=""1""/><RWF_SUB_ELEMENT_ITEM Name=""Collar"" CountAttr=""1""/></RWF_SUB_ELEMENT>
			</RWF_SUB_SET_ITEM>
		</RWF_SUB_SET>
	</RWF_STYLE>
</RWF_FILE>
";

		private const string XmlHeaderStyle = @"binary part before the header
<STYLE>
<NAME>Trousers</NAME>
<PIECES>2</PIECES>
<SIZES>2</SIZES>
<PIECE><NAME>Leg</NAME><CODE>L1</CODE><DESCRIPTION>Front leg</DESCRIPTION><QUANTITY>2</QUANTITY><MATERIAL>Denim,Lining</MATERIAL></PIECE>
<PIECE><NAME>Belt</NAME><CODE>B1</CODE><DESCRIPTION>Waist belt</DESCRIPTION><QUANTITY>1</QUANTITY><MATERIAL>Denim</MATERIAL></PIECE>
<SIZES_TABLE><SIZE><NAME>36</NAME></SIZE><SIZE><NAME>40</NAME></SIZE></SIZES_TABLE>
</STYLE>
binary part after the header
";

		/// <summary>
		/// Returns the path of a new temp file; the caller picks the extension, which decides how
		/// Style and SubStyle treat it.
		/// </summary>
		private static string write(string extension, string content)
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
			File.WriteAllText(path, content);
			return path;
		}

		/// <summary>
		/// Joins name, code, description, quantity and material names with "|", so a missing code
		/// or description shows up as an empty field.
		/// </summary>
		private static string describe(Piece piece)
		{
			return piece.Name + "|" + piece.Code + "|" + piece.Description + "|" + piece.Quantity + "|" + string.Join(",", piece.Materials.Select(m => m.Name));
		}

		[Fact]
		public void PdmlStyleReadsPiecesSizesAndSets()
		{
			Style style = new Style(write(".PDML", PdmlStyle));

			Assert.Equal("Shirt", style.MainStyle.Name);
			// Only pieces inside RWF_STYLE are expected, so the top-level "Ghost" is left out.
			// Back declares CountAttr 1 but "1:4" in RWF_PIECE_LNG_QUANTITY, and 4 is expected.
			// Collar has no materials and ends with an empty field.
			Assert.Equal(new[] { "Front|F1|Front panel|2|Cotton,Lining", "Back|||4|Cotton", "Collar|||3|" }, style.MainStyle.Pieces.Select(describe));
			Assert.Equal(new[] { "Cotton", "Lining" }, style.MainStyle.Materials.Select(m => m.Name));
			// Point numbers run 1, 2 in order, not the ids 7 and 9 given in the file.
			Assert.Equal(new[] { 1, 2 }, style.MainStyle.Pieces[0].ContourPoints.Select(p => p.Number));
			// Back's contour declares CountAttr 3 but lists only two ids, and no points are
			// expected for it.
			Assert.Empty(style.MainStyle.Pieces[1].ContourPoints);
			Assert.Equal(new[] { "36:1", "40:1" }, style.Sizes.Select(s => s.Name + ":" + s.Quantity));
			Assert.Equal(new[] { "Set A:Front", "Set B:Back,Collar" }, style.StyleSets.Select(s => s.Name + ":" + string.Join(",", s.Pieces.Select(p => p.Name))));
		}

		[Fact]
		public void StyleRejectsOtherExtensionsAndMissingFiles()
		{
			// Any extension other than .pdml is refused, even when the content is valid PDML.
			Assert.Equal("style can be read from PDML file only", Assert.Throws<Exception>(() => new Style(write(".xml", PdmlStyle))).Message);
			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdml");
			Assert.Equal("Can't find File : " + missing, Assert.Throws<Exception>(() => new Style(missing)).Message);
		}

		[Fact]
		public void SubStyleReadsXmlHeader()
		{
			SubStyle style = new SubStyle(write(".sty", XmlHeaderStyle));

			Assert.Equal("Trousers", style.Name);
			Assert.Equal(new[] { "Leg|L1|Front leg|2|Denim,Lining", "Belt|B1|Waist belt|1|Denim" }, style.Pieces.Select(describe));
			Assert.Equal(new[] { "36:1", "40:1" }, style.Groups(0).SizeList.Select(s => s.Name + ":" + s.Quantity));

			// A header with no "</STYLE>" line is reported as missing; with no display, the message box throws.
			string unterminated = write(".sty", "<STYLE>\n<NAME>Trousers</NAME>\n");
			// The constructor runs on a task with a ten-second wait, so a blocking message box
			// cannot hang the run; Record.Exception swallows whatever it throws.
			Assert.True(Task.Run(() => Record.Exception(() => new SubStyle(unterminated))).Wait(10000));
		}

		[Fact]
		public void SubStyleReadsOldTextHeader()
		{
			// A "-X" line is skipped. "Cotton,Lining,,Silk" yields only Cotton and Lining, so the
			// material list ends at the first empty field.
			SubStyle style = new SubStyle(write(".sty", "binary part\n@ Begin\0\n-F 1 Shirt\n-S 1 36\n-P 1 \"Front\" \"F1\" \"Panel\"\nFront,Panel,F1,,2\n-A 1 0 0 Cotton,Lining,,Silk\n-X ignored line\n@ End\n"));

			Assert.Equal("Shirt", style.Name);
			Assert.Equal(new[] { "Front|F1|Panel|2|Cotton,Lining" }, style.Pieces.Select(describe));
			Assert.Equal("36", style.CurrentGroup.SizeName(0));

			// With no "@ End" line, the trailing "-P" for Back has no data line, and only Front is
			// expected.
			SubStyle unended = new SubStyle(write(".sty", "@ Begin\0\n-P 1 \"Front\" \"F1\" \"Panel\"\nFront,Panel,F1,,2\n-A 1 0 0 Cotton,Lining\n-P 1 \"Back\" \"B1\" \"Panel\"\n"));
			Assert.Equal(new[] { "Front|F1|Panel|2|Cotton,Lining" }, unended.Pieces.Select(describe));
		}

		[Fact]
		public void SubStyleWithoutPathReadsNothing()
		{
			// An empty path still gives a usable style with no pieces and an empty group 0.
			SubStyle style = new SubStyle("");

			Assert.Empty(style.Pieces);
			Assert.Empty(style.Groups(0).SizeList);
		}

		[Fact]
		public void SizeGroupsCopyGroupZeroAndNameSelectedSizes()
		{
			SubStyle style = new SubStyle(write(".sty", XmlHeaderStyle));
			SizeOrder group = style.NewGroup();

			Assert.Same(group, style.CurrentGroup);
			// NewGroup makes the new group current and copies group 0 instead of sharing it.
			Assert.NotSame(style.Groups(0), group);
			group.SizeList[0].Quantity = 2;
			group.SizeList[0].Selected = true;
			group.SizeList[1].Selected = true;
			// Each selected size becomes quantity, "X" and name, joined by "_". Here that gives
			// 2X36 and 1X40.
			Assert.Equal("2X36_1X40", group.genarateGroupName());
			// The next new group is copied from group 0 again, so the quantity of 2 set above does
			// not carry over.
			Assert.Equal(1, style.NewGroup().Quantity("36"));
			Assert.Equal(3, style.GroupCount);
			// Group 0 plus two new groups makes three, so index 3 is out of range and gives an
			// empty size list.
			Assert.Empty(style.Groups(3).SizeList);
			Assert.Equal("", group.SizeName(2));
			Assert.Equal(-1, group.Quantity(2));
			Assert.Equal(-1, group.Quantity("50"));
		}

		[Fact]
		public void MarkerCountsPiecesForEachMaterial()
		{
			Marker marker = new Marker("Lay 1", 150, 800, 20);
			// The duplicate "A" is counted once. MaterialString ends every name with a comma.
			Assert.Equal(2, marker.addMaterial("A,B,A"));
			Assert.Equal("A,B,", marker.MaterialString);

			SubStyle style = new Style(write(".pdml", PdmlStyle)).MainStyle;
			marker.addStyle(style);
			// Cotton is on Front and Back, giving 2. Collar has no material, so it counts under
			// the empty name.
			Assert.Equal(2, marker.Styles[0].MaterialsPieceSum(new Material("Cotton")));
			Assert.Equal(1, marker.Styles[0].MaterialsPieceSum(new Material("")));
			// Materials[0] is "A", which no piece of the style uses.
			Assert.Equal(0, marker.Styles[0].MaterialsPieceSum(marker.Materials[0]));
		}

		[Fact]
		public void RegistryInfoReadsInstallationPath()
		{
			const string keyName = @"SOFTWARE\VallaRa Installation";
			// The key must be absent at first, and then "0" is expected. A key without AppPath
			// gives "". The finally block removes the key without throwing if it is already gone.
			Assert.Null(Registry.LocalMachine.OpenSubKey(keyName));
			Assert.Equal("0", new RegistryInfo().VallaraIntPath10);
			try
			{
				RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName);
				Assert.Equal("", new RegistryInfo().VallaraIntPath10);
				key.SetValue("AppPath", "/opt/vallara");
				key.Close();
				Assert.Equal("/opt/vallara", new RegistryInfo().VallaraIntPath10);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
			}
		}
	}
}
