/*
 * Shows the score just earned, takes the player's name and enters it into a top-ten list kept in a
 * text file beside the program. Load draws the score onto an offscreen bitmap and reads the list;
 * a press inside the OK area sets InOK, and the click that follows inserts the name, saves the
 * list and redraws the bitmap with the table. OnPaint only copies that bitmap to the screen.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Minizzles;
using Microsoft.WindowsCE.Forms;
namespace Minizzles_v02
{
	public class TopScore : System.Windows.Forms.Form
	{
		int NewTopScore;
		// offscreen bitmap, variable to bring it to the screen.
		Bitmap Offbmp;
		Bitmap ENbmp;
		Bitmap TSbmp;

		/// <summary>
		/// Set by a press inside the OK area; the next click reads it and always clears it.
		/// </summary>
		bool InOK=false;
		/// <summary>
		/// Ten rows of [name, score text], row 0 the highest; entries stay null when nothing was
		/// read for them.
		/// </summary>
		string[,] TopTenArray;

		private Microsoft.WindowsCE.Forms.InputPanel TopInputPanel;
		private System.Windows.Forms.TextBox	EnterNameBox;
		private System.Windows.Forms.MainMenu	mainMenu1;

		string PlayerName;
		private System.Windows.Forms.TextBox textBox1;

		public TopScore(int NewTopScore)
		{
			InitializeComponent();
			this.NewTopScore = NewTopScore;
		}

		protected override void Dispose(bool disposing)
		{
			// The bitmaps exist only once the form has loaded.
			if(disposing && Offbmp != null)
			{
				Offbmp.Dispose();
				ENbmp.Dispose();
				TSbmp.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.TopInputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.EnterNameBox = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.textBox1 = new System.Windows.Forms.TextBox();

			this.EnterNameBox.AcceptsReturn = true;
			this.EnterNameBox.BackColor = Color.Navy;
			this.EnterNameBox.Font = new System.Drawing.Font("Courier New", 14.25F, System.Drawing.FontStyle.Bold);
			this.EnterNameBox.ForeColor = Color.Orange;
			this.EnterNameBox.Location = new System.Drawing.Point(15, 109);
			this.EnterNameBox.MaxLength = 10;
			this.EnterNameBox.Size = new System.Drawing.Size(205, 29);
			this.EnterNameBox.Text = "Anonimous";

			this.textBox1.Font = new System.Drawing.Font("Arial", 20.25F, FontStyle.Bold);
			this.textBox1.ForeColor = Color.Orange;
			this.textBox1.Location = new System.Drawing.Point(16, 184);
			this.textBox1.Size = new System.Drawing.Size(168, 39);
			this.textBox1.Text =  "1234567890";
			this.textBox1.Visible = false;

			this.ClientSize = new System.Drawing.Size(240, 296);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.EnterNameBox);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "TopScore";
			this.WindowState = FormWindowState.Maximized;
			this.Load += new EventHandler(TopScore_Load);
		}
		#endregion


		private void TopScore_Load(object sender, EventArgs e)
		{
			Offbmp = new Bitmap(240, 320);
			ENbmp = GraphOperations.LoadBitmap("TopScore.jpg");
			TSbmp = GraphOperations.LoadBitmap("TopScoreList.jpg");
			Graphics gxOn = Graphics.FromImage(Offbmp);

			gxOn.DrawImage(ENbmp, 0, 0);

			// The hidden textBox1 serves only as the source of this font, 20.25-point bold Arial.
			Font f = textBox1.Font;
			Brush rqFont = new SolidBrush(Color.Orange);
			gxOn.DrawString(NewTopScore.ToString(),f,rqFont,92,40);
			gxOn.Dispose();
			rqFont.Dispose();
			this.Invalidate();
			// LoadTop10 fills this array in place; if the file is missing the error is swallowed
			// and every entry stays null.
			TopTenArray = new string[10,2];
			TopTenArray.Initialize();
			LoadTop10();
			
		}
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gxOn = this.CreateGraphics();
			gxOn.DrawImage(Offbmp, 0, 0);
			gxOn.Dispose();
			gxOn = null;

		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
		    base.OnMouseDown(e);
			// The OK area is x 69 to 166 and y 152 to 181, bounds exclusive.
			if(e.X > 69 & e.X < 166 & e.Y > 152 & e.Y < 181)
			{
				InOK = true;
			}
		 }
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// Once the list shows, the name box is hidden and OK enters nothing more.
			if(InOK && EnterNameBox.Visible)
			{
				// Sort before save so the file holds the new entry; the table is then drawn from
				// the same array.
				PlayerName = EnterNameBox.Text;
				SortTop10();
				SaveTop10();

	
				EnterNameBox.Visible = false;
				Graphics gxOn = Graphics.FromImage(Offbmp);

				gxOn.DrawImage(TSbmp, 0, 0);
				this.Invalidate();
				Font f = EnterNameBox.Font;
				Brush rqFont = new SolidBrush(Color.Orange);
				// Rows are 20 pixels apart from y = 58, names at x = 18 and scores at x = 147; row
				// 3 draws at y = 118.
				gxOn.DrawString(TopTenArray[0,0],f,rqFont,18,58);
				gxOn.DrawString(TopTenArray[0,1],f,rqFont,147,58);
				gxOn.DrawString(TopTenArray[1,0],f,rqFont,18,78);
				gxOn.DrawString(TopTenArray[1,1],f,rqFont,147,78);
				gxOn.DrawString(TopTenArray[2,0],f,rqFont,18,98);
				gxOn.DrawString(TopTenArray[2,1],f,rqFont,147,98);
				gxOn.DrawString(TopTenArray[3,0],f,rqFont,18,118);
				gxOn.DrawString(TopTenArray[3,1],f,rqFont,147,118);
				gxOn.DrawString(TopTenArray[4,0],f,rqFont,18,138);
				gxOn.DrawString(TopTenArray[4,1],f,rqFont,147,138);
				gxOn.DrawString(TopTenArray[5,0],f,rqFont,18,158);
				gxOn.DrawString(TopTenArray[5,1],f,rqFont,147,158);
				gxOn.DrawString(TopTenArray[6,0],f,rqFont,18,178);
				gxOn.DrawString(TopTenArray[6,1],f,rqFont,147,178);
				gxOn.DrawString(TopTenArray[7,0],f,rqFont,18,198);
				gxOn.DrawString(TopTenArray[7,1],f,rqFont,147,198);
				gxOn.DrawString(TopTenArray[8,0],f,rqFont,18,218);
				gxOn.DrawString(TopTenArray[8,1],f,rqFont,147,218);
				gxOn.DrawString(TopTenArray[9,0],f,rqFont,18,238);
				gxOn.DrawString(TopTenArray[9,1],f,rqFont,147,238);
				gxOn.Dispose();
				rqFont.Dispose();
				this.Invalidate();
			}
			InOK = false;
		}
		/// <summary>
		/// Reads 20 UTF-8 lines, name then score for each row. Past the end of a short file
		/// ReadLine returns null; any exception is swallowed, leaving unread rows null.
		/// </summary>
		private void LoadTop10()
		{
			try
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				string assemblyPath = executingAssembly.GetModules()[0].FullyQualifiedName;
				string pathOnly = Path.GetDirectoryName(assemblyPath);
					
				FileStream fs = new FileStream(pathOnly + "\\chrt.ttc",FileMode.Open,FileAccess.Read,FileShare.None);
				StreamReader reader = new StreamReader(fs, Encoding.UTF8);

				for(int xx = 0 ; xx <= 9 ; xx++)
				{
					TopTenArray[xx,0] =	reader.ReadLine();
					TopTenArray[xx,1] =	reader.ReadLine();
				}
				reader.Close();
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// Inserts at the first slot whose score the new one equals or beats, so ties go above
		/// older entries. Later rows shift down and the tenth drops off. Convert.ToInt32 turns a
		/// null entry into 0, and an empty slot that was saved comes back as an empty line, so
		/// empty slots are taken by any non-negative score.
		/// </summary>
		private void SortTop10()
		{
			// Scores 900, 500, 300 and a new 500 stop at row 1, since 500 >= 500; rows 1 to 8 move
			// to 2 to 9 and the new entry takes row 1. A score lower than ten filled rows is not
			// inserted.
			for(int ii=0 ; ii <= 9 ; ii++)
			{
				if (TopTenArray[ii,1] == "" || NewTopScore >= Convert.ToInt32(TopTenArray[ii,1]))
				{
					for(int jj=9 ; jj > ii ; jj--)
					{
						TopTenArray[jj,0]=TopTenArray[jj-1,0];
						TopTenArray[jj,1]=TopTenArray[jj-1,1];
					}
					TopTenArray[ii,0] = PlayerName;
					TopTenArray[ii,1] = NewTopScore.ToString();
					break;
				}
			}
		}
		/// <summary>
		/// FileMode.Create replaces the whole file each time. A null entry is written as an empty
		/// line, which LoadTop10 reads back as an empty string. Any failure is shown in a message
		/// box.
		/// </summary>
		private void SaveTop10()
		{
			try
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				string assemblyPath = executingAssembly.GetModules()[0].FullyQualifiedName;
				string pathOnly = Path.GetDirectoryName(assemblyPath);
					
				FileStream fs = new FileStream(pathOnly + "\\chrt.ttc",FileMode.Create,FileAccess.Write,FileShare.None);
				StreamWriter writer = new StreamWriter(fs, Encoding.UTF8);

				for(int xx = 0 ; xx <= 9 ; xx++)
				{
					writer.WriteLine(TopTenArray[xx,0]);
					writer.WriteLine(TopTenArray[xx,1]);
				}
				writer.Close();
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message);
			}
		}
	}
}
