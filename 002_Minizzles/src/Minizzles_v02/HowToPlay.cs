/*
 * Full-screen help form that shows one page image at a time and reacts to taps on two hit areas.
 * PageNum holds the number of the page to load next. Load shows Page1 and advances the number.
 * Each tap in the next area shows that page, wrapping from 3 back to 1, and a tap in the exit area
 * closes the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Minizzles;
namespace Minizzles_v02
{
	/// <summary>
	/// Summary description for HowToPlay.
	/// </summary>
	public class HowToPlay : System.Windows.Forms.Form
	{
		private int PageNum = 1;
		private Bitmap Page;
		private Rectangle RNext;
		private Rectangle RExit;

		public HowToPlay()
		{
			//This call is required by the Windows Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			
			if (disposing && Page != null)
			{
				Page.Dispose();
			}
				base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ClientSize = new System.Drawing.Size(240,320);
			this.Text = "HowToPlay";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HowToPlay_MouseDown);
			this.Load += new System.EventHandler(this.HowToPlay_Load);
		}

		private void HowToPlay_Load(object sender, System.EventArgs e)
		{
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			Page = GraphOperations.LoadBitmap("Page" + this.PageNum.ToString() + ".jpg");
			Graphics g = this.CreateGraphics();
			g.DrawImage(Page,0,0);
			g.Dispose();
			RNext = new Rectangle(121,281,97,25);
			RExit = new Rectangle(23,281,33,25);
			PageNum ++;
		}

		/// <summary>
		/// Left empty so the background is not painted before OnPaint draws the page image.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = this.CreateGraphics();
			g.DrawImage(Page,0,0);
			g.Dispose();
		}

		private void HowToPlay_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Bounds are strict, so the exit area accepts x from 24 to 55 and y from 282 to 305.
			if ((e.X > RExit.Left) && (e.X < RExit.Right) && (e.Y >  RExit.Top) && (e.Y < RExit.Bottom))
			{
				this.Close();
			}
			if ((e.X > RNext.Left) && (e.X < RNext.Right) && (e.Y > RNext.Top) && (e.Y < RNext.Bottom))
			{
				if (this.PageNum > 3)
				{
					this.PageNum = 1;
				}
				
				Page.Dispose();
				Page = GraphOperations.LoadBitmap("Page" + this.PageNum.ToString() + ".jpg");
				Graphics g = this.CreateGraphics();
				g.DrawImage(Page,0,0);
				g.Dispose();
				PageNum ++;
			}
		}
	}
}
