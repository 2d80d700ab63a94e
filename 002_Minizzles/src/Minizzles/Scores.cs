/*
 * Renders a score as digit images on an off-screen strip, then paints that strip onto a target
 * Graphics. The constructor loads a digit sheet and the strip, and records one 30×30 source
 * rectangle per digit, stacked vertically in the sheet. Initialize fills the strip's eight slots
 * with zeros. Draw overwrites the rightmost slots with the score's digits and copies the strip to
 * (0, 20).
 */
using System;
using System.Drawing;

namespace Minizzles
{
	/// <summary>
	/// Summary description for Scores.
	/// </summary>
	public class Scores
	{

		private Bitmap ScBmp;
		private Rectangle[] RectArray;

		private Rectangle Sc0;
		private Rectangle Sc1;
		private Rectangle Sc2;
		private Rectangle Sc3;
		private Rectangle Sc4;
		private Rectangle Sc5;
		private Rectangle Sc6;
		private Rectangle Sc7;
		private Rectangle Sc8;
		private Rectangle Sc9;
		private Bitmap ScDisplay;
		
		public Scores()
		{
			
			ScBmp = GraphOperations.LoadBitmap("Score.jpg");
			ScDisplay = GraphOperations.LoadBitmap("ScDisplay.jpg");
			
			Sc0 = new Rectangle(0,0,30,30);
			Sc1 = new Rectangle(0,30,30,30);
			Sc2 = new Rectangle(0,60,30,30);
			Sc3 = new Rectangle(0,90,30,30);
			Sc4 = new Rectangle(0,120,30,30);
			Sc5 = new Rectangle(0,150,30,30);
			Sc6 = new Rectangle(0,180,30,30);
			Sc7 = new Rectangle(0,210,30,30);
			Sc8 = new Rectangle(0,240,30,30);
			Sc9 = new Rectangle(0,270,30,30);
			this.RectArray = new Rectangle[]{Sc0,Sc1,Sc2,Sc3,Sc4,Sc5,Sc6,Sc7,Sc8,Sc9};
		}

		public void Draw(Graphics gxOn,int Score)
		{
			int ScLength = Score.ToString().Length;
			int Part = 0;
			Graphics gx = Graphics.FromImage(this.ScDisplay);
			for (int i = 1; i <= ScLength; i ++)
			{
				// Digits are read right to left, so i = 1 is the units digit, drawn in the slot at
				// x = 210. A score of 47 puts 7 at 210 and 4 at 180, and slots further left keep
				// what was drawn there before.
				Part = System.Convert.ToInt32(Score.ToString().Substring(ScLength - i,1));
				gx.DrawImage(ScBmp,new Rectangle(240 - i * 30,0,30,30),this.RectArray[Part].X,this.RectArray[Part].Y,this.RectArray[Part].Width,this.RectArray[Part].Height,GraphicsUnit.Pixel,new System.Drawing.Imaging.ImageAttributes()) ;
			}
			gx.Dispose();
			gxOn.DrawImage(this.ScDisplay,0,20);
			
		}
		public void Initialize()
		{
			int ScLength = 8;
			int Part = 0;
			Graphics gx = Graphics.FromImage(this.ScDisplay);
			for (int i = 1; i <= ScLength; i ++)
			{
				Part = 0;
				gx.DrawImage(ScBmp,new Rectangle(240 - i * 30,0,30,30),this.RectArray[Part].X,this.RectArray[Part].Y,this.RectArray[Part].Width,this.RectArray[Part].Height,GraphicsUnit.Pixel,new System.Drawing.Imaging.ImageAttributes()) ;
			}
			gx.Dispose();
		}

	}
}
