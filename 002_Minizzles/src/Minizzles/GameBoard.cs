/*
 * Holds a 5 by 5 board of Minic cells, paints it and finds runs of matching colour. The
 * constructor deals random colours 1 to 8 and loads ten bitmaps indexed by colour. ArrayX asks
 * CalcArrayX for a 3 by 3 match view around each cell and merges the views into a 0/1 mask.
 * DragRowOnce rotates an array of cells by one slot, and EmptyLift repeats it to gather empty
 * cells at the front of a column.
 */
using System;
using System.Drawing;

using System.Drawing.Imaging;
namespace Minizzles
{
	/// <summary>
	/// Summary description for GameBoard.
	/// </summary>
	public class GameBoard
	{

		private System.Random rnd;
		/// <summary>
		/// Rows and Columns are fixed at 4, but arrays are sized one larger and loops run while the
		/// index is &lt;= the bound, so the board has indices 0 to 4 each way.
		/// </summary>
		public int Rows
		{
			get
			{
				return 4;
			}
		}
		public int Columns
		{
			get
			{
				return 4;
			}
		}
		/// <summary>
		/// Indexed by Minic.Color: 0 for an empty cell, 1 to 8 for colours, and 9 for the overlay
		/// drawn on non-empty cells.
		/// </summary>
		private Bitmap[] BitColArray;
		public Minic[,] MinicsArray;
		/// <summary>
		/// The constructor points this at MinicsArray, so the match scan reads the live board.
		/// </summary>
		public Minic[,] TimeMArray;
		private Minic[] WorkColumn;

		#region Init
		public GameBoard()
		{
			
			rnd = new Random();
			MinicsArray = new Minic[Columns + 1 ,Rows + 1];
			TimeMArray = new Minic[Columns + 1 ,Rows + 1];
			MinicsArray.Initialize();
			TimeMArray.Initialize();
			for (int CoordX = 0; CoordX <= Columns; CoordX++)
			{


				
				for (int CoordY = 0; CoordY <= Rows; CoordY++)
				{
					// The upper bound is exclusive, so dealt colours are 1 to 8 and 0 stays free
					// to mean an empty cell.
					int Color = rnd.Next(1,9);
					MinicsArray[CoordX,CoordY] = new Minic(CoordX,CoordY,Color);
				}
				BitColArray = new Bitmap[10];
				BitColArray[0] = GraphOperations.LoadBitmap("Explode.jpg");
				BitColArray[1] = GraphOperations.LoadBitmap("Ball1.jpg");
				BitColArray[2] = GraphOperations.LoadBitmap("Ball2.jpg");
				BitColArray[3] = GraphOperations.LoadBitmap("Ball3.jpg");
				BitColArray[4] = GraphOperations.LoadBitmap("Ball4.jpg");
				BitColArray[5] = GraphOperations.LoadBitmap("Ball5.jpg");
				BitColArray[6] = GraphOperations.LoadBitmap("Ball6.jpg");
				BitColArray[7] = GraphOperations.LoadBitmap("Ball7.jpg");
				BitColArray[8] = GraphOperations.LoadBitmap("Ball8.jpg");
				BitColArray[9] = GraphOperations.LoadBitmap("eyes.bmp");
				TimeMArray = MinicsArray;
				
			}
		}

		
		public void FirstInitiate()
		{
		}
		#endregion

		/// <summary>
		/// Each cell is a 30-pixel square with its top-left at (45 + 30x, 135 + 30y), so cell (2,3)
		/// lands at (105, 225). The overlay goes on top of non-empty cells only.
		/// </summary>
		public void Draw(Graphics gx)
		{
			
			
			for (int CoordX = 0; CoordX <= Columns; CoordX++)
			{
				for (int CoordY = 0; CoordY <= Rows; CoordY++)
				{
					

					
					

					ImageAttributes imAttEyes = new ImageAttributes() ;
					// Overlay pixels that match the overlay's own pixel at (1,1) are drawn as
					// transparent.
					imAttEyes.SetColorKey(BitColArray[9].GetPixel(1,1),BitColArray[9].GetPixel(1,1));
					
					



					Bitmap Bit = BitColArray[MinicsArray[CoordX,CoordY].Color];
					gx.DrawImage(Bit,new Rectangle(CoordX * 30 + 45,CoordY * 30 + 135 , 30,30),0,0,30,30,GraphicsUnit.Pixel,new ImageAttributes()) ;
					if (MinicsArray[CoordX,CoordY].Color != 0)
					{
						gx.DrawImage(BitColArray[9],new Rectangle(CoordX * 30 + 45,CoordY * 30 + 135 , 30,30),0,0,30,30,GraphicsUnit.Pixel,imAttEyes) ;
					}
					imAttEyes.Dispose();
				}
			}
						
		}
		#region CalcArrayX

