/*
 * Runs a 240x320 puzzle game of coloured pieces in one form. It has a main menu with an animated
 * logo, a board whose rows and columns are dragged with the stylus, and a timed loop that blanks
 * the cells the board marks and then refills them with random colours. All drawing goes into the
 * off-screen bitmap Offbmp, and each change adds its area to BadRect; the FPS timer copies that
 * area to the screen every 40 ms and empties it. A press flows through the handlers in turn:
 * MouseDown snapshots the touched lines and pauses the game loop, MouseMove previews the shift in
 * the board's TimeMArray, and MouseUp keeps it only if it produced a clear, then restarts the
 * loop. The mode flags MainMenu and InGame, the per-press flags and the board are shared by every
 * handler, and because all three timers are form timers their handlers run on the UI thread one at
 * a time.
 */
using System.Windows.Forms;
using System.Drawing;
using Minizzles;
using System;
using System.Threading;
using System.Drawing.Imaging;

namespace SmartDeviceApplication3
{
	/// <summary>
	/// Form that owns every screen of the game; each handler branches on MainMenu and InGame, and
	/// the paths shown never set both at once.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Every drawing operation targets this 240x320 buffer; the screen receives only copies of
		/// it, through DrawNew and OnPaint.
		/// </summary>
		private Bitmap Offbmp;	//off-screen bitmap
		private Bitmap Back;		//background image
		private Bitmap Loading;	//loading image
		/// <summary>
		/// Copied region by region over Back to show a pressed menu button; MouseUp copies the same
		/// region back from Back to release it.
		/// </summary>
		private Bitmap BackP;	//background image with "highlighted" button
		private Bitmap GameBack;	//background image for game
		/// <summary>
		/// Snapshot of the touched row taken at MouseDown; every MouseMove shifts this same
		/// snapshot, so the preview is always measured against the pixels at the start of the
		/// press.
		/// </summary>
		private Bitmap Rowbmp;	//one row bmp
		/// <summary>
		/// Column counterpart of Rowbmp, taken at MouseDown and shifted vertically by MouseMove.
		/// </summary>
		private Bitmap Colbmp;	//one column bmp
		/// <summary>
		/// Shifted 2 px on every FPS tick and shown as the lives bar, 30 px wide per life.
		/// </summary>
		private Bitmap Spectrum;	//image with 8 colors
		/// <summary>
		/// Dirty area of Offbmp waiting to be copied to the screen; FPS_Tick flushes it and resets
		/// it to the empty rectangle at (0,0).
		/// </summary>
		private Rectangle BadRect;	//rectangle of combined invalidated rectangles
		
		/// <summary>
		/// Board rows on screen, each 150x30 at x 45, stepping 30 px down from y 135. Hit tests use
		/// strict comparisons, so a tap exactly on the line between two rows, such as y 165,
		/// selects neither.
		/// </summary>
		private Rectangle Row1;
		private Rectangle Row2;
		private Rectangle Row3;
		private Rectangle Row4;
		private Rectangle Row5;
		/// <summary>
		/// Board columns, each 30x150 at y 135, stepping 30 px right from x 45. A tap inside the
		/// grid lies in one row and one column at once; the first MouseMove keeps only one axis.
		/// </summary>
		private Rectangle Column1;
		private Rectangle Column2;
		private Rectangle Column3;
		private Rectangle Column4;
		private Rectangle Column5;

		private int TapX;		//X coordinate of tap point
		private int TapY;		//Y coordinate of tap point

		/// <summary>
		/// Within a drag it is recomputed from TapX on every move; MouseUp sets it back to 0.
		/// </summary>
		private int DragX;		//X coordinate of current move
		private int DragY;		//Y coordinate of current move

		/// <summary>
		/// Set in MouseDown; a grid tap usually sets one row flag and one column flag, and the
		/// first MouseMove clears one of the two groups.
		/// </summary>
		private bool InRow1 = false;		//Points to the row to drag
		private bool InRow2 = false;
		private bool InRow3 = false;
		private bool InRow4 = false;
		private bool InRow5 = false;
		private bool InColumn1 = false;	//Points to the column to drag
		private bool InColumn2 = false;
		private bool InColumn3 = false;
		private bool InColumn4 = false;
		private bool InColumn5 = false;
		/// <summary>
		/// Cleared at the end of the first MouseMove of a press and set again by MouseUp, so the
		/// drag axis is chosen once per press.
		/// </summary>
		private bool FirstMove = true;	//True if first move

		/// <summary>
		/// Flipped on every GameLoop tick: true runs the clearing pass, false the refill pass.
		/// MouseUp sets it, so the first tick after a release always clears.
		/// </summary>
		private bool FirstLoop = true;	//True if first loop call

		/// <summary>
		/// Recreated on every refill tick.
		/// </summary>
		private System.Random rnd;

		/// <summary>
		/// Stars held. One costs 300 points, spending one replaces the board, and they are drawn as
		/// Lives*30 px of Spectrum, so 8 stars fill the full 240 px width.
		/// </summary>
		private int Lives = 3;
		private int Score = 0;
		/// <summary>
		/// Points from one clearing pass, one per blanked cell; each handler adds it to Score and
		/// zeroes it in the same call.
		/// </summary>
		private int ScoreAdd = 0;
		private Minizzles.Scores Scores;


		private Rectangle ExitRect;		//Exit label rectangle
		private Rectangle StarRectLeft;	//Buy extra star label rectangle
		private Rectangle StarRectRight;//Use extra star label rectangle
		private bool InExit = false;	//True if clicked in Exit label
		private bool InBuyStar = false;	//True if clicked in Buy extra star label
		private bool InUseStar = false;	//True if clicked in Use extra star label

		/// <summary>
		/// Entries are frame file numbers; a repeated number loads the same file again into its own
		/// LogoArr slot.
		/// </summary>
		private int[] LogoState;	//Array to control logo state (look : LogoArr)
		/// <summary>
		/// Runs from 0 up to LogoArr.Length; LogoTimer_Tick wraps it back to 0 at the length.
		/// </summary>
		private int LogoFrame;		//Controls next state from LogoState[]
		private System.Windows.Forms.Timer LogoTimer;	//Controls Logo animation speed
		private Bitmap[] LogoArr;	//Animation frames

