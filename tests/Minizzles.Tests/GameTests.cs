/*
 * Drives the game screen through GameForm and checks both what it draws and Form1's private
 * fields. Boards come from GameForm.Plain, which has no match, so the only line of three is the
 * one a test adds with colours 6 to 8. Cell column x, row y is sampled at pixel (x*30+60,
 * y*30+150), so y 270 is the bottom row and x 180 the right column.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Minizzles_v02;
using Xunit;

namespace Minizzles.Tests
{
	public class GameTests
	{
		[Fact]
		public void StartDrawsTheBoardAndRunsTheLoop()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(null);
				// Pixel (10,120) lies off the board, so it shows the game background rather than a
				// ball.
				Assert.Equal(GameForm.Art("GameBack.jpg"), GameForm.Screen(Game).GetPixel(10, 120));
				GameBoard Board = (GameBoard) Game.Field("Game");
				int[,] Shown = Game.BoardShown();
				for (int x = 0; x <= 4; x++)
				{
					for (int y = 0; y <= 4; y++)
					{
						// Each drawn cell must show the colour GameBoard holds there, 0 included
						// for an exploding cell.
						Assert.Equal(Board.MinicsArray[x, y].Color, Shown[x, y]);
						Assert.InRange(Shown[x, y], 0, 8);
					}
				}
				Assert.True(((Timer) Game.Field("GameLoop")).Enabled);
			}
		}

		/// <summary>
		/// The plain board with the bottom row, or the right column, set to the given colours.
		/// </summary>
		private static int[,] WithLine(bool Row, params int[] Colours)
		{
			// Plain uses only colours 1 to 5, so colours 6 to 8 in the given line can match only
			// each other.
			int[,] Board = GameForm.Plain();
			for (int i = 0; i <= 4; i++)
			{
				if (Row)
				{
					Board[i, 4] = Colours[i];
				}
				else
				{
					Board[4, i] = Colours[i];
				}
			}
			return Board;
		}

		[Fact]
		public void ARowDragThatLinesUpThreeClearsThem()
		{
			using (GameForm Game = new GameForm())
			{
				// Bottom row 8,8,7,6,8: the press at x 60 is column 0, and moving to x 90 drags
				// the row one cell right, wrapping the last 8 to the front.
				Game.Start(WithLine(true, 8, 8, 7, 6, 8));
				Game.Press(60, 270);
				Game.MoveTo(90, 270);
				// The strip follows the finger: the last ball shows at the front.
				Assert.Equal(WithLine(true, 8, 8, 8, 7, 6), Game.BoardShown());
				Game.Release(90, 270);
				// The release shows its points at once: the last digit of the score strip.
				Assert.Equal(GameForm.Art("Score.jpg"), GameForm.Screen(Game).GetPixel(225, 35));
				// Three cleared cells show the Explode image, read as 0, and score 3.
				Assert.Equal(WithLine(true, 0, 0, 0, 7, 6), Game.BoardShown());
				Assert.Equal(3, (int) Game.Field("Score"));
				// The loop lifts the cleared cells without counting them again.
				Game.Tick();
				Assert.Equal(3, (int) Game.Field("Score"));
			}
		}

		[Fact]
		public void TheScoreOfAReleaseWrapsAtEightDigits()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(WithLine(true, 8, 8, 7, 6, 8));
				// 99999999 plus the 3 points is 100000002; keeping eight digits leaves 2.
				Game.SetField("Score", 99999999);
				Game.Press(60, 270);
				Game.MoveTo(90, 270);
				Game.Release(90, 270);
				Assert.Equal(2, (int) Game.Field("Score"));
			}
		}

		[Fact]
		public void AMoveWithNoButtonDownLeavesTheNextRowDragWhole()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(WithLine(true, 8, 8, 7, 6, 8));
				// Mono sends such a move after each release and while the mouse hovers.
				Game.MoveTo(120, 270, MouseButtons.None);
				// The press at x 120 is column 2, and the drag must still shift the row whole by
				// one cell.
				Game.Press(120, 270);
				Game.MoveTo(150, 270);
				Assert.Equal(WithLine(true, 8, 8, 8, 7, 6), Game.BoardShown());
			}
		}

		[Fact]
		public void ADragThatLinesUpNothingSpringsBack()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(WithLine(true, 8, 8, 7, 6, 8));
				// Dragging one cell left gives 8,7,6,8,8, where the 8s make only a pair, so the
				// release restores the row and scores nothing.
				Game.Press(90, 270);
				Game.MoveTo(60, 270);
				Game.Release(60, 270);
				Assert.Equal(WithLine(true, 8, 8, 7, 6, 8), Game.BoardShown());
				Assert.Equal(0, (int) Game.Field("Score"));
			}
		}

		[Fact]
		public void AColumnDragThatLinesUpThreeClearsThem()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(WithLine(false, 8, 8, 7, 6, 8));
				// (180,150) is the right column's top cell; moving down 30 px shifts the column
				// one cell down, bringing the bottom 8 to the top.
				Game.Press(180, 150);
				Game.MoveTo(180, 180);
				Assert.Equal(WithLine(false, 8, 8, 8, 7, 6), Game.BoardShown());
				Game.Release(180, 180);
				Assert.Equal(WithLine(false, 0, 0, 0, 7, 6), Game.BoardShown());
				Assert.Equal(3, (int) Game.Field("Score"));
			}
		}

		[Fact]
		public void TheLoopClearsAndLiftsOnOneTickAndRefillsOnTheNext()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(GameForm.Plain());
				// A tap off the board leaves the loop at its clearing step.
				Game.Tap(120, 40);
				int[,] Colours = GameForm.Plain();
				// A line of three 8s across row 3, put in after the tap, for the next tick to
				// find.
				Colours[1, 3] = Colours[2, 3] = Colours[3, 3] = 8;
				GameBoard Board = (GameBoard) Game.Field("Game");
				Board.MinicsArray = GameForm.Board(Colours);
				Board.TimeMArray = Board.MinicsArray;

				// Expected per column: a 0 on top, rows 0 to 2 moved down one, row 4 unchanged.
				Game.Tick();
				for (int x = 1; x <= 3; x++)
				{
					Assert.Equal(new int[] { 0, Colours[x, 0], Colours[x, 1], Colours[x, 2], Colours[x, 4] },
						Enumerable.Range(0, 5).Select(y => Board.MinicsArray[x, y].Color));
				}
				Assert.Equal(3, (int) Game.Field("Score"));

				// The second tick fills every empty cell with a ball colour from 1 to 8.
				Game.Tick();
				foreach (Minic Cell in Board.MinicsArray)
				{
					Assert.InRange(Cell.Color, 1, 8);
				}
			}
		}

		[Fact]
		public void AStarIsBoughtForThreeHundredPoints()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(GameForm.Plain());
				// The button at (15,200) costs 300 points: with 299 neither score nor lives
				// change.
				Game.SetField("Score", 299);
				Game.Tap(15, 200);
				Assert.Equal(299, (int) Game.Field("Score"));
				Assert.Equal(3, Game.LivesShown());

				Game.SetField("Score", 300);
				Game.Tap(15, 200);
				Assert.Equal(0, (int) Game.Field("Score"));
				Assert.Equal(4, Game.LivesShown());
			}
		}

		[Fact]
		public void TheNinthStarWins()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(GameForm.Plain());
				// With 8 lives the next star bought is the ninth.
				Game.SetField("Lives", 8);
				Game.SetField("Score", 1234);
				int Shown = -1;
				// The timer reads NewTopScore from each open TopScore dialog and closes it; Shown
				// stays -1 if none was seen during the tap.
				Timer Closer = new Timer();
				Closer.Interval = 200;
				Closer.Tick += delegate
				{
					foreach (TopScore Top in Application.OpenForms.OfType<TopScore>().ToArray())
					{
						Shown = (int) typeof(TopScore).GetField("NewTopScore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Top);
						Top.Close();
					}
				};
				Closer.Enabled = true;
				Game.Tap(15, 200);
				Closer.Dispose();
				Assert.Equal(1234, Shown);
				// After the win the menu shows again, with lives back at 3 and score 0.
				Assert.Equal(GameForm.Art("MainMenuBack.jpg"), GameForm.Screen(Game).GetPixel(10, 200));
				Assert.Equal(3, (int) Game.Field("Lives"));
				Assert.Equal(0, (int) Game.Field("Score"));
			}
		}

		[Fact]
		public void AStarBuysANewBoardUntilNoneIsLeft()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Start(GameForm.Plain());
				Game.SetField("Score", 50);
				// The press and click at (225,200) must leave the score at 50; the release then
				// spends a life and deals a new board.
				Game.Press(225, 200);
				Game.RaiseClick();
				Assert.Equal(50, (int) Game.Field("Score"));
				Game.Release(225, 200);
				Assert.Equal(2, Game.LivesShown());
				Assert.NotEqual(GameForm.Plain(), Game.BoardShown());

				// With no lives left the same button ends the game, back to the menu with 3 lives
				// and score 0.
				Game.SetField("Lives", 0);
				Game.Tap(225, 200);
				Assert.Equal(GameForm.Art("MainMenuBack.jpg"), GameForm.Screen(Game).GetPixel(10, 200));
				Assert.Equal(3, (int) Game.Field("Lives"));
				Assert.Equal(0, (int) Game.Field("Score"));
			}
		}

		[Fact]
		public void ExitInAGameEndsTheProgram()
		{
			// No using block: Exit at (118,310) is expected to have disposed the form after a
			// short pump.
			GameForm Game = new GameForm();
			Game.Start(null);
			Game.Press(118, 310);
			Game.RaiseClick();
			GameForm.Pump(100);
			Assert.True(Game.IsDisposed);
		}
	}
}
