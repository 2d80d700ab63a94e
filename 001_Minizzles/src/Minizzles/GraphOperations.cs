/*
 * Loads image files from the program's directory and builds shifted, wrapped copies of bitmaps.
 * DragRow and DragColumn each draw the source in two strips into a new bitmap of the same size, so
 * content pushed off one edge reappears at the other; both dispose the source and hand the new
 * bitmap to the caller.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Graphics = System.Drawing.Graphics;

namespace Minizzles
{
	public class GraphOperations
	{
		public GraphOperations()
		{
		}
		/// <summary>
		/// Looks in the directory of the executing assembly's first module. On any load failure it
		/// shows a message box and returns null, so callers get a null bitmap.
		/// </summary>
		public static Bitmap LoadBitmap(string FileName)
		{
			// Get the directory of the executing assembly.
			
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string assemblyPath = executingAssembly.GetModules()[0].FullyQualifiedName;
			string pathOnly = Path.GetDirectoryName(assemblyPath);

			Bitmap bm = null;
			try
			{
				bm = new Bitmap(pathOnly + "\\" + FileName);
			}
			catch(Exception)
			{
				MessageBox.Show("path: " + pathOnly + FileName + " no file!");
			}
			return bm;
		}
		/// <summary>
		/// Positive X shifts content left with wrap: for width 120 and X = 30, source columns 0–29
		/// go to 90–119 and columns 30–119 go to 0–89. Negative X shifts right by -X the same way;
		/// zero copies unchanged.
		/// </summary>
		public static Bitmap DragRow(int Width, int Height, int X, Bitmap Source)
		{
			Bitmap Buffer = new Bitmap(Source.Width, Source.Height);
			
			if(X>0)
			{
				Rectangle ToLeft = new Rectangle(0, 0, X, Source.Height); 
				Rectangle ToRight = new Rectangle(X, 0, Source.Width-X, Source.Height); 
			
				Graphics gxBuffer = Graphics.FromImage(Buffer);
				gxBuffer.DrawImage(Source,new Rectangle(Source.Width-X,0,X,ToLeft.Height),ToLeft.X,ToLeft.Y,ToLeft.Width,ToLeft.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.DrawImage(Source,new Rectangle(0,0,Source.Width-X,ToRight.Height),ToRight.X,ToRight.Y,ToRight.Width,ToRight.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.Dispose();
			}
			if(X<0)
			{
				Rectangle ToLeft = new Rectangle( 0, 0, Source.Width+X, Source.Height); 
				Rectangle ToRight = new Rectangle(Source.Width+X, 0, X * -1, Source.Height); 
			
				Graphics gxBuffer = Graphics.FromImage(Buffer);
				gxBuffer.DrawImage(Source,new Rectangle(X * -1,0,Source.Width+X,ToLeft.Height),ToLeft.X,ToLeft.Y,ToLeft.Width,ToLeft.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.DrawImage(Source,new Rectangle(0,0,X * -1,ToRight.Height),ToRight.X,ToRight.Y,ToRight.Width,ToRight.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.Dispose();
			}
			if(X == 0)
			{
				Graphics gxBuffer = Graphics.FromImage(Buffer);
				gxBuffer.DrawImage(Source, 0, 0);
				gxBuffer.Dispose();
			}

			// Source is disposed here, so the caller must use only the returned bitmap afterwards.
			Source.Dispose();
			
			return Buffer;
		}
		/// <summary>
		/// The vertical twin of DragRow: for height 150 and Y = 30, rows 0–29 go to 120–149 and
		/// rows 30–149 to 0–119; negative Y moves content down instead.
		/// </summary>
		public static Bitmap DragColumn(int Width, int Height, int Y, Bitmap Source)
		{
			Bitmap Buffer = new Bitmap(Source.Width, Source.Height);
			
			if(Y>0)
			{
				Rectangle Down = new Rectangle(0, 0, Source.Width, Y); 
				Rectangle Up = new Rectangle(0, Y, Source.Width, Source.Height-Y); 
			
				Graphics gxBuffer = Graphics.FromImage(Buffer);
				gxBuffer.DrawImage(Source,new Rectangle(0,Source.Height-Y,Source.Width,Down.Height),Down.X,Down.Y,Down.Width,Down.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.DrawImage(Source,new Rectangle(0,0,Source.Width,Up.Height),Up.X,Up.Y,Up.Width,Up.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.Dispose();
			}
			if(Y<0)
			{
				Rectangle Down = new Rectangle( 0, 0, Source.Width, Source.Height+Y); 
				Rectangle Up = new Rectangle(0, Source.Height+Y, Source.Width, Y * -1); 
			
				Graphics gxBuffer = Graphics.FromImage(Buffer);
				gxBuffer.DrawImage(Source,new Rectangle(0,Y * -1,Source.Width,Down.Height),Down.X,Down.Y,Down.Width,Down.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.DrawImage(Source,new Rectangle(0,0,Source.Width,Up.Height),Up.X,Up.Y,Up.Width,Up.Height,GraphicsUnit.Pixel,new ImageAttributes());
				gxBuffer.Dispose();
			}
			if(Y == 0)
			{
				Graphics gxBuffer = Graphics.FromImage(Buffer);
				gxBuffer.DrawImage(Source, 0, 0);
				gxBuffer.Dispose();
			}
			Source.Dispose();
			return Buffer;
		}
	}
}