		private bool MainMenu = true;	//True if in Main Menu
		private bool InGame = false;	//True if in Game
		private bool BStart = false;	//True if clicked START GAME "button"
		private bool BHow = false;		//True if clicked HOW TO PLAY "button"
		/// <summary>
		/// Cleared at MouseDown and set by MouseUp when a clearing pass blanks any cell; it decides
		/// whether the dragged layout is kept.
		/// </summary>
		private bool KeyBall = false;	//True if atleast 3 Minics are grouped
		private bool BExit = false;		//True if clicked EXIT "button"

		
		/// <summary>
		/// Ticks every 40 ms, so dirty areas reach the screen about 25 times a second.
		/// </summary>
		private System.Windows.Forms.Timer FPS;			//To control invalidated rects
		/// <summary>
		/// Disabled during a press so the board cannot change under a drag.
		/// </summary>
		private System.Windows.Forms.Timer GameLoop;	//To control game loop
		/// <summary>
		/// Indexed [column,row] in the handlers; a value of 1 marks a cell to blank.
		/// </summary>
		private int[,] ToDel;	//2D array to store coordinates of 3+ group Minics
		/// <summary>
		/// Sized Game.Columns + 1 because every loop runs from 0 to Game.Columns inclusive; each
		/// use fills every slot before reading it.
		/// </summary>
		private Minizzles.Minic[] OneRow;	//1D array to pass a row to DragRowOnce
		/// <summary>
		/// MinicsArray is the committed board and TimeMArray the working copy that drags and
		/// clearing edit; the handlers re-clone one from the other to keep them apart.
		/// </summary>
		private Minizzles.GameBoard Game;	//2D array of Minics

		/// <summary>
		/// Only creates the timers and wires events; bitmaps, rectangles and the board are built in
		/// Form1_Load.
		/// </summary>
		public Form1()
		{
			InitializeComponent();

		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// All three timers are created stopped. Form1_Load starts the logo and FPS timers, and
		/// starting a game starts the game loop.
		/// </summary>
		private void InitializeComponent()
		{
			LogoTimer = new System.Windows.Forms.Timer();
			FPS = new System.Windows.Forms.Timer();
			GameLoop = new System.Windows.Forms.Timer();

			// 
			// LogoTimer
			// 
			LogoTimer.Interval = 40;
			LogoTimer.Tick += new System.EventHandler(LogoTimer_Tick);

			// 
			// FPS
			// 
			FPS.Interval = 40;
			FPS.Tick += new System.EventHandler(FPS_Tick);

			// 
			// GameLoop
			// 
			GameLoop.Interval = 300;
			GameLoop.Tick += new System.EventHandler(GameLoop_Tick);

			// 
			// Form1
			// 
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Text = "Minizzles v0.2";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Builds the buffers, the board and all hit-test rectangles used by the input handlers. It
		/// shows the loading image directly on screen while the logo frames load, then replaces it
		/// with the menu and starts the logo and FPS timers.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			BadRect = new Rectangle(0,0,0,0);

			Offbmp = new Bitmap(240,320);
			Rowbmp = new Bitmap(150,30);
			Colbmp = new Bitmap(30,150);

			this.WindowState = FormWindowState.Maximized;
		
			Loading = GraphOperations.LoadBitmap("Loading.jpg");
			Back = GraphOperations.LoadBitmap("MainMenuBack.jpg");
			BackP= GraphOperations.LoadBitmap("MainMenuBackP.jpg");
			GameBack = GraphOperations.LoadBitmap("GameBack.jpg");
			Spectrum = GraphOperations.LoadBitmap("Spectrum.jpg");

			// g draws straight to the screen and f into Offbmp; the loading image goes to g so it
			// is visible while loading continues.
			Graphics g = this.CreateGraphics();
			Graphics f = Graphics.FromImage(Offbmp);

			g.DrawImage(Loading, new Rectangle(0,0, this.ClientSize.Width, this.ClientSize.Height), 0,0, Loading.Width, Loading.Height,GraphicsUnit.Pixel, new ImageAttributes());
		
			Game = new GameBoard();

			Row1 = new Rectangle(45,135,150,30);
			Row2 = new Rectangle(45,165,150,30);
			Row3 = new Rectangle(45,195,150,30);
			Row4 = new Rectangle(45,225,150,30);
			Row5 = new Rectangle(45,255,150,30);

			Column1 = new Rectangle(45,135,30,150);
			Column2 = new Rectangle(75,135,30,150);
			Column3 = new Rectangle(105,135,30,150);
			Column4 = new Rectangle(135,135,30,150);
			Column5 = new Rectangle(165,135,30,150);

			// One slot more than Game.Columns because every line loop runs from 0 to Game.Columns
			// inclusive.
			OneRow = new Minic[Game.Columns + 1];

			Scores = new Scores();

			// ExitRect and the two star strips are hit-tested only while InGame.
			ExitRect = new Rectangle(52,299,132, 21);
			StarRectLeft = new Rectangle(0,152,30,104);
			StarRectRight = new Rectangle(209,152,30,104);

			// The menu must be in Offbmp before the timers start: LogoTimer restores only the logo
			// area from Back, and everything else on screen comes from Offbmp.
			f.DrawImage(Back, 0,0);
		
			// Twenty frames, each half played forward and back (1 up to 6 and down, then 7 up to
			// 11 and down), one per 40 ms tick, so a full cycle takes 800 ms.
			LogoState = new int[]{1,2,3,4,5,6,5,4,3,2,1,7,8,9,10,11,10,9,8,7};
			LogoArr = new Bitmap[LogoState.Length];
			for(int i = 0; i < LogoState.Length; i++)
			{
				string Str = "MinizzlesLogo"+LogoState[i].ToString()+".gif";
				LogoArr[i] = GraphOperations.LoadBitmap(Str);
			}
		
			// Replaces the loading image with the finished menu in one copy.
			g.DrawImage(Offbmp, 0,0);
			g.Dispose();
			g = null;
			Loading = null;

			// FPS stays on for the life of the form; the logo timer runs only while the menu is
			// shown.
			LogoTimer.Enabled = true;
			FPS.Enabled = true;
		}

		/// <summary>
		/// Left empty so the client area is not erased before OnPaint; OnPaint covers the whole
		/// area from Offbmp, and an erase first would flash blank.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// Repaints the whole form from Offbmp, independent of BadRect; it runs when the window is
		/// exposed or invalidated, as after the top-score dialog.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = this.CreateGraphics();

			g.DrawImage(Offbmp, 0,0);

			g.Dispose();
			g = null;		
		}

