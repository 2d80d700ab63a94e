/*
 * Loads images from the folder of the running assembly and builds wrapped shifts of bitmaps.
 * LoadBitmap resolves the file name against the directory of the assembly's first module. When the
 * Bitmap constructor throws, it shows a message box and returns null. DragRow and DragColumn each
 * draw the source in two strips into a new bitmap of the same size, so content pushed off one edge
 * reappears at the other.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging; 
using System.IO;
using System.Reflection;

namespace Minizzles
{
	/// <summary>
	/// Summary description for GraphOperations.
	/// </summary>
	public class GraphOperations
	{
		public GraphOperations()
		{
		}

		public static Bitmap LoadBitmap(string FileName)
		{
			Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			
			// The first module's full name is the executable's file path; only its directory is
			// kept.
			string path = myAssembly.GetModules()[0].FullyQualifiedName;
			path = System.IO.Path.GetDirectoryName(path);
			
			Bitmap bit = null;
			try
			{
				bit = new Bitmap(System.IO.Path.Combine(path, FileName));
			}
			catch (Exception)
			{
				
				MessageBox.Show("path: "+path + FileName+" no file!");
			}

			return bit;

		}

		/// <summary>
		/// Returns a copy shifted horizontally by X pixels with wraparound; positive X moves
		/// content left. X=10 on width 150 puts source columns 0..9 at 140..149. Source is left
		/// as it is; Width and Height go unused.
		/// </summary>
		public static Bitmap DragRow(int Width,int Height,int X,Bitmap Source)
		{
			Bitmap BitBuffer = new Bitmap(Source.Width,Source.Height);
			
			if (X > 0)
			{
				// rect1 holds the X columns that leave the left edge, drawn again at the right
				// edge; rect2 holds the rest, drawn from x = 0.
				Rectangle rect1 = new Rectangle(0,0,X,Source.Height);
				Rectangle rect2 = new Rectangle(X,0,Source.Width - X,Source.Height);

				Graphics gx = Graphics.FromImage(BitBuffer);
				gx.DrawImage(Source,new Rectangle(Source.Width - X,0,X,rect1.Height),rect1.X,rect1.Y,rect1.Width,rect1.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.DrawImage(Source,new Rectangle(0,0,Source.Width - X,rect2.Height),rect2.X,rect2.Y,rect2.Width,rect2.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.Dispose();
			}

			if (X < 0)
			{
				// With X = -10 on width 150, columns 0..139 move to 10..149 and columns 140..149
				// wrap to 0..9.
				Rectangle rect1 = new Rectangle(0,0,Source.Width + X,Source.Height);
				Rectangle rect2 = new Rectangle(Source.Width + X,0,X * -1,Source.Height);
				Graphics gx = Graphics.FromImage(BitBuffer);
				gx.DrawImage(Source,new Rectangle(X * -1,0,Source.Width + X,rect1.Height),rect1.X,rect1.Y,rect1.Width,rect1.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.DrawImage(Source,new Rectangle(0,0,X * -1,rect2.Height),rect2.X,rect2.Y,rect2.Width,rect2.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.Dispose();


			}

			// Even with no shift the result is a new bitmap, so the caller owns it separately from
			// Source.
			if (X == 0)
			{
				Graphics gx = Graphics.FromImage(BitBuffer);
				gx.DrawImage(Source,0,0);
				gx.Dispose();
			}
			return BitBuffer;
		}
		/// <summary>
		/// Vertical counterpart of DragRow; positive Y moves content up with wraparound, and Source
		/// is left as it is in the same way.
		/// </summary>
		public static Bitmap DragColumn(int Width,int Height,int Y,Bitmap Source)
		{
			Bitmap BitBuffer = new Bitmap(Source.Width,Source.Height);
			
			if (Y > 0)
			{
				// With Y = 10 on height 150, rows 0..9 wrap to 140..149 and rows 10..149 move up
				// to 0..139.
				Rectangle rect1 = new Rectangle(0,0,Source.Width,Y);
				Rectangle rect2 = new Rectangle(0,Y,Source.Width,Source.Height - Y);

				Graphics gx = Graphics.FromImage(BitBuffer);
				gx.DrawImage(Source,new Rectangle(0,Source.Height - Y,Source.Width,rect1.Height),rect1.X,rect1.Y,rect1.Width,rect1.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.DrawImage(Source,new Rectangle(0,0,Source.Width,rect2.Height),rect2.X,rect2.Y,rect2.Width,rect2.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.Dispose();
			}

			if (Y < 0)
			{
				// Negative Y moves content down: the bottom -Y rows wrap around to the top.
				Rectangle rect1 = new Rectangle(0,0,Source.Width,Source.Height + Y);
				Rectangle rect2 = new Rectangle(0,Source.Height + Y,Source.Width,Y * -1);
				Graphics gx = Graphics.FromImage(BitBuffer);
				gx.DrawImage(Source,new Rectangle(0,Y * -1,Source.Width,rect1.Height),rect1.X,rect1.Y,rect1.Width,rect1.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.DrawImage(Source,new Rectangle(0,0,Source.Width,rect2.Height),rect2.X,rect2.Y,rect2.Width,rect2.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gx.Dispose();


			}

			if (Y == 0)
			{
				Graphics gx = Graphics.FromImage(BitBuffer);
				gx.DrawImage(Source,0,0);
				gx.Dispose();
			}
			return BitBuffer;
		}
	}
}
