/*
 * Tests GameBoard's line marking, row shift and empty lifting, and GraphOperations' pixel wrap,
 * with no form shown.
 */
using System.Drawing;
using System.Linq;
using Xunit;

namespace Minizzles.Tests
{
	public class RulesTests
	{
		private static int[] Colours(Minic[] Line)
		{
			return Line.Select(Cell => Cell.Color).ToArray();
		}

		private static Minic[] Line(params int[] Colours)
		{
			// Each colour becomes a Minic at column 0, row i.
			return Colours.Select((Color, i) => new Minic(0, i, Color)).ToArray();
		}

		private static int[,] Marks(int[,] Colours)
		{
			// Both arrays are set to the same board before ArrayX, as GameForm.Start sets them.
			GameBoard Game = new GameBoard();
			Game.MinicsArray = GameForm.Board(Colours);
			Game.TimeMArray = Game.MinicsArray;
			return Game.ArrayX();
		}

		[Fact]
		public void ALineOfThreeIsMarkedAndAPairIsNot()
		{
			int[,] Colours = GameForm.Plain();
			// Three along the top edge, ending in the corner, and a pair in the middle.
			Colours[2, 0] = Colours[3, 0] = Colours[4, 0] = 8;
			Colours[1, 2] = Colours[1, 3] = 7;
			int[,] Expected = new int[5, 5];
			Expected[2, 0] = Expected[3, 0] = Expected[4, 0] = 1;
			// Only the three 8s are marked, with 1; the pair of 7s and all other cells stay 0.
			Assert.Equal(Expected, Marks(Colours));

			// Three down the left edge.
			Colours = GameForm.Plain();
			Colours[0, 2] = Colours[0, 3] = Colours[0, 4] = 6;
			Expected = new int[5, 5];
			Expected[0, 2] = Expected[0, 3] = Expected[0, 4] = 1;
			Assert.Equal(Expected, Marks(Colours));
		}

		[Fact]
		public void DragRowOnceWrapsEachWay()
		{
			GameBoard Game = new GameBoard();
			// With false, true the first cell wraps to the end; with true, false the last wraps to
			// the front.
			Assert.Equal(new int[] { 2, 3, 4, 5, 1 }, Colours(Game.DragRowOnce(Line(1, 2, 3, 4, 5), false, true)));
			Assert.Equal(new int[] { 5, 1, 2, 3, 4 }, Colours(Game.DragRowOnce(Line(1, 2, 3, 4, 5), true, false)));
		}

		[Fact]
		public void EmptyLiftMovesTheEmptiesToTheTop()
		{
			GameBoard Game = new GameBoard();
			// Empties rise to the top while the rest keep their order: 3,5,0,7,0 becomes
			// 0,0,3,5,7.
			Assert.Equal(new int[] { 0, 0, 3, 5, 7 }, Colours(Game.EmptyLift(Line(3, 5, 0, 7, 0))));
			// A column that is all empty still comes to an end.
			Assert.Equal(new int[] { 0, 0, 0, 0, 0 }, Colours(Game.EmptyLift(Line(0, 0, 0, 0, 0))));
		}

		/// <summary>
		/// A strip of five 30-pixel cells of colours 1 to 5, drawn across or down.
		/// </summary>
		private static Bitmap Strip(bool Across)
		{
			Bitmap Source = Across ? new Bitmap(150, 30) : new Bitmap(30, 150);
			using (Graphics g = Graphics.FromImage(Source))
			{
				for (int i = 0; i <= 4; i++)
				{
					Brush Paint = new SolidBrush(GameForm.Art("Ball" + (i + 1) + ".jpg"));
					g.FillRectangle(Paint, Across ? new Rectangle(i * 30, 0, 30, 30) : new Rectangle(0, i * 30, 30, 30));
				}
			}
			return Source;
		}

		private static int[] Cells(Bitmap Strip, bool Across)
		{
			// Each cell is read at its centre and must equal exactly one ball colour from 1 to 5,
			// or Single throws.
			return Enumerable.Range(0, 5).Select(i => Enumerable.Range(1, 5).Single(c =>
				(Across ? Strip.GetPixel(i * 30 + 15, 15) : Strip.GetPixel(15, i * 30 + 15)) == GameForm.Art("Ball" + c + ".jpg"))).ToArray();
		}

		[Fact]
		public void DragRowAndDragColumnWrapPixelsEachWay()
		{
			// An offset of 30 is one cell: positive moves content toward the start, wrapping 1 to
			// the end, and negative the other way; DragColumn with 60 moves two cells.
			Assert.Equal(new int[] { 2, 3, 4, 5, 1 }, Cells(GraphOperations.DragRow(150, 30, 30, Strip(true)), true));
			Assert.Equal(new int[] { 5, 1, 2, 3, 4 }, Cells(GraphOperations.DragRow(150, 30, -30, Strip(true)), true));
			Assert.Equal(new int[] { 3, 4, 5, 1, 2 }, Cells(GraphOperations.DragColumn(30, 150, 60, Strip(false)), false));
			Assert.Equal(new int[] { 4, 5, 1, 2, 3 }, Cells(GraphOperations.DragColumn(30, 150, -60, Strip(false)), false));
		}
	}
}
