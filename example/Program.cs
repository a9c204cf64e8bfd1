/*
 * Reads the style file named by the single argument: a .pdml file through Style, any other file
 * through SubStyle. It prints the style's name, sizes and pieces, then the pieces of each style
 * set. It then builds a Marker from the material names on the main style's pieces and prints how
 * many of that style's pieces use each material.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Vallara.Example
{
	/// <summary>
	/// Prints a style file's name, sizes, pieces and style sets, and how many pieces use each of
	/// its materials on a marker.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("usage: Vallara.Example <style file>");
				return;
			}
			SubStyle style;
			List<SizeStyle> sizes;
			List<SubStyle> styleSets = new List<SubStyle>();
			// The extension check ignores case, so ".PDML" also takes this branch; only this
			// branch fills styleSets.
			if (Path.GetExtension(args[0]).ToLower() == ".pdml")
			{
				Style pdmlStyle = new Style(args[0]);
				style = pdmlStyle.MainStyle;
				sizes = pdmlStyle.Sizes;
				// A null StyleSets keeps the empty list, so the style-set loop below runs zero
				// times.
				styleSets = pdmlStyle.StyleSets ?? styleSets;
			}
			else
			{
				style = new SubStyle(args[0]);
				sizes = style.CurrentGroup.SizeList;
			}
			Console.WriteLine("Style: " + style.Name);
			Console.WriteLine("Sizes: " + string.Join(", ", sizes.Select(s => s.Name)));
			printPieces(style);
			foreach (SubStyle styleSet in styleSets)
			{
				Console.WriteLine("Style set: " + styleSet.Name);
				printPieces(styleSet);
			}

			Marker marker = new Marker(style.Name, 150, 1000, 1);
			foreach (Piece piece in style.Pieces)
			{
				foreach (Material mat in piece.Materials)
				{
					marker.addMaterial(mat.Name);
				}
			}
			marker.addStyle(style);
			foreach (Material mat in marker.Materials)
			{
				// The count comes from the main style itself, not from the copy held by the
				// marker.
				Console.WriteLine("Material " + mat.Name + ": " + style.MaterialsPieceSum(mat) + " pieces");
			}
		}

		private static void printPieces(SubStyle style)
		{
			foreach (Piece piece in style.Pieces)
			{
				Console.WriteLine("  Piece " + piece.Name + " code " + piece.Code + " (" + piece.Description + ") x" + piece.Quantity + ", materials: " + string.Join(",", piece.Materials.Select(m => m.Name)));
			}
		}
	}
}
