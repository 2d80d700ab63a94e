/* Project: Minizzles
 * Form1.cs
 * The code for the main game form.
 */

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Microsoft.WindowsCE.Forms;

namespace SmartDeviceApplication3
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Offscreen frame that all drawing goes into. OnPaint copies all of it to the screen and
		/// DrawNew copies part of it, so nothing drawn elsewhere ever appears.
		/// </summary>
		Bitmap Offbmp = null;		// BMP for offscreen graphics.
		/// <summary>
		/// Source for restoring unpressed menu buttons on MouseUp and for erasing the patch behind
		/// each logo frame.
		/// </summary>
		Bitmap Back = null;			// Background BMP.
		Bitmap Loading = null;		// Loading BMP.
		/// <summary>
		/// Pressed-button artwork. MouseDown copies a button's region from here into Offbmp, and
		/// MouseUp copies the same region back from Back.
		/// </summary>
		Bitmap BackP = null;		// Background BMP pressed.
		Bitmap GameBack = null;		// Game ROW background BMP.
		/// <summary>
		/// Snapshot of the tapped row, taken from Offbmp on MouseDown at 150x30. Every MouseMove
		/// shifts a copy of this snapshot rather than the screen, so repeated moves do not pile
		/// shifts on top of each other.
		/// </summary>
		Bitmap Rowbmp = null;		// BMP for a single row of minics.
		/// <summary>
		/// Column counterpart of Rowbmp, 30x150, filled on MouseDown when a column is tapped.
		/// </summary>
		Bitmap Colbmp = null;		// BMP for a single column of minics.
		Bitmap Spectrum = null;

		/// <summary>
		/// Hit and redraw areas for the five rows and five columns. They start as empty rectangles
		/// at the origin, and the strict comparisons in Form1_MouseDown can never match an empty
		/// one (e.X &gt; 0 and e.X &lt; 0 can't both hold). A row or column is tappable only once
		/// its rectangle has been given a size.
		/// </summary>
		Rectangle Row1 = new Rectangle(0, 0, 0, 0);
		Rectangle Row2 = new Rectangle(0, 0, 0, 0);
		Rectangle Row3 = new Rectangle(0, 0, 0, 0);
		Rectangle Row4 = new Rectangle(0, 0, 0, 0);
		Rectangle Row5 = new Rectangle(0, 0, 0, 0);
		Rectangle Column1 = new Rectangle(0, 0, 0, 0);
		Rectangle Column2 = new Rectangle(0, 0, 0, 0);
		Rectangle Column3 = new Rectangle(0, 0, 0, 0);
		Rectangle Column4 = new Rectangle(0, 0, 0, 0);
		Rectangle Column5 = new Rectangle(0, 0, 0, 0);
		/// <summary>
		/// Dirty region built up by AddBadRect. Each drawing step into Offbmp adds the area it
		/// changed, so DrawNew can copy just that part to the screen.
		/// </summary>
		Rectangle BadRect = new Rectangle(0, 0, 0, 0);

		/// <summary>
		/// Set on MouseDown when the tap falls inside the matching row or column. The first
		/// MouseMove narrows them to one axis, and MouseUp clears them all.
		/// </summary>
		bool InRow1 = false;
		bool InRow2 = false;
		bool InRow3 = false;
		bool InRow4 = false;
		bool InRow5 = false;
		bool InColumn1 = false;
		bool InColumn2 = false;
		bool InColumn3 = false;
		bool InColumn4 = false;
		bool InColumn5 = false;
		/// <summary>
		/// True until the first MouseMove after a release; that move picks whether rows or columns
		/// are dragged.
		/// </summary>
		bool FirstMove = true;
        /// <summary>
        /// Selects which half of the two-step game loop runs next. True clears, commits and lifts
        /// the board; false refills it. It flips on every tick and is forced back to true on
        /// release.
        /// </summary>
        bool FirstLoop = true;
		int Lives = 3;
		bool InExit = false;
		bool InBuyStar = false;
		bool InUseStar = false;
        bool MainMenu = true;

		/// <summary>
		/// Tap point from MouseDown; TapX is recorded only for row taps and TapY only for column
		/// taps. Drag values are the tap minus the current point, so they are positive when the
		/// stylus has moved left or up.
		/// </summary>
		int TapX = 0;
		int TapY = 0;
		int DragX = 0;
		int DragY = 0;
        /// <summary>
        /// Replaced with a new, time-seeded instance on every refill tick.
        /// </summary>
        Random rnd = null;
        int Score = 0;
        /// <summary>
        /// Counts cleared tiles since the last score update. MouseUp and GameLoop_Tick each add it
        /// to Score and reset it.
        /// </summary>
        int ScoreAdd = 0;
        Minizzles.Scores Scores = null;

		/// <summary>
		/// Exit and star areas on the game screen. MouseDown only sets the InExit, InBuyStar and
		/// InUseStar flags from them.
		/// </summary>
		Rectangle ExitRect;
		Rectangle StarRectLeft;
		Rectangle StarRectRight;

		int[] LogoState;
		/// <summary>
		/// Index of the next logo frame to draw; it wraps to 0 after the last frame.
		/// </summary>
		int LogoFrame = 0;

        /// <summary>
        /// BStart, BHow and BExit stay true while their menu button is held down. KeyBall is
        /// cleared on every tap and set on release when a deletion is found.
        /// </summary>
        bool InGame = false;
        bool BStart = false;
        bool BHow = false;
        bool KeyBall = false;
        bool BExit = false;

		public Form1()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

        /// <summary>
        /// Fires every 40 ms; each tick draws the next logo frame into Offbmp.
        /// </summary>
        private System.Windows.Forms.Timer LogoTimer;
        private Bitmap[] LogoArr;
		/// <summary>
		/// Grid returned by Game.ArrayX, where a 1 marks a cell to clear. It is indexed [x, y],
		/// like MinicsArray.
		/// </summary>
		private int[,] ToDel;

        /// <summary>
        /// Scratch line of tiles, used to shift one row or column and to lift columns. The same
        /// array is reused for every line.
        /// </summary>
        Minizzles.Minic[] OneRow;

        private System.Windows.Forms.Timer FPS;
        /// <summary>
        /// Fires every 300 ms. MouseDown disables it and MouseUp re-enables it, so the board never
        /// changes under a drag.
        /// </summary>
        private System.Windows.Forms.Timer GameLoop;
        Minizzles.GameBoard Game = null;

		/// <summary>
		/// Sets the timer intervals (40, 40 and 300 ms) and makes the form borderless, maximized
		/// and 240x320, the same size as the full-screen dirty rectangle used later. It also wires
		/// the mouse handlers that drive the whole game.
		/// </summary>
		private void InitializeComponent()
		{
            this.LogoTimer = new System.Windows.Forms.Timer();
            this.FPS = new System.Windows.Forms.Timer();
            this.GameLoop = new System.Windows.Forms.Timer();
            // 
            // LogoTimer
            // 
            this.LogoTimer.Interval = 40;
            this.LogoTimer.Tick += new System.EventHandler(this.LogoTimer_Tick);
            // 
            // FPS
            // 
            this.FPS.Interval = 40;
            this.FPS.Tick += new System.EventHandler(this.FPS_Tick);
            // 
            // GameLoop
            // 
            this.GameLoop.Interval = 300;
            this.GameLoop.Tick += new System.EventHandler(this.GameLoop_Tick);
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

		/// <summary>
		/// Entry point that runs the form's message loop; all game work then happens in its event
		/// handlers and timers.
		/// </summary>
		static void Main()
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Left empty so the form background is not erased before OnPaint copies Offbmp over it,
		/// which avoids a flash of background colour between the two.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{

		}

		/// <summary>
		/// Copies the whole offscreen bitmap to the form at the origin through a Graphics created
		/// here and disposed right after.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = CreateGraphics();
			g.DrawImage(Offbmp, 0, 0);
            g.Dispose();
            g = null;
		}

		/// <summary>
		/// Draws one logo frame per tick at (24, 0). It first restores that patch from Back, then
		/// draws the frame with a colour key taken from the frame's pixel (1, 1), so that colour
		/// turns transparent. Width and height come from frame 0, so every frame is drawn at that
		/// size.
		/// </summary>
		private void LogoTimer_Tick(object sender, System.EventArgs e)
		{
			int LogoX = 0;
			LogoX = 24;
			int LogoY = 0;
			LogoY = 0;
			int LogoW = 0;
			LogoW = LogoArr[0].Width;
			int LogoH = 0;
			LogoH = LogoArr[0].Height;

			Graphics gSettingLogo = Graphics.FromImage(Offbmp);

			// Example with 4 frames: ticks draw frames 0, 1, 2 and 3. On the fifth tick LogoFrame
			// is 4, so the else branch resets it, draws frame 0 and leaves LogoFrame at 1.
			if (LogoFrame < LogoArr.Length)
			{
				ImageAttributes LogoIA = new ImageAttributes();
				LogoIA.SetColorKey(LogoArr[LogoFrame].GetPixel(1, 1), LogoArr[LogoFrame].GetPixel(1, 1));

				// Erasing with the matching area of Back stops the old frame from showing through
				// the transparent parts of the new one.
				gSettingLogo.DrawImage(Back, new Rectangle(LogoX, LogoY, LogoW, LogoH), LogoX, LogoY, LogoW, LogoH, GraphicsUnit.Pixel, new ImageAttributes());
				gSettingLogo.DrawImage(LogoArr[LogoFrame], new Rectangle(LogoX, 0, LogoW, LogoH), 0, 0, LogoW, LogoH, GraphicsUnit.Pixel, LogoIA);
				LogoIA.Dispose();

				LogoFrame++;
			}
			else
			{
				LogoFrame = 0;

				ImageAttributes LogoIA = new ImageAttributes();
				LogoIA.SetColorKey(LogoArr[LogoFrame].GetPixel(1, 1), LogoArr[LogoFrame].GetPixel(1, 1));

				gSettingLogo.DrawImage(Back, new Rectangle(LogoX, LogoY, LogoW, LogoH), LogoX, LogoY, LogoW, LogoH, GraphicsUnit.Pixel, new ImageAttributes());
				gSettingLogo.DrawImage(LogoArr[LogoFrame], new Rectangle(LogoX, LogoY, LogoW, LogoH), 0, 0, LogoW, LogoH, GraphicsUnit.Pixel, LogoIA);
				LogoIA.Dispose();

				LogoFrame++;
			}

            // Marks a strip 75 pixels high at the logo's x and width as dirty, whatever LogoH is.
            AddBadRect(new Rectangle(LogoX, 0, LogoW, 75));
            gSettingLogo.Dispose();
		}

		/// <summary>
		/// Copies only NewRect from Offbmp to the same place on screen, which is less work than the
		/// full copy in OnPaint.
		/// </summary>
		private void DrawNew(Rectangle NewRect)
		{
			Graphics g = CreateGraphics();
            g.DrawImage(Offbmp, NewRect, NewRect.Location.X, NewRect.Location.Y, NewRect.Width, NewRect.Height, GraphicsUnit.Pixel, new ImageAttributes());
			g.Dispose();
            g = null;
		}

		/// <summary>
		/// Hit-tests a tap. The menu block and the game block are independent checks, so both run
		/// if MainMenu and InGame are both true.
		/// </summary>
		private void Form1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (MainMenu)
            {
                // The Start hit box is x 56–180, y 96–120, which is smaller than the pressed-image
                // area (50, 88, 138x39) drawn for it. The other two buttons follow the same
                // pattern at lower y values.
                if (e.X >= 56 && e.X <= 180 && e.Y >= 96 && e.Y <= 120)
                {
                    BStart = true;

                    Graphics g = Graphics.FromImage(Offbmp);
                    // Shows the pressed look by copying the same region from BackP into Offbmp and
                    // marking it dirty.
                    g.DrawImage(BackP, new Rectangle(50, 88, 138, 39), 50, 88, 138, 39, GraphicsUnit.Pixel, new ImageAttributes());
                    g.Dispose();
                    AddBadRect(new Rectangle(50, 88, 138, 39));
                }
                if (e.X >= 56 && e.X <= 180 && e.Y >= 180 && e.Y <= 200)
                {
                    BHow = true;

                    Graphics g = Graphics.FromImage(Offbmp);
                    g.DrawImage(BackP, new Rectangle(50, 166, 138, 39), 50, 166, 138, 39, GraphicsUnit.Pixel, new ImageAttributes());
                    g.Dispose();
                    AddBadRect(new Rectangle(50, 166, 138, 39));
                }
                if (e.X >= 56 && e.X <= 180 && e.Y >= 250 && e.Y <= 270)
                {
                    BExit = true;

                    Graphics g = Graphics.FromImage(Offbmp);
                    g.DrawImage(BackP, new Rectangle(50, 242, 138, 39), 50, 242, 138, 39, GraphicsUnit.Pixel, new ImageAttributes());
                    g.Dispose();
                    AddBadRect(new Rectangle(50, 242, 138, 39));
                }
            }

            if (InGame)
            {
                #region Row click/drags
                // Bounds are strict, so a tap on a row's edge pixel misses it. A tap where a row
                // and a column cross sets both flags, and the first MouseMove keeps only one axis.
                if (e.X > Row1.Left && e.X < Row1.Right && e.Y > Row1.Top && e.Y < Row1.Bottom)
                {
                    InRow1 = true;
                    TapX = e.X;
                    Graphics RowBack = Graphics.FromImage(Rowbmp);
                    // Takes a snapshot of the row as it is now in Offbmp, scaled into the 150x30
                    // Rowbmp. Later moves shift this snapshot.
                    RowBack.DrawImage(Offbmp, new Rectangle(0, 0, 150, 30), Row1.Left, Row1.Top, Row1.Width, Row1.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    RowBack.Dispose();
                }
                if (e.X > Row2.Left && e.X < Row2.Right && e.Y > Row2.Top && e.Y < Row2.Bottom)
                {
                    InRow2 = true;
                    TapX = e.X;
                    Graphics RowBack = Graphics.FromImage(Rowbmp);
                    RowBack.DrawImage(Offbmp, new Rectangle(0, 0, 150, 30), Row2.Left, Row2.Top, Row2.Width, Row2.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    RowBack.Dispose();
                }
                if (e.X > Row3.Left && e.X < Row3.Right && e.Y > Row3.Top && e.Y < Row3.Bottom)
                {
                    InRow3 = true;
                    TapX = e.X;
                    Graphics RowBack = Graphics.FromImage(Rowbmp);
                    RowBack.DrawImage(Offbmp, new Rectangle(0, 0, 150, 30), Row3.Left, Row3.Top, Row3.Width, Row3.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    RowBack.Dispose();
                }
                if (e.X > Row4.Left && e.X < Row4.Right && e.Y > Row4.Top && e.Y < Row4.Bottom)
                {
                    InRow4 = true;
                    TapX = e.X;
                    Graphics RowBack = Graphics.FromImage(Rowbmp);
                    RowBack.DrawImage(Offbmp, new Rectangle(0, 0, 150, 30), Row4.Left, Row4.Top, Row4.Width, Row4.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    RowBack.Dispose();
                }
                if (e.X > Row5.Left && e.X < Row5.Right && e.Y > Row5.Top && e.Y < Row5.Bottom)
                {
                    InRow5 = true;
                    TapX = e.X;
                    Graphics RowBack = Graphics.FromImage(Rowbmp);
                    RowBack.DrawImage(Offbmp, new Rectangle(0, 0, 150, 30), Row5.Left, Row5.Top, Row5.Width, Row5.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    RowBack.Dispose();
                }
                #endregion

                #region Col click/drags
                // Columns mirror rows, but they record TapY and take their snapshot into the
                // 30x150 Colbmp.
                if (e.X > Column1.Left && e.X < Column1.Right && e.Y > Column1.Top && e.Y < Column1.Bottom)
                {
                    InColumn1 = true;
                    TapY = e.Y;
                    Graphics ColBack = Graphics.FromImage(Colbmp);
                    ColBack.DrawImage(Offbmp, new Rectangle(0, 0, 30, 150), Column1.Left, Column1.Top, Column1.Width, Column1.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    ColBack.Dispose();
                }
                if (e.X > Column2.Left && e.X < Column2.Right && e.Y > Column2.Top && e.Y < Column2.Bottom)
                {
                    InColumn2 = true;
                    TapY = e.Y;
                    Graphics ColBack = Graphics.FromImage(Colbmp);
                    ColBack.DrawImage(Offbmp, new Rectangle(0, 0, 30, 150), Column2.Left, Column2.Top, Column2.Width, Column2.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    ColBack.Dispose();
                }
                if (e.X > Column3.Left && e.X < Column3.Right && e.Y > Column3.Top && e.Y < Column3.Bottom)
                {
                    InColumn3 = true;
                    TapY = e.Y;
                    Graphics ColBack = Graphics.FromImage(Colbmp);
                    ColBack.DrawImage(Offbmp, new Rectangle(0, 0, 30, 150), Column3.Left, Column3.Top, Column3.Width, Column3.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    ColBack.Dispose();
                }
                if (e.X > Column4.Left && e.X < Column4.Right && e.Y > Column4.Top && e.Y < Column4.Bottom)
                {
                    InColumn4 = true;
                    TapY = e.Y;
                    Graphics ColBack = Graphics.FromImage(Colbmp);
                    ColBack.DrawImage(Offbmp, new Rectangle(0, 0, 30, 150), Column4.Left, Column4.Top, Column4.Width, Column4.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    ColBack.Dispose();
                }
                if (e.X > Column5.Left && e.X < Column5.Right && e.Y > Column5.Top && e.Y < Column5.Bottom)
                {
                    InColumn5 = true;
                    TapY = e.Y;
                    Graphics ColBack = Graphics.FromImage(Colbmp);
                    ColBack.DrawImage(Offbmp, new Rectangle(0, 0, 30, 150), Column5.Left, Column5.Top, Column5.Width, Column5.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    ColBack.Dispose();
                }
                #endregion

                #region Other clicks
                // These taps only set flags for later handling; no drawing happens here.
                if (e.X > ExitRect.X && e.X < ExitRect.Right && e.Y > ExitRect.Top && e.Y < ExitRect.Bottom)
                {
                    InExit = true;
                }
                if (e.X > StarRectLeft.X && e.X < StarRectLeft.Right && e.Y > StarRectLeft.Top && e.Y < StarRectLeft.Bottom)
                {
                    InBuyStar = true;
                }
                if (e.X > StarRectRight.X && e.X < StarRectRight.Right && e.Y > StarRectRight.Top && e.Y < StarRectRight.Bottom)
                {
                    InUseStar = true;
                }
                #endregion

                // Stopping the game loop for the whole press means no clear, lift or refill can
                // happen mid-drag. KeyBall is reset so each release starts with no deletion found.
                GameLoop.Enabled = false;
                KeyBall = false;
            }
		}

		/// <summary>
		/// Grows the dirty region to cover AddRect. Because BadRect starts as (0,0,0,0), the union
		/// always includes the origin: adding (50,88,138,39) gives (0,0,188,127).
		/// </summary>
		private void AddBadRect(Rectangle AddRect)
		{
			BadRect = Rectangle.Union(BadRect, AddRect);
		}

		/// <summary>
		/// On release, restores any pressed menu button. In game, it commits the drag only if that
		/// drag produced a deletion, then redraws the board, resets the drag state and restarts the
		/// game loop.
		/// </summary>
		private void Form1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (MainMenu)
            {
                // Each pressed flag restores its button area from Back and clears itself, so only
                // buttons set by MouseDown are touched.
                if (BStart)
                {
                    Graphics g = Graphics.FromImage(Offbmp);
                    g.DrawImage(Back, new Rectangle(50, 88, 138, 39), 50, 88, 138, 39, GraphicsUnit.Pixel, new ImageAttributes());
                    g.Dispose();
                    AddBadRect(new Rectangle(50, 88, 138, 39));

                    BStart = false;
                }
                if (BHow)
                {
                    Graphics g = Graphics.FromImage(Offbmp);
                    g.DrawImage(Back, new Rectangle(50, 166, 138, 39), 50, 166, 138, 39, GraphicsUnit.Pixel, new ImageAttributes());
                    g.Dispose();
                    AddBadRect(new Rectangle(50, 166, 138, 39));

                    BHow = false;
                }
                if (BExit)
                {
                    Graphics g = Graphics.FromImage(Offbmp);
                    g.DrawImage(Back, new Rectangle(50, 242, 138, 39), 50, 242, 138, 39, GraphicsUnit.Pixel, new ImageAttributes());
                    g.Dispose();
                    AddBadRect(new Rectangle(50, 242, 138, 39));

                    BExit = false;
                }
            }

            if (InGame)
            {
                #region Checks for deletions.
                // The new 5x5 array is replaced straight away by ArrayX's result, so ToDel ends up
                // with whatever size ArrayX returns.
                ToDel = new int[5, 5];
                ToDel = Game.ArrayX();

                // The bounds are inclusive, so Game.Columns and Game.Rows act as last indices, for
                // example 4 on a 5x5 board.
                for (int x = 0; x <= Game.Columns; x++)
                {
                    for (int y = 0; y <= Game.Rows; y++)
                    {
                        if (ToDel[x, y] == 1)
                        {
                            // A marked cell becomes a tile of colour 0, which is the value the
                            // refill tick looks for.
                            Game.TimeMArray[x, y] = new Minizzles.Minic(x, y, 0);
                            KeyBall = true;
                            ScoreAdd++;
                        }
                    }
                }
                // The dragged layout in TimeMArray becomes the real board only when at least one
                // cell was cleared. Otherwise MinicsArray keeps the pre-drag layout, and the
                // re-clone below throws the shift away, so the line snaps back.
                if (KeyBall)
                {
                    // After this assignment both fields refer to the same array; the Clone below
                    // separates them again.
                    Game.MinicsArray = Game.TimeMArray;
                }
                #endregion

                #region Reset things.
                OneRow.Initialize();
                // A fresh copy for the next drag to write into, leaving MinicsArray as the base
                // that each move starts from.
                Game.TimeMArray = (Minizzles.Minic[,]) Game.MinicsArray.Clone();

                Graphics gBack = Graphics.FromImage(Offbmp);
                Game.Draw(gBack);
                // The whole 240x320 screen is marked dirty because Game.Draw repaints the full
                // board into Offbmp.
                AddBadRect(new Rectangle(0, 0, 240, 320));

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

                // A fresh blank Rowbmp, so the next row tap's snapshot starts clean.
                Rowbmp.Dispose();
                Rowbmp = new Bitmap(150, 30);

                FirstMove = true;
                DragX = 0;
                DragY = 0;
                // Restarting with FirstLoop set to true makes the next tick run the clear-and-lift
                // pass before any refill.
                GameLoop.Enabled = true;
                FirstLoop = true;
                // ScoreAdd counts one point per cleared tile. It is added here, wrapped and drawn
                // as the game loop does, and reset so the game loop does not count it again.
                Score += ScoreAdd;
                // The score wraps at 100000000: 99999998 plus 5 is 100000003, and subtracting
                // 100000000 leaves 3.
                if (Score >= 100000000)
                {
                    Score -= 100000000;
                }
                if (ScoreAdd != 0)
                {
                    Scores.Draw(gBack, Score);
                }
                ScoreAdd = 0;
                gBack.Dispose();
                #endregion
            }
		}

		/// <summary>
		/// Computes and shows a drag. Each call restarts TimeMArray from MinicsArray and applies
		/// the full offset from the tap point, so the result depends only on where the stylus is
		/// now, not on earlier moves.
		/// </summary>
		private void Form1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (InGame)
            {
                Game.TimeMArray = (Minizzles.Minic[,])Game.MinicsArray.Clone();
                if (FirstMove)
                {
                    DragX = TapX - e.X;
                    DragY = TapY - e.Y;
                    // The axis is chosen once, on the first move, by the larger displacement, and
                    // ties go to columns. Example: a tap at (100,100) and a first move to (90,95)
                    // give DragX 10 and DragY 5, so only the row flags survive.
                    if (Math.Abs(DragX) > Math.Abs(DragY))
                    {
                        InColumn1 = false;
                        InColumn2 = false;
                        InColumn3 = false;
                        InColumn4 = false;
                        InColumn5 = false;
                    }
                    if (Math.Abs(DragX) <= Math.Abs(DragY))
                    {
                        InRow1 = false;
                        InRow2 = false;
                        InRow3 = false;
                        InRow4 = false;
                        InRow5 = false;
                    }
                }

                #region Go drag the row(s)
                if (InRow1)
                {
                    // A positive DragX means the stylus is now left of the tap point.
                    DragX = TapX - e.X;

                    // A temporary copy of the snapshot at the row's own size. DragRow returns the
                    // shifted image, which is drawn over the row's rectangle in Offbmp.
                    Bitmap DragBMP = new Bitmap(Row1.Width, Row1.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Rowbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragRow(DragBMP.Width, DragBMP.Height, DragX, DragBMP);
                    bg.DrawImage(DraggedBMP, Row1, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();
                    
                    #region Process the row.
                    int tileOffset = 0;
                    // Converts the pixel drag into whole 30-pixel tiles. Math.Round sends halves
                    // to the even number: 60 px gives 2, 45 px (1.5) gives 2, 15 px (0.5) gives 0,
                    // and -75 px (-2.5) gives -2.
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX) / 30, 0));

                    // The board is indexed [column, row], so row 0 is MinicsArray[col, 0] for each
                    // column from 0 to Game.Columns.
                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[col, 0];
                    }

                    // DragRowOnce is called once per tile of offset. Positive offsets pass (false,
                    // true) and negative ones pass (true, false), with the count taken from the
                    // magnitude.
                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    // Only TimeMArray gets the shifted row. MinicsArray stays the pre-drag base
                    // until MouseUp decides whether to commit.
                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[col, 0] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Row1);
                }
                // Rows 2 to 5 repeat the row-1 steps with their own rectangle, writing to row
                // index 1 to 4 of TimeMArray.
                if (InRow2)
                {
                    DragX = TapX - e.X;

                    Bitmap DragBMP = new Bitmap(Row2.Width, Row2.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Rowbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragRow(DragBMP.Width, DragBMP.Height, DragX, DragBMP);
                    bg.DrawImage(DraggedBMP, Row2, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the row.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[col, 1];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[col, 1] = OneRow[col];
                    }
                    #endregion

                    AddBadRect(Row2);
                }

                if (InRow3)
                {
                    DragX = TapX - e.X;

                    Bitmap DragBMP = new Bitmap(Row3.Width, Row3.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Rowbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragRow(DragBMP.Width, DragBMP.Height, DragX, DragBMP);
                    bg.DrawImage(DraggedBMP, Row3, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the row.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[col, 2];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[col, 2] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Row3);
                    DragX = 0;
                }

                if (InRow4)
                {
                    DragX = TapX - e.X;

                    Bitmap DragBMP = new Bitmap(Row4.Width, Row4.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Rowbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragRow(DragBMP.Width, DragBMP.Height, DragX, DragBMP);
                    bg.DrawImage(DraggedBMP, Row4, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the row.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[col, 3];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[col, 3] = OneRow[col];
                    }
                    #endregion

                    OneRow.Initialize();
                    AddBadRect(Row4);
                    DragX = 0;
                }

                if (InRow5)
                {
                    DragX = TapX - e.X;

                    Bitmap DragBMP = new Bitmap(Row5.Width, Row5.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Rowbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragRow(DragBMP.Width, DragBMP.Height, DragX, DragBMP);
                    bg.DrawImage(DraggedBMP, Row5, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the row.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragX) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[col, 4];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[col, 4] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Row5);
                    DragX = 0;
                }
                #endregion

                #region Go drag the column(s)
                if (InColumn1)
                {
                    // A positive DragY means the stylus is now above the tap point. The column
                    // uses DragColumn for its image and the same tile rounding as rows.
                    DragY = TapY - e.Y;

                    Bitmap DragBMP = new Bitmap(Column1.Width, Column1.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Colbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragColumn(DragBMP.Width, DragBMP.Height, DragY, DragBMP);
                    bg.DrawImage(DraggedBMP, Column1, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the column.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY) / 30, 0));

                    // Column 0 is MinicsArray[0, i]. OneRow takes its entries for i from 0 to
                    // Game.Columns and is shifted with the same DragRowOnce calls as a row.
                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[0, col];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        // The shifted column goes only into TimeMArray[0, i]; the real board waits
                        // for MouseUp.
                        Game.TimeMArray[0, col] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Column1);

                    DragY = 0;

                }
                // Columns 2 to 5 repeat the column-1 steps with their own rectangle and first
                // index 1 to 4.
                if (InColumn2)
                {
                    DragY = TapY - e.Y;

                    Bitmap DragBMP = new Bitmap(Column2.Width, Column2.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Colbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragColumn(DragBMP.Width, DragBMP.Height, DragY, DragBMP);
                    bg.DrawImage(DraggedBMP, Column2, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the column.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[1, col];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[1, col] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Column2);

                    DragY = 0;
                }
                if (InColumn3)
                {
                    DragY = TapY - e.Y;

                    Bitmap DragBMP = new Bitmap(Column3.Width, Column3.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Colbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragColumn(DragBMP.Width, DragBMP.Height, DragY, DragBMP);
                    bg.DrawImage(DraggedBMP, Column3, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the column.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[2, col];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[2, col] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Column3);

                    DragY = 0;
                }
                if (InColumn4)
                {
                    DragY = TapY - e.Y;

                    Bitmap DragBMP = new Bitmap(Column4.Width, Column4.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Colbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragColumn(DragBMP.Width, DragBMP.Height, DragY, DragBMP);
                    bg.DrawImage(DraggedBMP, Column4, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the column.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[3, col];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[3, col] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Column4);

                    DragY = 0;
                }
                if (InColumn5)
                {
                    DragY = TapY - e.Y;

                    Bitmap DragBMP = new Bitmap(Column5.Width, Column5.Height);
                    Graphics DragG = Graphics.FromImage(DragBMP);
                    DragG.DrawImage(Colbmp, 0, 0);
                    DragG.Dispose();

                    Graphics bg = Graphics.FromImage(Offbmp);
                    Bitmap DraggedBMP = Minizzles.GraphOperations.DragColumn(DragBMP.Width, DragBMP.Height, DragY, DragBMP);
                    bg.DrawImage(DraggedBMP, Column5, 0, 0, DraggedBMP.Width, DraggedBMP.Height, GraphicsUnit.Pixel, new ImageAttributes());
                    bg.Dispose();
                    DraggedBMP.Dispose();

                    #region Process the column.
                    int tileOffset = 0;
                    tileOffset = Convert.ToInt32(Math.Round(Convert.ToDouble(DragY) / 30, 0));

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        OneRow[col] = Game.MinicsArray[4, col];
                    }

                    if (tileOffset > 0)
                    {
                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, false, true);
                        }
                    }
                    if (tileOffset < 0)
                    {
                        tileOffset = tileOffset * -1;

                        for (int tile = 1; tile <= tileOffset; tile++)
                        {
                            OneRow = Game.DragRowOnce(OneRow, true, false);
                        }
                    }

                    for (int col = 0; col <= Game.Columns; col++)
                    {
                        Game.TimeMArray[4, col] = OneRow[col];
                    }

                    OneRow.Initialize();
                    #endregion

                    AddBadRect(Column5);

                    DragY = 0;
                }
                #endregion

                // The axis now stays fixed until MouseUp sets FirstMove back to true.
                FirstMove = false;
            }
        }
		
        /// <summary>
        /// Alternates two steps, one per 300 ms tick. With FirstLoop true it clears marked cells,
        /// commits them, lifts each column and updates the score. With FirstLoop false it fills
        /// cleared cells with new random tiles. Both steps redraw the whole board, and the tick
        /// ends by flipping FirstLoop.
        /// </summary>
        private void GameLoop_Tick(object sender, System.EventArgs e)
		{
            if (FirstLoop)
            {
                #region Checks for deletions.
                ToDel = new int[5, 5];
                ToDel = Game.ArrayX();

                for (int x = 0; x <= Game.Columns; x++)
                {
                    for (int y = 0; y <= Game.Rows; y++)
                    {
                        if (ToDel[x, y] == 1)
                        {
                            Game.TimeMArray[x, y] = new Minizzles.Minic(x, y, 0);
                            ScoreAdd++;
                        }
                    }
                }
                // Unlike in MouseUp, this commit is unconditional. From here on MinicsArray and
                // TimeMArray are the same array until the next Clone in MouseMove or MouseUp.
                Game.MinicsArray = Game.TimeMArray;
                #endregion

                #region Lifts the stack and begins the cycle anew.
                OneRow.Initialize();
                Game.TimeMArray.Initialize();

                // Each column countCol is copied into OneRow by its second index, 0 to
                // Game.Columns, passed through Game.EmptyLift and written back in place.
                for (int countCol = 0; countCol <= Game.Columns; countCol++)
                {
                    for (int tile = 0; tile <= Game.Columns; tile++)
                    {
                        OneRow[tile] = Game.MinicsArray[countCol, tile];
                    }

                    OneRow = Game.EmptyLift(OneRow);

                    for (int tile = 0; tile <= Game.Columns; tile++)
                    {
                        Game.MinicsArray[countCol, tile] = OneRow[tile];
                    }
                }
                #endregion

                Graphics gBack = Graphics.FromImage(Offbmp);

                // The same wrap and score draw as in MouseUp. ScoreAdd is reset so cells counted
                // here are not counted again.
                Score += ScoreAdd;
                if (Score >= 100000000)
                {
                    Score -= 100000000;
                }
                if (ScoreAdd != 0)
                {
                    Scores.Draw(gBack, Score);
                }
                ScoreAdd = 0;

                Game.Draw(gBack);
                gBack.Dispose();
                AddBadRect(new Rectangle(0, 0, 240, 320));
            }

            if (!FirstLoop)
            {
                #region Creates new minics in place of the empty minics.
                // A new time-seeded Random is made on each refill tick.
                rnd = new Random();
                int rndNum = 0;
                for (int x = 0; x <= Game.Rows; x++)
                {
                    for (int y = 0; y <= Game.Columns; y++)
                    {
                        // Colour 0 is what the clearing steps write, so only cleared cells are
                        // refilled.
                        if (Game.MinicsArray[x, y].Color == 0)
                        {
                            // Next(1, 9) excludes its upper bound, so new tiles get colours 1 to
                            // 8.
                            rndNum = rnd.Next(1, 9);
                            Game.MinicsArray[x, y] = new Minizzles.Minic(x, y, rndNum);
                        }
                    }
                }
                #endregion

                Graphics bg = Graphics.FromImage(Offbmp);
                Game.Draw(bg);
                bg.Dispose();
                AddBadRect(new Rectangle(0, 0, 240, 320));
            }

            // Flipping here makes the next tick run the other step, so the lift and the refill are
            // 300 ms apart.
            FirstLoop = !FirstLoop;
		}

		/// <summary>
		/// Shows the game-over image, then sweeps a one-line strip down the screen, calling DrawNew
		/// after every step instead of waiting for a paint. It runs on the UI thread, so nothing
		/// else is handled until it returns, including the 500 ms sleep at the end.
		/// </summary>
		private void GameOver()
		{
			Bitmap GameOverBMP = Minizzles.GraphOperations.LoadBitmap("GameOver.jpg");
			Bitmap whiteBMP = new Bitmap(240, 1);
			Graphics g = Graphics.FromImage(Offbmp);

			ImageAttributes RecIA = new ImageAttributes();
			// The colour at pixel (1, 1) of the game-over image becomes transparent when it is
			// drawn.
			RecIA.SetColorKey(GameOverBMP.GetPixel(1, 1), GameOverBMP.GetPixel(1, 1));

			g.DrawImage(GameOverBMP, new Rectangle(0, 140, GameOverBMP.Width, GameOverBMP.Height), 0, 0, GameOverBMP.Width, GameOverBMP.Height, GraphicsUnit.Pixel, RecIA);
			AddBadRect(new Rectangle(0, 140, GameOverBMP.Width, GameOverBMP.Height));
			DrawNew(BadRect);

			// The inclusive bound gives 321 steps, pixY 0 to 320. Each step draws the 240x1 strip
			// at pixY, then redraws the image on top so it stays visible over the sweep.
			for (int pixY = 0; pixY <= 320; pixY++)
			{
				g.DrawImage(whiteBMP, new Rectangle(0, pixY, 240, 1), 0, 0, 240, 1, GraphicsUnit.Pixel, new ImageAttributes());
				g.DrawImage(GameOverBMP, new Rectangle(0, 140, GameOverBMP.Width, GameOverBMP.Height), 0, 0, GameOverBMP.Width, GameOverBMP.Height, GraphicsUnit.Pixel, RecIA);

                AddBadRect(new Rectangle(0, 140, GameOverBMP.Width, GameOverBMP.Height));
                AddBadRect(new Rectangle(0, pixY, 240, 1));
                // BadRect only grows and always includes the origin, so each call copies
                // everything from the top of the screen down to the current line.
                DrawNew(BadRect);
			}

			g.DrawImage(GameOverBMP, new Rectangle(0, 140, GameOverBMP.Width, GameOverBMP.Height), 0, 0, GameOverBMP.Width, GameOverBMP.Height, GraphicsUnit.Pixel, RecIA);
			AddBadRect(new Rectangle(0, 140, GameOverBMP.Width, GameOverBMP.Height));
			DrawNew(BadRect);

			g.Dispose();
			RecIA.Dispose();
			whiteBMP.Dispose();
			GameOverBMP.Dispose();

			// Holds the final frame for half a second before returning.
			Thread.Sleep(500);
		}
	}
}