		/// <summary>
		/// Each tick first copies the matching area of Back over the logo position to wipe the
		/// previous frame, then draws the current frame with the colour of its pixel (1,1) keyed
		/// out as transparent. Both branches draw the same way; the else branch wraps LogoFrame to
		/// 0 first, so frame 0 is drawn on the wrap tick and no tick is skipped.
		/// </summary>
		private void LogoTimer_Tick(object sender, System.EventArgs e)
		{
			//Logo place and size.
			int x = 24;
			int y = 0;
			// Every frame is drawn at the size of frame 0.
			int width = LogoArr[0].Width;
			int height = LogoArr[0].Height;

			Graphics g = Graphics.FromImage(Offbmp);

			if(LogoFrame < LogoArr.Length)
			{
				ImageAttributes PixAttr = new ImageAttributes();
				PixAttr.SetColorKey(LogoArr[LogoFrame].GetPixel(1,1),LogoArr[LogoFrame].GetPixel(1,1));
				g.DrawImage(Back, new Rectangle(x,y,width,height), x,y,width,height, GraphicsUnit.Pixel, new ImageAttributes());
				g.DrawImage(LogoArr[LogoFrame], new Rectangle(x,0,width,height), 0,0,width,height,GraphicsUnit.Pixel, PixAttr);
				PixAttr.Dispose();
				LogoFrame++;
			}
			else 
			{
				LogoFrame = 0;
				ImageAttributes PixAttr = new ImageAttributes();
				PixAttr.SetColorKey(LogoArr[LogoFrame].GetPixel(1,1),LogoArr[LogoFrame].GetPixel(1,1));
				g.DrawImage(Back, new Rectangle(x,y,width,height), x,y,width,height,GraphicsUnit.Pixel, new ImageAttributes());
				g.DrawImage(LogoArr[LogoFrame], new Rectangle(x,y,width,height), 0,0,width,height,GraphicsUnit.Pixel, PixAttr);
				PixAttr.Dispose();
				LogoFrame++;
			}
			// The dirty area has a fixed height of 75 px rather than the frame height.
			AddBadRect(new Rectangle(x,0,width, 75));
			g.Dispose();
		}

		/// <summary>
		/// Copies one area of Offbmp to the same place on screen at once. Timer code leaves this to
		/// FPS_Tick, but the blocking animations call it themselves because no timer tick runs
		/// while they sleep.
		/// </summary>
		private void DrawNew(Rectangle NewRect)
		{
			Graphics g = this.CreateGraphics();	//device context

			//Draw invalidated rect
			g.DrawImage(Offbmp, NewRect, NewRect.Location.X, NewRect.Location.Y, NewRect.Width, NewRect.Height, GraphicsUnit.Pixel, new ImageAttributes());

			//Graphics cleanup
			g.Dispose();
			g = null;
		}

