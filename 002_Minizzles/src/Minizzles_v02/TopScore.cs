/*
 * Form that first shows a new score with a name box; once OK is tapped, it inserts the name and
 * score into a ten-row table, saves it and shows the list. Load draws the score onto an off-screen
 * bitmap and reads the table from chrt.ttc in the assembly's folder, and OnPaint only copies that
 * bitmap to the screen. A tap counts as OK when its mouse-down lands in the button area, and the
 * click that follows acts on that and then clears the flag. Because of how rows are inserted, the
 * table is kept in order from highest score to lowest.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

using Minizzles;
namespace Minizzles_v02
{
	/// <summary>
	/// Summary description for TopScore.
	/// </summary>
	public class TopScore : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set by a press inside the OK area and cleared after every click.
		/// </summary>
		private bool InOK = false;
		private Microsoft.WindowsCE.Forms.InputPanel TopInputPanel;
		private int NewTopScore;
		private Bitmap Offbmp;
		private Bitmap ENbmp;
		private Bitmap TSbmp;
		/// <summary>
		/// Ten rows of [name, score as text]; a slot is null until loaded, or where the file has no
		/// line for it.
		/// </summary>
		private string[,] TopTenArray;
		private System.Windows.Forms.TextBox EnterNameBox;
		private string PlayerName;
		private System.Windows.Forms.MainMenu mainMenu1;

		public TopScore(int NewTopScore)
		{
			//This call is required by the Windows Forms Designer.
			this.InitializeComponent();
			this.NewTopScore = NewTopScore;
		}

		protected override void Dispose( bool disposing )
		{
			// The bitmaps exist only once the form has loaded.
			if (disposing && Offbmp != null)
			{
				Offbmp.Dispose();
				ENbmp.Dispose();
				TSbmp.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Hidden box whose only use is to supply the font for drawing the new score.
		/// </summary>
		private System.Windows.Forms.TextBox ScoreFontBox;

		private void InitializeComponent()
		{
			this.TopInputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.EnterNameBox = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.ScoreFontBox = new System.Windows.Forms.TextBox();
			// 
			// EnterNameBox
			// 
			this.EnterNameBox.AcceptsReturn = true;
			this.EnterNameBox.BackColor = System.Drawing.Color.Navy;
			this.EnterNameBox.Font = new System.Drawing.Font("Courier New", 14.25F, System.Drawing.FontStyle.Bold);
			this.EnterNameBox.ForeColor = System.Drawing.Color.Orange;
			this.EnterNameBox.Location = new System.Drawing.Point(15, 109);
			this.EnterNameBox.MaxLength = 10;
			this.EnterNameBox.Size = new System.Drawing.Size(205, 29);
			this.EnterNameBox.Text = "Anonimous";
			// 
			// ScoreFontBox
			// 
			this.ScoreFontBox.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
			this.ScoreFontBox.ForeColor = System.Drawing.Color.Orange;
			this.ScoreFontBox.Location = new System.Drawing.Point(16, 184);
			this.ScoreFontBox.Size = new System.Drawing.Size(168, 39);
			this.ScoreFontBox.Text = "1234567890";
			this.ScoreFontBox.Visible = false;
			// 
			// TopScore
			// 
			this.ClientSize = new System.Drawing.Size(240, 296);
			this.Controls.Add(this.ScoreFontBox);
			this.Controls.Add(this.EnterNameBox);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "TopScore";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.TopScore_Load);
		}

		private void TopScore_Load(object sender, System.EventArgs e)
		{
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;

			Offbmp = new Bitmap(240,320); 
			ENbmp = GraphOperations.LoadBitmap("TopScore.jpg");
			TSbmp = GraphOperations.LoadBitmap("TopScoreList.jpg");
			Graphics gx = Graphics.FromImage(Offbmp);
			gx.DrawImage(ENbmp,0,0);
			Font DispFont = ScoreFontBox.Font;
			Brush mBrush = new SolidBrush(Color.Orange);
			gx.DrawString(this.NewTopScore.ToString(),DispFont,mBrush,92,40);
			gx.Dispose();
			mBrush.Dispose();
			this.Invalidate();
			this.TopTenArray = new string[10,2];
			this.TopTenArray.Initialize();
			
			// Any failure opening or reading the file is swallowed, and rows not read stay null.
			LoadTop10();
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gx = CreateGraphics();
			gx.DrawImage(Offbmp,0,0);
			gx.Dispose();
			gx = null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// OK button area, with strict bounds: x from 70 to 165 and y from 153 to 180.
			if ((e.X > 69) && (e.X < 166) && (e.Y > 152) && (e.Y < 181))
			{
				InOK = true;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// Once the list shows, the name box is hidden and OK enters nothing more.
			if (InOK && EnterNameBox.Visible)
			{
				#region SwitchToTopScoreList
				PlayerName = EnterNameBox.Text;
				this.SortTop10();
				this.SaveTop10();
				EnterNameBox.Visible = false;
				Graphics gx = Graphics.FromImage(Offbmp);
				gx.DrawImage(this.TSbmp,0,0);
				this.Invalidate();
				Font DispFont = EnterNameBox.Font;
				Brush mBrush = new SolidBrush(Color.Orange);

				// Rows are drawn 20 pixels apart starting at y = 58, with names at x = 18 and
				// scores at x = 147.
				gx.DrawString(TopTenArray[0,0],DispFont,mBrush,18,58);
				gx.DrawString(TopTenArray[0,1],DispFont,mBrush,147,58);

				gx.DrawString(TopTenArray[1,0],DispFont,mBrush,18,78);
				gx.DrawString(TopTenArray[1,1],DispFont,mBrush,147,78);

				gx.DrawString(TopTenArray[2,0],DispFont,mBrush,18,98);
				gx.DrawString(TopTenArray[2,1],DispFont,mBrush,147,98);

				gx.DrawString(TopTenArray[3,0],DispFont,mBrush,18,118);
				gx.DrawString(TopTenArray[3,1],DispFont,mBrush,147,118);

				gx.DrawString(TopTenArray[4,0],DispFont,mBrush,18,138);
				gx.DrawString(TopTenArray[4,1],DispFont,mBrush,147,138);

				gx.DrawString(TopTenArray[5,0],DispFont,mBrush,18,158);
				gx.DrawString(TopTenArray[5,1],DispFont,mBrush,147,158);

				gx.DrawString(TopTenArray[6,0],DispFont,mBrush,18,178);
				gx.DrawString(TopTenArray[6,1],DispFont,mBrush,147,178);

				gx.DrawString(TopTenArray[7,0],DispFont,mBrush,18,198);
				gx.DrawString(TopTenArray[7,1],DispFont,mBrush,147,198);

				gx.DrawString(TopTenArray[8,0],DispFont,mBrush,18,218);
				gx.DrawString(TopTenArray[8,1],DispFont,mBrush,147,218);

				gx.DrawString(TopTenArray[9,0],DispFont,mBrush,18,238);
				gx.DrawString(TopTenArray[9,1],DispFont,mBrush,147,238);
				gx.Dispose();
				mBrush.Dispose();
				this.Invalidate();

				#endregion

			}
			InOK = false;
		}

		private void LoadTop10()
		{


			try
			{
				Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			
				string path = myAssembly.GetModules()[0].FullyQualifiedName;
				path = System.IO.Path.GetDirectoryName(path);

				// Expects name and score on alternate lines, twenty lines in all; lines past the
				// end of the file read as null. FileShare.None makes the open fail if another
				// handle has the file open.
				FileStream FS = new FileStream(path + "\\chrt.ttc",FileMode.Open,FileAccess.Read,FileShare.None);
				StreamReader SR = new StreamReader(FS,System.Text.Encoding.UTF8);
				for (int i = 0; i <= 9; i ++)
				{
					this.TopTenArray[i,0] =	SR.ReadLine();
					this.TopTenArray[i,1] =	SR.ReadLine();
				}
				SR.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Inserts the new entry at the first row whose score is empty or not greater than the new
		/// score, and shifts the rows below it down one, so the last row falls off. With scores 90,
		/// 70, 50 and a new 70, the entry goes in at row 1, above the old 70. If no row qualifies,
		/// the table is left unchanged.
		/// </summary>
		private void SortTop10()
		{
			for (int i = 0; i <= 9; i ++)
			{
				// Convert.ToInt32 returns 0 for a null string, and an empty slot that was saved
				// comes back as an empty line, so empty slots are filled first.
				// Ties go above the existing entry.
				if (this.TopTenArray[i,1] == "" || this.NewTopScore >= System.Convert.ToInt32(this.TopTenArray[i,1]))
				{

					int j = 9;
					while (j > i)
					{
						this.TopTenArray[j,0] = this.TopTenArray[j - 1,0];
						this.TopTenArray[j,1] = this.TopTenArray[j - 1,1];
						j --;
					}
					this.TopTenArray[i,0] = PlayerName;
					this.TopTenArray[i,1] = NewTopScore.ToString();
					break;
				}

			}

		}
		/// <summary>
		/// Rewrites the whole file with FileMode.Create, in the same name and score line order that
		/// LoadTop10 reads. A failure is shown in a message box rather than thrown.
		/// </summary>
		private void SaveTop10()
		{
			try
			{
				Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			
				string path = myAssembly.GetModules()[0].FullyQualifiedName;
				path = System.IO.Path.GetDirectoryName(path);
	

				FileStream FS = new FileStream(path + "\\chrt.ttc", System.IO.FileMode.Create,System.IO.FileAccess.Write,System.IO.FileShare.None);
				StreamWriter SW = new StreamWriter(FS,System.Text.Encoding.UTF8);
				for (int i = 0; i <= 9;i ++)
				{
					SW.WriteLine(TopTenArray[i,0]);
					SW.WriteLine(TopTenArray[i,1]);
				}
				SW.Close();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