		/// <summary>
		/// In the returned mask, 1 marks a cell with at least two same-coloured orthogonal
		/// neighbours, and also those neighbours. For a row run at (1,2), (2,2), (3,2), only (2,2)
		/// has two matches, and its view marks all three cells.
		/// </summary>
		public int[,] ArrayX()
		{
			int[,] Range = new int[Rows + 1,Columns + 1]; 
			
			for (int CoordX = 0; CoordX <= Columns; CoordX++)
			{
				for (int CoordY = 0; CoordY <= Rows; CoordY++)
				{
					
					Minic minic = TimeMArray[CoordX, CoordY];
   
					int[,] ArrayXCount = CalcArrayX(minic, CoordX, CoordY);
				
					//A B C
					//D E F
					//G H I

					#region A
					try
					{
						// A slot already set to 1 is kept, so a later all-zero view cannot clear a
						// mark. Off-board neighbours throw IndexOutOfRangeException, which the
						// empty catch skips. The view is indexed [dy+1, dx+1], while Range is
						// indexed [x, y].
						if (Range[CoordX - 1,CoordY - 1] != 1)
						{
							Range[CoordX - 1,CoordY - 1] = ArrayXCount[0,0];
						}
					}
					catch (Exception){}
					#endregion

					#region B
					try
					{
						if (Range[CoordX,CoordY - 1] != 1)
						{
							Range[CoordX,CoordY - 1] = ArrayXCount[0,1];
						}
				
					}
					catch (Exception){}
					#endregion

					#region C
					try
					{
						if (Range[CoordX + 1,CoordY - 1] != 1)
						{
							Range[CoordX + 1,CoordY -1] = ArrayXCount[0,2];
						}
					}
					catch (Exception){}
					#endregion

					#region D
					try
					{					
						if (Range[CoordX - 1,CoordY] != 1)
						{
							Range[CoordX - 1,CoordY] = ArrayXCount[1,0];
						}
				
					}
					catch (Exception){}
					#endregion

					#region E
					try
					{
						if (Range[CoordX,CoordY] != 1)
						{
							Range[CoordX,CoordY] = ArrayXCount[1,1];
						}
					}
					catch (Exception){}
					#endregion

					#region F
					try
					{
						if (Range[CoordX + 1,CoordY] != 1)
						{
							Range[CoordX + 1,CoordY] = ArrayXCount[1,2];
						}
					}
					catch (Exception){}
					#endregion

					#region G
					try
					{
						if (Range[CoordX - 1,CoordY + 1] != 1)
						{
							Range[CoordX - 1,CoordY + 1] = ArrayXCount[2,0];
						}
					}
					catch (Exception){}
					#endregion

					#region H
					try
					{
						if (Range[CoordX,CoordY + 1] != 1)
						{
							Range[CoordX,CoordY + 1] = ArrayXCount[2,1];
						}
					}
					catch (Exception){}
					#endregion

					#region I
					try
					{
						if (Range[CoordX + 1,CoordY + 1] != 1)
						{
							Range[CoordX + 1,CoordY + 1] = ArrayXCount[2,2];
						}
					}
					catch (Exception){}
					#endregion


				}

			}

			return Range;
		}