		/// <summary>
		/// Only records the press. On the menu it marks and highlights the button under the stylus.
		/// In game it snapshots each touched row and column strip from Offbmp, records the tap
		/// point, flags taps on exit and on the star strips, and stops the game loop until MouseUp.
		/// </summary>
		private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(MainMenu)
			{
				Graphics gx;

				// Hit areas span x 56 to 180, narrower than the highlight copied from BackP, which
				// spans x 50 to 187.
				if(e.X >=56 && e.X <=180 && e.Y>=96 && e.Y <=120)
				{
					BStart = true;
					gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(BackP,new Rectangle(50,88,138,39),50,88,138,39,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					AddBadRect(new Rectangle(50,88,138,39));
				}
				if(e.X >=56 && e.X <=180 && e.Y>=180 && e.Y <=200)
				{
					BHow = true;
					gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(BackP,new Rectangle(50,166,138,39),50,166,138,39,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					AddBadRect(new Rectangle(50,166,138,39));
				}	
				if(e.X >=56 && e.X <=180 && e.Y>=250 && e.Y <=270)
				{
					BExit = true;
					gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(BackP,new Rectangle(50,242,138,39),50,242,138,39,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					AddBadRect(new Rectangle(50,242,138,39));
				}
			}
			if(InGame)
			{
				Graphics gx;
				// Row and column tests are separate ifs, so a grid tap sets one row flag and one
				// column flag and snapshots both strips.
				if(e.X > Row1.Left && e.X < Row1.Right && e.Y > Row1.Top && e.Y < Row1.Bottom)
				{
					InRow1 = true;
					TapX = e.X;
					// The strip is copied from the screen image, not from the board data;
					// MouseMove shifts these pixels for the preview.
					gx = Graphics.FromImage(Rowbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,150,30),Row1.Left,Row1.Top,Row1.Width, Row1.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Row2.Left && e.X < Row2.Right && e.Y > Row2.Top && e.Y < Row2.Bottom)
				{
					InRow2 = true;
					TapX = e.X;
					gx = Graphics.FromImage(Rowbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,150,30),Row2.Left,Row2.Top,Row2.Width, Row2.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Row3.Left && e.X < Row3.Right && e.Y > Row3.Top && e.Y < Row3.Bottom)
				{
					InRow3 = true;
					TapX = e.X;
					gx = Graphics.FromImage(Rowbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,150,30),Row3.Left,Row3.Top,Row3.Width, Row3.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Row4.Left && e.X < Row4.Right && e.Y > Row4.Top && e.Y < Row4.Bottom)
				{
					InRow4 = true;
					TapX = e.X;
					gx = Graphics.FromImage(Rowbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,150,30),Row4.Left,Row4.Top,Row4.Width, Row4.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Row5.Left && e.X < Row5.Right && e.Y > Row5.Top && e.Y < Row5.Bottom)
				{
					InRow5 = true;
					TapX = e.X;
					gx = Graphics.FromImage(Rowbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,150,30),Row5.Left,Row5.Top,Row5.Width, Row5.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
			
				if(e.X > Column1.Left && e.X < Column1.Right && e.Y > Column1.Top && e.Y < Column1.Bottom)
				{
					InColumn1 = true;
					TapY = e.Y;
					gx = Graphics.FromImage(Colbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,30,150),Column1.Left,Column1.Top,Column1.Width, Column1.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Column2.Left && e.X < Column2.Right && e.Y > Column2.Top && e.Y < Column2.Bottom)
				{
					InColumn2 = true;
					TapY = e.Y;
					gx = Graphics.FromImage(Colbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,30,150),Column2.Left,Column2.Top,Column2.Width, Column2.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Column3.Left && e.X < Column3.Right && e.Y > Column3.Top && e.Y < Column3.Bottom)
				{
					InColumn3 = true;
					TapY = e.Y;
					gx = Graphics.FromImage(Colbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,30,150),Column3.Left,Column3.Top,Column3.Width, Column3.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Column4.Left && e.X < Column4.Right && e.Y > Column4.Top && e.Y < Column4.Bottom)
				{
					InColumn4 = true;
					TapY = e.Y;
					gx = Graphics.FromImage(Colbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,30,150),Column4.Left,Column4.Top,Column4.Width, Column4.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
				if(e.X > Column5.Left && e.X < Column5.Right && e.Y > Column5.Top && e.Y < Column5.Bottom)
				{
					InColumn5 = true;
					TapY = e.Y;
					gx = Graphics.FromImage(Colbmp);
					gx.DrawImage(Offbmp,new Rectangle(0,0,30,150),Column5.Left,Column5.Top,Column5.Width, Column5.Height,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
				}
	
				if(e.X > ExitRect.X && e.X < ExitRect.Right && e.Y > ExitRect.Top && e.Y < ExitRect.Bottom)
				{
					InExit = true;
				}
				if(e.X > StarRectLeft.X && e.X < StarRectLeft.Right && e.Y > StarRectLeft.Top && e.Y < StarRectLeft.Bottom)
				{
					InBuyStar = true;
				}
				if(e.X > StarRectRight.X && e.X < StarRectRight.Right && e.Y > StarRectRight.Top && e.Y < StarRectRight.Bottom)
				{
					InUseStar = true;
				}

				// Runs for every in-game press, even outside the grid, so any tap pauses the loop
				// until MouseUp restarts it. KeyBall must start false so MouseUp can tell whether
				// this press produced a clear.
				GameLoop.Enabled = false;	//Stop the game loop
				KeyBall = false;
			}
		}

		/// <summary>
		/// Grows the dirty area to cover AddRect. BadRect restarts as the empty rectangle at (0,0),
		/// and Union does not skip empty rectangles, so the result always reaches the origin:
		/// adding (45,135,150,30) to (0,0,0,0) gives (0,0,195,165).
		/// </summary>
		private void AddBadRect(Rectangle AddRect)
		{
			BadRect = Rectangle.Union(BadRect,AddRect);
		}

		/// <summary>
		/// In game it first advances the lives bar, then copies the dirty area to the screen and
		/// empties it. Spectrum is replaced by a copy shifted 2 px and the old bitmap is freed, so
		/// only one copy is kept. The strip at y 70 is restored from GameBack across the full 240
		/// px before Lives*30 px of Spectrum is drawn; with 3 lives that is 90 px.
		/// </summary>
		private void FPS_Tick(object sender, System.EventArgs e)
		{
			if(InGame)
			{
				Bitmap OldSpectrum = Spectrum;
				Spectrum = GraphOperations.DragRow(Spectrum.Width, Spectrum.Height, -2, Spectrum);
				OldSpectrum.Dispose();
				Graphics gx = Graphics.FromImage(Offbmp);
				gx.DrawImage(GameBack, new Rectangle(0,70,240,30), 0,70,240,30, GraphicsUnit.Pixel, new ImageAttributes());
				gx.DrawImage(Spectrum, new Rectangle(0,70,Lives*30, 30), 0,0, Lives*30, 30, GraphicsUnit.Pixel, new ImageAttributes());
				AddBadRect(new Rectangle(0,70,Lives*30, 30));
				gx.Dispose();
			}
			//see DrawNew(Rectangle NewRect)
			DrawNew(BadRect);
			// Emptied after every flush so the next tick copies only changes made since.
			BadRect = new Rectangle(0,0,0,0);
		}

		/// <summary>
		/// Ends a press. On the menu it restores any pressed button from Back and clears its flag.
		/// In game it blanks the cells ArrayX marks, keeps the dragged layout only if something was
		/// blanked, redraws the board, resets all drag state and restarts the game loop on a
		/// clearing pass.
		/// </summary>
		private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(MainMenu)
			{
				Graphics gx;
				
				if(BStart == true)
				{
					gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(Back,new Rectangle(50,88,138,39),50,88,138,39,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					AddBadRect(new Rectangle(50,88,138,39));
					BStart = false;
				}
				if(BHow == true)
				{
					gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(Back,new Rectangle(50,166,138,39),50,166,138,39,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					AddBadRect(new Rectangle(50,166,138,39));
					BHow = false;
				}
				if(BExit == true)
				{
					gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(Back,new Rectangle(50,242,138,39),50,242,138,39,GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					AddBadRect(new Rectangle(50,242,138,39));
					BExit = false;
				}
			}
			if(InGame)
			{
				// Blanks are written into TimeMArray, which still holds the last preview written
				// by MouseMove.
				ToDel = Game.ArrayX();	//see if there are atleast 3 Minic's that match in line
			
				for (int iCol=0; iCol <= Game.Columns ; iCol++)	//If in row or column stored in the 2D array,
				{												//clear the Minic location,
					for (int iRow=0; iRow <= Game.Rows ; iRow++)//adding 1 point to the score.
					{											//If there is atleast 1 Minic that needs to be
						if (ToDel[iCol,iRow]==1)				//removed, set KeyBall.
						{ Game.TimeMArray[iCol, iRow] = new Minic(iCol, iRow, 0);
							KeyBall = true;
							ScoreAdd++;
						}
					}
				}
				if(KeyBall)
				{
					// After this assignment both fields share one array; the clone below separates
					// them again. With no blanked cell the board keeps its layout from before the
					// press and the clone discards the preview, so a drag that clears nothing
					// springs back.
					Game.MinicsArray = Game.TimeMArray;	//copy 2D array to Game's array
				}
			
				OneRow.Initialize();	//reset OneRow array
				Game.TimeMArray = (Minic[,]) Game.MinicsArray.Clone(); //Copy back

				Graphics gx = Graphics.FromImage(Offbmp);
				// Redrawing the committed board covers the shifted preview strips left in Offbmp.
				Game.Draw(gx);

				AddBadRect(new Rectangle(0,0,240,320));

				InRow1 = false;
				InRow2 = false;
				InRow3 = false;
				InRow4 = false;
				InRow5 = false;
				InColumn1 = false;
				InColumn2 = false;
				InColumn3 = false;
				InColumn4 = false;
				InColumn5 = false;
				// Rowbmp is replaced with a new empty bitmap; Colbmp is kept and overwritten at
				// the next press.
				Rowbmp.Dispose();
				Rowbmp = new Bitmap(150,30);
				FirstMove = true;
				DragX = 0;
				DragY = 0;

				// Setting FirstLoop after enabling is enough, because no tick can run until this
				// handler returns.
				GameLoop.Enabled = true; //Start game loop, to remove and drop/slide Minics

				FirstLoop = true;

				// Example: a Score of 99,999,998 with ScoreAdd 5 becomes 100,000,003 and wraps to
				// 3 below; the total is redrawn only when points were added.
				Score += ScoreAdd;
				// The points of a release wrap and show as those of the game loop do.
				if(Score >= 100000000)
					Score -= 100000000;
				if(ScoreAdd != 0)
					Scores.Draw(gx, Score);
				ScoreAdd = 0;
				gx.Dispose();
			}	
		}
	
		/// <summary>
		/// Acts on flags set at MouseDown, so BStart, BHow, BExit, InExit, InBuyStar and InUseStar
		/// must still be set when Click is raised. Starting a game sets InGame, and the in-game
		/// block then runs in the same call, but none of its flags are set yet.
		/// </summary>
		protected override void OnClick( EventArgs e )
		{
			if(MainMenu)
			{
				if(BStart == true)
				{
					// The logo timer stops before the game screen is drawn; otherwise its next
					// tick would paint the logo over the game.
					LogoTimer.Enabled = false;
					GameLoop.Enabled = true;
					MainMenu = false;
					Graphics gx = Graphics.FromImage(Offbmp);
					gx.DrawImage(GameBack,0,0);
					Game.Draw(gx);	//Draws the Game Board
					gx.Dispose();
					AddBadRect(new Rectangle(0,0,240,320));
					InGame = true;
				}
				if(BHow == true)
				{
					// Shown modeless, so the menu stays active behind it.
					Minizzles_v02.HowToPlay w = new Minizzles_v02.HowToPlay();
					w.Show();
				}
				if(BExit == true)
				{
					Application.Exit();
				}
			}
			if(InGame)
			{
				if(InExit == true)						//Check if clicked in Exit 
				{
					InExit = false;
					// The game-over animation runs before the form is disposed and the application
					// exits.
					GameOver();
					this.Dispose(true);
					Application.Exit();
				}
				if(InBuyStar == true)					//Check if clicked in BuyStar
				{
					InBuyStar = false;
					// Each star costs 300 points; with less, nothing is charged and nothing is
					// redrawn.
					if(Score >= 300)	//Check if there is enough in Score
					{
						Graphics gx = Graphics.FromImage(Offbmp);
						Score -= 300;	//Score charge
						Lives++;	//A life was given

						gx.DrawImage(GameBack, 0,0);
						Scores.Initialize();
						Scores.Draw(gx, Score);
						Game.Draw(gx);				//Draws the Game Board
						gx.Dispose();
					}
					// Checked after every buy tap, whether or not it succeeded. Only a purchase
					// raises Lives, so this fires when the ninth star is bought.
					if(Lives > 8)
					{
						Bitmap win = GraphOperations.LoadBitmap("WIN.jpg");
						Graphics g = Graphics.FromImage(Offbmp);
						g.DrawImage(win,0,0);
						AddBadRect(new Rectangle(0,0,240,320));
						DrawNew(BadRect);
						// Blocks the UI thread for 4 s, so no timer ticks and the WIN image stays
						// on screen.
						Thread.Sleep(4000);
						// The 300 is added back before the total is passed to TopScore.
						Score += 300;
						Minizzles_v02.TopScore top = new Minizzles_v02.TopScore(Score);
						// The form leaves Maximized while the modal dialog is open and is
						// maximized again after it closes.
						this.WindowState = FormWindowState.Normal;
						top.ShowDialog();
						top.Dispose();
						this.Show();
						this.Focus();
						this.WindowState = FormWindowState.Maximized;
					
						// Invalidate only queues a full repaint from Offbmp; it runs after this
						// handler returns, by which time the menu background below is already in
						// Offbmp.
						this.Invalidate();
						g.DrawImage(Back, 0,0);
						g.Dispose();
						win.Dispose();
						AddBadRect(new Rectangle(0,0,240,320));

						// Returns to the menu with the same reset as the game-over path: loop
						// stopped, logo restarted, 3 lives and score 0.
						GameLoop.Enabled = false;
						LogoTimer.Enabled = true;
						InGame = false;
						MainMenu = true;
						Lives = 3;
						Score = 0;
					}
				}
				if(InUseStar == true)					//Check if clicked in UseStar
				{
					InUseStar = false;
					// A tap on the use strip with no stars left ends the game instead.
					if(Lives >= 1)						//Check if there is atleast 1 star
					{
						Lives--;	//Life charge

						//Animation
						Bitmap Fon = new Bitmap(240,320);	//Off-screen bitmap
						Bitmap b1 = GraphOperations.LoadBitmap("Nuke1.jpg");
						Bitmap b2 = GraphOperations.LoadBitmap("Nuke2.jpg");

						Graphics gx = Graphics.FromImage(Offbmp);
			
						Graphics g = Graphics.FromImage(Fon);
						g.DrawImage(Offbmp, 0,0);

						ImageAttributes PixAttr = new ImageAttributes();
						// The colour key taken from b1 is used for both images.
						PixAttr.SetColorKey(b1.GetPixel(1,1),b1.GetPixel(1,1));

						gx.DrawImage(Fon, 0,0);
						// Twelve frames alternate b2 and b1 in squares growing by 10 px, all
						// centred on (120,210), the centre of the grid: 105 + 30/2 = 120 and 195 +
						// 30/2 = 210. Each square contains the one before, so flushing only the
						// new square also clears the old frame from the screen. Every frame is
						// flushed at once and followed by a 40 ms sleep, about half a second in
						// all.
						gx.DrawImage(b2, new Rectangle(105,195,30,30), 0,0,b2.Width,b2.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(105,195,30,30));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b1, new Rectangle(100,190,40,40), 0,0,b1.Width,b1.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(100,190,40,40));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b2, new Rectangle(95,185,50,50), 0,0,b2.Width,b2.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(95,185,50,50));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b1, new Rectangle(90,180,60,60), 0,0,b1.Width,b1.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(90,180,60,60));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b2, new Rectangle(85,175,70,70), 0,0,b2.Width,b2.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(85,175,70,70));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b1, new Rectangle(80,170,80,80), 0,0,b1.Width,b1.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(80,170,80,80));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b2, new Rectangle(75,165,90,90), 0,0,b2.Width,b2.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(75,165,90,90));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b1, new Rectangle(70,160,100,100), 0,0,b1.Width,b1.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(70,160,100,100));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b2, new Rectangle(65,155,110,110), 0,0,b2.Width,b2.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(65,155,110,110));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b1, new Rectangle(60,150,120,120), 0,0,b1.Width,b1.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(60,150,120,120));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b2, new Rectangle(55,145,130,130), 0,0,b2.Width,b2.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(55,145,130,130));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						gx.DrawImage(Fon, 0,0);
						gx.DrawImage(b1, new Rectangle(50,140,140,140), 0,0,b1.Width,b1.Height,GraphicsUnit.Pixel, PixAttr);
						AddBadRect(new Rectangle(50,140,140,140));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						System.Threading.Thread.Sleep(40);

						// The last frame is wiped, and a new GameBoard replaces every piece on the
						// board.
						gx.DrawImage(Fon, 0,0);

						Game = new GameBoard();

						Game.Draw(gx);	//Draws the Game Board
						AddBadRect(new Rectangle(0,0,240,320));
						DrawNew(BadRect);
						BadRect = new Rectangle(0,0,0,0);
						b1.Dispose();
						b2.Dispose();
						PixAttr.Dispose();
						g.Dispose();
						Fon.Dispose();
						gx.Dispose();
					}
					else							//If there is no stars,
					{								//end the game
						GameOver();
						Graphics gx = Graphics.FromImage(Offbmp);
						gx.DrawImage(Back,0,0);
						gx.Dispose();
						AddBadRect(new Rectangle(0,0,240,320));

						// Same return to the menu as the win path: loop stopped, logo restarted, 3
						// lives and score 0.
						GameLoop.Enabled = false;
						LogoTimer.Enabled = true;
						InGame = false;
						MainMenu = true;
						Lives = 3;
						Score = 0;
					}
				}
			}
		}
	
		/// <summary>
		/// Each move rebuilds the dragged line from the committed board. A shift is therefore
		/// always measured from the tap point and never adds up across move events. A move with
		/// no button down, as a mouse sends while it hovers, is not a drag.
		/// </summary>
		private void Form1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(InGame && e.Button != MouseButtons.None)
			{
				// Rebuilding from MinicsArray is what keeps shifts from adding up; the selected
				// line is then written over this fresh copy.
				Game.TimeMArray = (Minic[,]) Game.MinicsArray.Clone();

				if(FirstMove == true)
				{
					DragX = TapX - e.X;
					DragY = TapY - e.Y;
					if(Math.Abs(DragX) > Math.Abs(DragY))	//if X dist > Y dist,
					{										//Drag only rows
						InColumn1 = false;
						InColumn2 = false;
						InColumn3 = false;
						InColumn4 = false;
						InColumn5 = false;
					}
					if(Math.Abs(DragX) <= Math.Abs(DragY))	//if X dist <= Y dist,
					{										//Drag only columns
						InRow1 = false;
						InRow2 = false;
						InRow3 = false;
						InRow4 = false;
						InRow5 = false;
					}
				}
				if(InRow1)	//if InRow1 is true,
				{			//Drag a row 1 time on every move call
					// DragX is positive when the stylus is left of the tap point.
					DragX = TapX - e.X;	//Movement distance
					Bitmap Strip = new Bitmap(Row1.Width,Row1.Height);	//Minics row with Highlighted color
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Rowbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					// The whole snapshot is shifted by DragX pixels and drawn over the row in
					// Offbmp.
					Bitmap Dragged = GraphOperations.DragRow(Strip.Width, Strip.Height, DragX, Strip);
					g.DrawImage(Dragged, Row1, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();

					// The pixel offset is rounded to whole 30 px cells, and Math.Round sends
					// halves to the even number: 50 px gives 1.67 and so 2 cells, 45 px gives 1.5
					// and so 2, and 75 px gives 2.5 and so 2.
					int distx = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX)/30,0));	//Round coordinate to 30

					//We'll check direction

					for(int i = 0; i <= Game.Columns; i++)
					{
						// The row index is the second index of MinicsArray; the first is the
						// column.
						OneRow[i] = Game.MinicsArray[i,0];		//we need row "to move"
					}

					// A positive count calls DragRowOnce with (false, true) and a negative count
					// with (true, false), once per cell.
					if(distx > 0)	//Check Direction (true for every checking point)
					{
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);	//Drag "RightRow"
						}
					}
					if(distx < 0)
					{
						distx *= -1;	//Cond. prep.
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);	//Drag "LeftRow"
						}
					}


					// Only TimeMArray changes here; MinicsArray keeps the layout from before the
					// press until MouseUp decides.
					for(int i = 0; i <= Game.Columns; i++)	//Put the ready row in the "TimeArray" (temp array)
					{
						Game.TimeMArray[i,0] = OneRow[i];
					}
					OneRow.Initialize();	//Clear the OneRow
					AddBadRect(Row1);	//Add invalidated rect.
				}
				// Same steps as the first row, for board row index 1.
				if(InRow2)
				{
					DragX = TapX - e.X;
					Bitmap Strip = new Bitmap(Row2.Width,Row2.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Rowbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragRow(Strip.Width, Strip.Height, DragX, Strip);
					g.DrawImage(Dragged, Row2, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();
					//actually the same 
					int distx = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX)/30,0));
					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[i,1];
					}

					if(distx > 0)
					{
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(distx < 0)
					{
						distx *= -1;
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[i,1] = OneRow[i];
					}
					AddBadRect(Row2);
				}
				if(InRow3)
				{
					DragX = TapX - e.X;
					Bitmap Strip = new Bitmap(Row3.Width,Row3.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Rowbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragRow(Strip.Width, Strip.Height, DragX, Strip);
					g.DrawImage(Dragged, Row3, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();
					//actually the same
					int distx = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX)/30));
					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[i,2];
					}

					if(distx > 0)
					{
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(distx < 0)
					{
						distx *= -1;
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[i,2] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Row3);
					DragX = 0;
				}
				if(InRow4)
				{
					DragX = TapX - e.X;
					Bitmap Strip = new Bitmap(Row4.Width,Row4.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Rowbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragRow(Strip.Width, Strip.Height, DragX, Strip);
					g.DrawImage(Dragged, Row4, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();
					//actually the same
					int distx = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX)/30));
					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[i,3];
					}

					if(distx > 0)
					{
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(distx < 0)
					{
						distx *= -1;
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[i,3] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Row4);
					DragX = 0;
				}
				if(InRow5)
				{
					DragX = TapX - e.X;
					Bitmap Strip = new Bitmap(Row5.Width,Row5.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Rowbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragRow(Strip.Width, Strip.Height, DragX, Strip);
					g.DrawImage(Dragged, Row5, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();
					//actually the same
					int distx = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX)/30));
					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[i,4];
					}

					if(distx > 0)
					{
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(distx < 0)
					{
						distx *= -1;
						for(int i = 1; i <= distx; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[i,4] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Row5);
					DragX = 0;
				}


				// Columns use the same DragRowOnce as rows, on a line read from the first index of
				// MinicsArray; DragY is positive when the stylus is above the tap point.
				if(InColumn1)				//Column 1
				{
					DragY = TapY - e.Y;
					Bitmap Strip = new Bitmap(Column1.Width,Column1.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Colbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					// The snapshot is shifted vertically by DragY pixels; the cell count below
					// uses the same rounding as the rows.
					Bitmap Dragged = GraphOperations.DragColumn(Strip.Width, Strip.Height, DragY, Strip);
					g.DrawImage(Dragged, Column1, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();

					int disty = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY)/30,0));

					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[0,i];		//1st make OneRow what we want it to be
					}

					if(disty > 0)
					{
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(disty < 0)
					{
						disty *= -1;
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[0,i] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Column1);
					DragY = 0;
				}
				if(InColumn2)				//Column 2
				{
					DragY = TapY - e.Y;
					Bitmap Strip = new Bitmap(Column2.Width,Column2.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Colbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragColumn(Strip.Width, Strip.Height, DragY, Strip);
					g.DrawImage(Dragged, Column2, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();

					int disty = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY)/30,0));

					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[1,i];
					}

					if(disty > 0)
					{
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(disty < 0)
					{
						disty *= -1;
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[1,i] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Column2);
					DragY = 0;
				}
				if(InColumn3)				//Column 3
				{
					DragY = TapY - e.Y;
					Bitmap Strip = new Bitmap(Column3.Width,Column3.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Colbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragColumn(Strip.Width, Strip.Height, DragY, Strip);
					g.DrawImage(Dragged, Column3, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();

					int disty = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY)/30,0));


					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[2,i];
					}

					if(disty > 0)
					{
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(disty < 0)
					{
						disty *= -1;
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[2,i] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Column3);
					DragY = 0;
				}
				if(InColumn4)				//Column 4
				{
					DragY = TapY - e.Y;
					Bitmap Strip = new Bitmap(Column4.Width,Column4.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Colbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragColumn(Strip.Width, Strip.Height, DragY, Strip);
					g.DrawImage(Dragged, Column4, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();

					int disty = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY)/30));

					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[3,i];
					}

					if(disty > 0)
					{
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(disty < 0)
					{
						disty *= -1;
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[3,i] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Column4);
					DragY = 0;
				}
				if(InColumn5)				//Column 5
				{
					DragY = TapY - e.Y;
					Bitmap Strip = new Bitmap(Column5.Width,Column5.Height);
					Graphics gx = Graphics.FromImage(Strip);
					gx.DrawImage(Colbmp,0,0);
					Graphics g = Graphics.FromImage(Offbmp);
					Bitmap Dragged = GraphOperations.DragColumn(Strip.Width, Strip.Height, DragY, Strip);
					g.DrawImage(Dragged, Column5, 0,0, Strip.Width, Strip.Height, GraphicsUnit.Pixel, new ImageAttributes());
					gx.Dispose();
					g.Dispose();
					Strip.Dispose();
					Dragged.Dispose();

					int disty = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY)/30,0));

					for(int i = 0; i <= Game.Columns; i++)
					{
						OneRow[i] = Game.MinicsArray[4,i];
					}

					if(disty > 0)
					{
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, false, true);
						}
					}
					if(disty < 0)
					{
						disty *= -1;
						for(int i = 1; i <= disty; i++)
						{
							OneRow = Game.DragRowOnce(OneRow, true, false);
						}
					}

					for(int i = 0; i <= Game.Columns; i++)
					{
						Game.TimeMArray[4,i] = OneRow[i];
					}
					OneRow.Initialize();
					AddBadRect(Column5);
					DragY = 0;
				}
				// Cleared only after every line is handled, so the axis choice above runs only on
				// the first move of a press.
				FirstMove = false;
			}
		}


		/// <summary>
		/// Takes one of two passes per 300 ms tick, chosen by FirstLoop, which is flipped at the
		/// end. The clearing pass blanks and scores the cells ArrayX marks, passes each column
		/// through EmptyLift and redraws. The refill pass gives every colour 0 cell a random colour
		/// and redraws. New colours can form new marked groups, so the passes keep alternating
		/// while the loop runs.
		/// </summary>
		private void GameLoop_Tick(object sender, System.EventArgs e)
		{
			int x, y;
			if(FirstLoop == true)
			{
				ToDel = Game.ArrayX();	//see if there are atleast 3 Minic's that match in line
			
				for (int iCol=0; iCol <= Game.Columns ; iCol++)	//If in row or column stored in the 2D array,
				{												//clear the Minic location,
					for (int iRow=0; iRow <= Game.Rows ; iRow++)//adding 1 point to the score.
					{
						if (ToDel[iCol,iRow]==1)
						{ Game.TimeMArray[iCol, iRow] = new Minic(iCol, iRow, 0);
							ScoreAdd++;
						}
					}
				}
				
				// From here MinicsArray and TimeMArray are the same array until the next MouseMove
				// or MouseUp clones it again.
				Game.MinicsArray = Game.TimeMArray;		//copy 2D array to Game's array

				OneRow.Initialize();	//reset OneRow array
				Game.TimeMArray.Initialize();



				// Each column is read from the first index, with the inner bound set by
				// Game.Columns so it fits OneRow.
				for(x = 0; x <= Game.Columns; x++)
				{
					for(y = 0; y <= Game.Columns; y++)
					{
						OneRow[y] = Game.MinicsArray[x,y];
					}
					// EmptyLift gets one column at a time, and the array it returns is written
					// back over that column.
					OneRow = Game.EmptyLift(OneRow);
					for(y = 0; y <= Game.Columns; y++)
					{
						Game.MinicsArray[x,y] = OneRow[y];
					}
				}

				Graphics gx = Graphics.FromImage(Offbmp);
			//increment scores every loop
				Score += ScoreAdd;
				if(Score >= 100000000)
					Score -= 100000000;
				if(ScoreAdd != 0)
					Scores.Draw(gx, Score);
				ScoreAdd = 0;

				Game.Draw(gx);
				gx.Dispose();

				AddBadRect(new Rectangle(0,0,240,320));
			}

			if(FirstLoop == false)	//Provides randomness for Minic creation
			{						//after deletion
				// Each new Random is seeded from the clock.
				rnd = new Random();

				int NextColor = 0;
				for (int iRow=0; iRow <= Game.Rows ; iRow++)
				{
					for (int iCol=0; iCol <= Game.Columns ; iCol++)
					{
						// Here the first index runs to Game.Rows and the second to Game.Columns.
						if(Game.MinicsArray[iRow,iCol].Color == 0)
						{
							// Next(1,9) excludes its upper bound, so new colours are 1 to 8 and
							// never the empty value 0.
							NextColor = rnd.Next(1,9);
							Game.MinicsArray[iRow,iCol] = new Minic(iRow,iCol,NextColor);
						}
					}
				}
				Graphics gx = Graphics.FromImage(Offbmp);
				Game.Draw(gx);	//Draws the Game Board
				gx.Dispose();

				AddBadRect(new Rectangle(0,0,240,320));
			}
			FirstLoop = !FirstLoop;
		}
	
		/// <summary>
		/// Draws GameOver.jpg at y 140 with its pixel (1,1) colour keyed out. It then sweeps down
		/// the screen one pixel row at a time, drawing OneLine over the row and the image back on
		/// top, so everything but the image is replaced row by row. It flushes to the screen
		/// itself, blocks throughout, and pauses 500 ms before the caller resets the game.
		/// </summary>
		private void GameOver()
		{
			Bitmap GO = GraphOperations.LoadBitmap("GameOver.jpg");
			Bitmap OneLine = new Bitmap(240,1);

			Graphics gx = Graphics.FromImage(Offbmp);
			ImageAttributes PixAttr = new ImageAttributes();
			PixAttr.SetColorKey(GO.GetPixel(1,1),GO.GetPixel(1,1));
			gx.DrawImage(GO, new Rectangle(0,140,GO.Width,GO.Height), 0,0,GO.Width,GO.Height,GraphicsUnit.Pixel, PixAttr);
			AddBadRect(new Rectangle(0,140,GO.Width,GO.Height));
			DrawNew(BadRect);

			// i runs from 0 to 320 inclusive, 321 rows. BadRect is not emptied inside the loop, so
			// each DrawNew copies the image area plus every row swept so far.
			for(int i = 0; i <= 320; i++)	//1 Pixel row animation
			{
				gx.DrawImage(OneLine, new Rectangle(0,i,240,1), 0,0,240,1,GraphicsUnit.Pixel, new ImageAttributes());	//Erase
				gx.DrawImage(GO, new Rectangle(0,140,GO.Width,GO.Height), 0,0,GO.Width,GO.Height,GraphicsUnit.Pixel, PixAttr);	//Redraw "GAME OVER"
				AddBadRect(new Rectangle(0,140,GO.Width,GO.Height));	//Invalidation
				AddBadRect(new Rectangle(0,i,240,1));
				DrawNew(BadRect);
			}
			gx.DrawImage(GO, new Rectangle(0,140,GO.Width,GO.Height), 0,0,GO.Width,GO.Height,GraphicsUnit.Pixel, PixAttr);	//Make sure
			AddBadRect(new Rectangle(0,140,GO.Width,GO.Height));
			DrawNew(BadRect);
			gx.Dispose();
			PixAttr.Dispose();
			OneLine.Dispose();
			GO.Dispose();
			System.Threading.Thread.Sleep(500);
		}
	}
}
