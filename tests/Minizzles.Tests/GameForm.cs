using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Minizzles;
using SmartDeviceApplication3;

namespace Minizzles.Tests
{
	/// <summary>
	/// Form1 as the program shows it, driven as a player drives it: a press, the click that
	/// WinForms raises before the release, and the release, at client pixels.
	/// </summary>
	public class GameForm : Form1
	{
		public GameForm()
		{
			Show();
			Pump(200);
		}

		public void Press(int X, int Y)
		{
			OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, X, Y, 0));
		}

		public void MoveTo(int X, int Y, MouseButtons Button = MouseButtons.Left)
		{
			OnMouseMove(new MouseEventArgs(Button, 0, X, Y, 0));
		}

		public void Release(int X, int Y)
		{
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, X, Y, 0));
		}

		public void RaiseClick()
		{
			OnClick(EventArgs.Empty);
		}

		public void Tap(int X, int Y)
		{
			Press(X, Y);
			RaiseClick();
			Release(X, Y);
		}

		/// <summary>
		/// Taps START on the menu. Colours, indexed [column,row] as GameBoard holds them, replace
		/// the random board first; null keeps it.
		/// </summary>
		public void Start(int[,] Colours)
		{
			if (Colours != null)
			{
				GameBoard Game = (GameBoard) Field("Game");
				Game.MinicsArray = Board(Colours);
				Game.TimeMArray = Game.MinicsArray;
			}
			Tap(118, 108);
			Pump(100);
		}

		/// <summary>
		/// One tick of the game loop, as its timer gives it.
		/// </summary>
		public void Tick()
		{
			typeof(Form1).GetMethod("GameLoop_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, new object[] { null, EventArgs.Empty });
		}

		public object Field(string Name)
		{
			return typeof(Form1).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
		}

		public void SetField(string Name, object Value)
		{
			typeof(Form1).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, Value);
		}

		/// <summary>
		/// The board as the screen shows it: the colour of each ball image, 0 for the Explode
		/// image, -1 for anything else.
		/// </summary>
		public int[,] BoardShown()
		{
			Color[] Balls = new Color[9];
			for (int c = 0; c <= 8; c++)
			{
				Balls[c] = Art(c == 0 ? "Explode.jpg" : "Ball" + c + ".jpg");
			}
			Bitmap Seen = Screen(this);
			int[,] Colours = new int[5, 5];
			for (int x = 0; x <= 4; x++)
			{
				for (int y = 0; y <= 4; y++)
				{
					Color Pixel = Seen.GetPixel(x * 30 + 60, y * 30 + 150);
					Colours[x, y] = -1;
					for (int c = 0; c <= 8; c++)
					{
						if (Pixel == Balls[c])
						{
							Colours[x, y] = c;
						}
					}
				}
			}
			return Colours;
		}

		/// <summary>
		/// Lives as the bar at y 70 shows them: 30 px of Spectrum a life.
		/// </summary>
		public int LivesShown()
		{
			Bitmap Seen = Screen(this);
			int Count = 0;
			while (Count < 8 && Seen.GetPixel(Count * 30 + 15, 85) == Art("Spectrum.jpg"))
			{
				Count++;
			}
			return Count;
		}

		/// <summary>
		/// Form1 leaves its timers running after it is gone; stop them, so that they do not tick
		/// into the next test.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			foreach (string Name in new string[] { "LogoTimer", "FPS", "GameLoop" })
			{
				((System.Windows.Forms.Timer) Field(Name)).Dispose();
			}
			base.Dispose(disposing);
		}

		public static Minic[,] Board(int[,] Colours)
		{
			Minic[,] Minics = new Minic[5, 5];
			for (int x = 0; x <= 4; x++)
			{
				for (int y = 0; y <= 4; y++)
				{
					Minics[x, y] = new Minic(x, y, Colours[x, y]);
				}
			}
			return Minics;
		}

		/// <summary>
		/// A board with no match: side by side the colours differ by 1, one above the other by 2
		/// (mod 5), and only 1 to 5 are used, leaving 6 to 8 for the cases.
		/// </summary>
		public static int[,] Plain()
		{
			int[,] Colours = new int[5, 5];
			for (int x = 0; x <= 4; x++)
			{
				for (int y = 0; y <= 4; y++)
				{
					Colours[x, y] = (x + 2 * y) % 5 + 1;
				}
			}
			return Colours;
		}

		/// <summary>
		/// Runs the message loop, so that timers tick and windows paint.
		/// </summary>
		public static void Pump(int Milliseconds)
		{
			Stopwatch Watch = Stopwatch.StartNew();
			while (Watch.ElapsedMilliseconds < Milliseconds)
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
		}

		/// <summary>
		/// The 240x320 client area of a window as the screen shows it, after a short pump.
		/// </summary>
		public static Bitmap Screen(Control Window)
		{
			Pump(60);
			Bitmap Seen = new Bitmap(240, 320);
			using (Graphics g = Graphics.FromImage(Seen))
			{
				g.CopyFromScreen(Window.PointToScreen(Point.Empty), Point.Empty, Seen.Size);
			}
			return Seen;
		}

		public static Color Art(string FileName)
		{
			return GraphOperations.LoadBitmap(FileName).GetPixel(15, 15);
		}
	}
}