		/// <summary>
		/// Compares the cell with its four orthogonal neighbours only, setting the view slot of
		/// each match and counting the matches. Neighbours off the board throw and are skipped, so
		/// a corner cell can match at most two.
		/// </summary>
		private int[,] CalcArrayX(Minic minic,int CoordX,int CoordY)
		{
			int Count = 0;
			int[,] ArrayX = new int[3,3];
			
			#region Count
			try
			{
				if (minic.Color == TimeMArray[CoordX - 1,CoordY].Color)
				{
					Count ++;
					ArrayX[1,0] = 1;
				}
			}
			catch (Exception)
			{}

			try
			{
				if (minic.Color == TimeMArray[CoordX + 1,CoordY].Color)
				{
					Count ++;
					ArrayX[1,2] = 1;
				}
			}
			catch (Exception)
			{}

			try
			{
				if (minic.Color == TimeMArray[CoordX,CoordY - 1].Color)
				{
					Count ++;
					ArrayX[0,1] = 1;
				}
			}
			catch (Exception)
			{}

			try
			{
				if (minic.Color == TimeMArray[CoordX,CoordY + 1].Color)
				{
					Count ++;
					ArrayX[2,1] = 1;
				}
			}
			catch (Exception)
			{}

			#endregion

			// With two or more matches the centre and the matching sides stay 1 and the corners
			// are zeroed; with fewer, the whole view is zero, so pairs never mark. An empty cell
			// never marks, so cells that a release has cleared are not counted again.
			if (Count >= 2 && minic.Color != 0)
			{

				ArrayX[1,1] = 1;
				ArrayX[0,0] = 0;
				ArrayX[0,2] = 0;
				ArrayX[2,0] = 0;
				ArrayX[2,2] = 0;
				return ArrayX;
			}
			else
			{
				ArrayX[0,0] = 0;
				ArrayX[0,1] = 0;
				ArrayX[0,2] = 0;
				ArrayX[1,0] = 0;
				ArrayX[1,1] = 0;
				ArrayX[1,2] = 0;
				ArrayX[2,0] = 0;
				ArrayX[2,1] = 0;
				ArrayX[2,2] = 0;
				return ArrayX;
			}



			
		}
		#endregion

		/// <summary>
		/// Rotates the array in place and returns the same array: Left turns [A,B,C,D] into
		/// [B,C,D,A], Right turns it into [D,A,B,C]. With both flags set, the right step undoes the
		/// left one. With either flag set, an empty array throws on the first read.
		/// </summary>
		public Minic[] DragRowOnce(Minic[] Row,bool Right,bool Left)
		{
			
			int Length;
			Minic Last;
			int i;
			
			if (Left)
			{
				Length = Row.Length  - 1;
				Last = Row[0];
				
				#region MoveLeft
				for (i = 0; i < Length; i ++)
				{
					Row[i] = Row[i+1];
				}
				#endregion
				Row[Length] = Last;


			}

			if (Right)
			{
				Length = Row.Length  - 1;
				Last = Row[Length];

				#region MoveRight
				for (i = Length; i >0; i--)
				{
					Row[i] = Row[i - 1];
				}
				#endregion

				Row[0] = Last;

			}

			return Row;

		}


		#region EmptyLift
		/// <summary>
		/// Looks at the last slot of a prefix that shrinks over time. If that slot is empty, the
		/// prefix is rotated right, which sends the empty cell to index 0; otherwise the prefix
		/// shrinks by one. Colours [3,0,5,0] become [0,3,0,5] and then [0,0,3,5], and non-empty
		/// cells keep their order.
		/// </summary>
		public Minic[] EmptyLift(Minic[] Column)
		{
			int EmptyLiftIndex = Column.Length -1;
			// Passes are capped at 12 in total. Once the remaining prefix is all empty, rotating
			// leaves its last slot empty, so only this count ends the loop.
			int LiftCount = 12;
	
			while ((EmptyLiftIndex >= 1) && (LiftCount >= 1))
			{
				WorkColumn = new Minic[EmptyLiftIndex + 1];
				WorkColumn.Initialize();
				for (int i = 0; i <= EmptyLiftIndex; i++)
				{
					
					WorkColumn[i] = Column[i];
					
				}
				if (WorkColumn[EmptyLiftIndex].Color == 0)
				{
					DragRowOnce(WorkColumn,true,false);
					
					for (int i = 0; i <= EmptyLiftIndex; i++)
					{
						// The Minic objects move between slots but keep their stored CoordX and
						// CoordY.
						Column[i] = WorkColumn[i];
					}
					LiftCount --;
				}
				else
				{
					EmptyLiftIndex --;
					LiftCount --;
				}

			}


			return Column;
		}
		#endregion




		
	}
}
