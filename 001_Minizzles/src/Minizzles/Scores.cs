/*
 * Draws a score from a sheet of digit images, one 30-pixel cell per digit, into an offscreen
 * bitmap that is then copied onto the target at (0,20).
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Minizzles
{
	public class Scores
	{
		Bitmap ScBmp;
		Rectangle[] RectArray;
		Rectangle Sc0, Sc1, Sc2, Sc3, Sc4, Sc5, Sc6, Sc7, Sc8, Sc9;
		Bitmap ScDisplay;
		public void Draw(Graphics gxOn, int Score)
		{
			int ScoreWid;
			ScoreWid = Score.ToString().Length;
			int IntScoreWid;
			IntScoreWid = 0;

			Graphics gx = Graphics.FromImage(ScDisplay);
			for(int xx = 1 ; xx <= ScoreWid ; xx++)
			{
				// Digits go right to left: digit xx from the end lands at x = 240 - xx*30, so
				// score 57 puts 7 at 210 and 5 at 180.
				IntScoreWid = Convert.ToInt32(Score.ToString().Substring(ScoreWid-xx, 1));
				gx.DrawImage(ScBmp,new Rectangle(240 - xx*30,0,30,30),RectArray[IntScoreWid].X, RectArray[IntScoreWid].Y, RectArray[IntScoreWid].Width, RectArray[IntScoreWid].Height,GraphicsUnit.Pixel,new ImageAttributes());
			}
			gx.Dispose();
			gxOn.DrawImage(ScDisplay, 0, 20);
		}
		public void Initialize()
		{
			int ScoreWid;
			ScoreWid = 8;
			int IntScoreWid;
			IntScoreWid = 0;

			Graphics gx = Graphics.FromImage(ScDisplay);
			// Fills all eight slots, x 0 to 210, with the zero digit.
			for(int xx = 1 ; xx <= ScoreWid ;xx++)
			{
				IntScoreWid = 0;
				gx.DrawImage(ScBmp,new Rectangle(240 - xx*30,0,30,30),RectArray[IntScoreWid].X, RectArray[IntScoreWid].Y, RectArray[IntScoreWid].Width, RectArray[IntScoreWid].Height,GraphicsUnit.Pixel,new ImageAttributes());
			}
			gx.Dispose();
		}

	}
}
