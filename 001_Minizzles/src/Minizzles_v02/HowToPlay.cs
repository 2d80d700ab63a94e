/*
 * Full-screen help form that shows one page image at a time; a tap in RNext loads the next page
 * and a tap in RExit closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Minizzles;

namespace Minizzles_v02
{
	public partial class HowToPlay : System.Windows.Forms.Form
	{
		private int PageNum = 1;
		Bitmap Page;
		Rectangle RNext;
		Rectangle RExit;

		public HowToPlay()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if(disposing && Page != null)
			{
				Page.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ClientSize = new System.Drawing.Size(240,320);
			this.Text = "HowToPlay";
			this.WindowState = FormWindowState.Maximized;
			this.MouseDown += new MouseEventHandler(HowToPlay_MouseDown);

			this.Load += new EventHandler(HowToPlay_Load);
		}
		#endregion

		/// <summary>
		/// Left empty so the background is not erased before the full-page image is drawn over it.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gx = this.CreateGraphics();
			gx.DrawImage(Page, 0, 0);
			gx.Dispose();
		}
		private void HowToPlay_MouseDown(object sender, MouseEventArgs e)
		{
			// Bounds are strict, so a tap on a rectangle's edge is ignored.
			if(e.X > RExit.Left   & e.X <  RExit.Right &
				e.Y > RExit.Top  	& e.Y <  RExit.Bottom )
			{
				this.Close();
			}
			if(e.X > RNext.Left   & e.X <  RNext.Right &
				e.Y > RNext.Top  	& e.Y <  RNext.Bottom )
			{
				// Pages cycle 1, 2, 3: after Page3 loads PageNum is 4, so the next tap resets it
				// to 1.
				if(PageNum > 3)
				{
					PageNum = 1;
				}
				Page.Dispose();
				Page = GraphOperations.LoadBitmap("Page" + PageNum.ToString() +  ".jpg");
				Graphics gx = this.CreateGraphics();
				gx.DrawImage(Page, 0, 0);
				gx.Dispose();
				PageNum++;
			}
		}
	}
}
