/*
 * Keeps a 5 by 5 grid of coloured pieces, paints it, and works out which pieces form matches. Rows
 * and Columns return the highest index rather than a count, so every loop runs 0 through 4 and
 * both arrays have 5 slots per side. A piece's Color indexes the bitmap table: 1 to 8 are balls, 0
 * is the explosion picture and 9 the eyes overlay. After construction TimeMArray names the same
 * grid as MinicsArray, so the match search reads exactly the pieces Draw paints.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Minizzles
{
	public class GameBoard
	{
		private Random rnd;
		Bitmap[] BitColArray;

		public Minic[,] MinicsArray;
		public Minic[,] TimeMArray;
		private Minic[]		WorkColumn;
		public int Rows
		{
			get{return 4;}
		}

		public int Columns
		{
			get{return 4;}
		}
		
		public GameBoard()
		{
			rnd = new Random();
			MinicsArray = new Minic[Columns+1, Rows+1];
			TimeMArray = new Minic[Columns+1, Rows+1];
			MinicsArray.Initialize();
			TimeMArray.Initialize();

			for(int c = 0 ; c <= Columns ; c++)
			{
				for(int r = 0 ; r <= Columns ; r++)
				{
					int minicsColor=0;

					// Random.Next excludes its upper bound, so colours run 1 to 8 and no piece
					// starts empty.
					minicsColor = rnd.Next(1,9);
					MinicsArray[c,r] = new Minic(c,r,minicsColor);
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
		/// <summary>
		/// Each cell is a 30-pixel square at x = c*30+45, y = r*30+135, so cell (2,1) lands at
		/// (105,165).
		/// </summary>
		public void Draw(Graphics gx)
		{
			for(int c = 0 ; c <= Columns ; c++)
			{
				for(int r = 0 ; r <= Rows ; r++)
				{
					ImageAttributes imAttr = new ImageAttributes();
					imAttr.SetColorKey(BitColArray[MinicsArray[c, r].Color].GetPixel(1, 1),BitColArray[MinicsArray[c, r].Color].GetPixel(1, 1));
					ImageAttributes eyesAttr = new ImageAttributes();
					eyesAttr.SetColorKey(BitColArray[9].GetPixel(1, 1),BitColArray[9].GetPixel(1, 1));
					Bitmap Ball = BitColArray[MinicsArray[c, r].Color];
					gx.DrawImage(Ball,new Rectangle(c*30+45,r*30+135,30,30),0,0,30,30,GraphicsUnit.Pixel,new ImageAttributes());
					// Empty cells show only the explosion picture; the others get the eyes drawn
					// over the ball, with the colour of eyes pixel (1,1) keyed out as transparent.
					if(MinicsArray[c, r].Color != 0 )
					{
						gx.DrawImage(BitColArray[9],new Rectangle(c*30+45,r*30+135,30,30),0,0,30,30,GraphicsUnit.Pixel,eyesAttr);
					}
					imAttr.Dispose();
					eyesAttr.Dispose();
				}
			}
		}
		/// <summary>
		/// Returns a grid indexed [x,y] where 1 marks a piece in a match. Each cell's 3 by 3 patch
		/// is laid over its neighbourhood, and a 1 already written is never overwritten, so marks
		/// from different cells accumulate.
		/// </summary>
		public int[,] ArrayX()
		{
			int CoordX;
			int CoordY;
			int[,] ArrayXXX = new int[Rows+1, Columns+1];
			Minic Mminic;
			int[,] SmallArrayX;

			for(CoordX=0 ; CoordX <= Columns ; CoordX++)
			{
				for(CoordY=0 ; CoordY <= Rows ; CoordY++)
				{
					Mminic = TimeMArray[CoordX,CoordY];
					// For a colour-3 piece at (2,2) with colour-3 pieces at (1,2) and (3,2), the
					// patch has 1s at [1,0], [1,1] and [1,2], which mark (1,2), (2,2) and (3,2).
					SmallArrayX = CalcArrayX(Mminic, CoordX, CoordY);
					// [i-1,j-1] [i,j-1] [i+1,j-1]
					// [i-1,j  ] [i,j  ] [i+1,j  ]
					// [i-1,j+1] [i,j+1] [i+1,j+1]

					//----> x
					// [0,0][0,1][0,2]
					// [1,0][1,1][1,2]
					// [2,0][2,1][2,2]
					// y
					// |
					// v
					// -----------------------------------------------
					try
					{
						// Patch [dy+1, dx+1] lands on [CoordX+dx, CoordY+dy]; on the border the
						// index is out of range, the exception is caught and that write skipped.
						if(ArrayXXX[CoordX-1, CoordY-1] != 1)
							ArrayXXX[CoordX-1, CoordY-1] = SmallArrayX[0,0];
					}
					catch(Exception){}
					try{if(ArrayXXX[CoordX  , CoordY-1] != 1)ArrayXXX[CoordX  , CoordY-1] = SmallArrayX[0,1];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX+1, CoordY-1] != 1)ArrayXXX[CoordX+1, CoordY-1] = SmallArrayX[0,2];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX-1, CoordY  ] != 1)ArrayXXX[CoordX-1, CoordY  ] = SmallArrayX[1,0];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX  , CoordY  ] != 1)ArrayXXX[CoordX  , CoordY  ] = SmallArrayX[1,1];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX+1, CoordY  ] != 1)ArrayXXX[CoordX+1, CoordY  ] = SmallArrayX[1,2];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX-1, CoordY+1] != 1)ArrayXXX[CoordX-1, CoordY+1] = SmallArrayX[2,0];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX  , CoordY+1] != 1)ArrayXXX[CoordX  , CoordY+1] = SmallArrayX[2,1];}
					catch(Exception){}
					try{if(ArrayXXX[CoordX+1, CoordY+1] != 1)ArrayXXX[CoordX+1, CoordY+1] = SmallArrayX[2,2];}
					catch(Exception){}
				}
			}
			return ArrayXXX;
		}
		/// <summary>
		/// A cell matches when at least two of its four orthogonal neighbours share its colour;
		/// then it and those neighbours are marked. Diagonals are never marked. An empty cell
		/// (colour 0) never matches, so cells that a release has cleared are not counted again.
		/// </summary>
		private int[,] CalcArrayX(Minic minic, int CoordX, int CoordY)
		{
			int SameColorCount=0;
			int[,] SmallArray = new int[3,3];

			SameColorCount = 0;

			// A neighbour past the border throws on indexing and the catch leaves it uncounted, so
			// corner cells have two neighbours to test and edge cells three.
			try
			{
				if(minic.Color == TimeMArray[CoordX-1, CoordY].Color)
				{
					SameColorCount++;
					SmallArray[1,0] = 1;
				}
			}
			catch(Exception){}
			try
			{
				if(minic.Color == TimeMArray[CoordX+1, CoordY].Color)
				{
					SameColorCount++;
					SmallArray[1,2] = 1;
				}
			}
			catch(Exception){}
			try
			{
				if(minic.Color == TimeMArray[CoordX  , CoordY-1].Color)
				{
					SameColorCount++;
					SmallArray[0,1] = 1;
				}
			}
			catch(Exception){}
			try
			{
				if(minic.Color == TimeMArray[CoordX  , CoordY+1].Color)
				{
					SameColorCount++;
					SmallArray[2,1] = 1;
				}
			}
			catch(Exception){}
			if(SameColorCount >= 2 && minic.Color != 0)
			{
				SmallArray[1,1] = 1;
				SmallArray[0,0] = 0;
				SmallArray[0,2] = 0;
				SmallArray[2,0] = 0;
				SmallArray[2,2] = 0;
				return SmallArray;
			}
			// Without a match the neighbours already flagged are cleared, so the caller gets an
			// all-zero patch.
			SmallArray[0,0] = 0;
			SmallArray[0,1] = 0;
			SmallArray[0,2] = 0;
			SmallArray[1,0] = 0;
			SmallArray[1,1] = 0;
			SmallArray[1,2] = 0;
			SmallArray[2,0] = 0;
			SmallArray[2,1] = 0;
			SmallArray[2,2] = 0;
			return SmallArray;
		}
		/// <summary>
		/// Rotates Row by one place in place and returns the same array: Left turns [A,B,C,D] into
		/// [B,C,D,A], Right into [D,A,B,C]. With both flags the rotations cancel.
		/// </summary>
		public Minic[] DragRowOnce(Minic[] Row, bool Right, bool Left)
		{
			if(Left)
			{
				int i=0;
				int l=0;
				Minic minicTemp = new Minic();
				l=Row.Length-1;
				minicTemp = Row[0];
				for(i=0 ; i < l ; i++)
				{
					Row[i] = Row[i+1];
				}
				Row[l] = minicTemp;
			}
			if(Right)
			{
				int i=0;
				int l=0;
				Minic minicTemp = new Minic();
				l=Row.Length-1;
				minicTemp = Row[l];
				for(i=l ; i > 0 ; i--)
				{
					Row[i] = Row[i-1];
				}
				Row[0] = minicTemp;
			}
			return Row;
		}
		/// <summary>
		/// Moves colour-0 pieces toward index 0, keeping the others in order. If the last piece of
		/// the prefix Column[0..ArrLength] is empty the prefix rotates right, carrying it to the
		/// front; otherwise the prefix shrinks by one. Colours [1,0,2,0] become [0,1,0,2], the
		/// prefix shrinks past 2, then [0,1,0] becomes [0,0,1].
		/// </summary>
		public Minic[] EmptyLift(Minic[] Column)
		{
			int ArrLength=0;
			ArrLength = Column.Length-1;
			int ii=0;
			// Rotating an all-empty prefix changes nothing and never shrinks it, so this 12-step
			// cap is what ends the loop then.
			ii = 12;
			while(ArrLength>=1 && ii >= 1)
			{
				// The prefix is copied out so DragRowOnce rotates only that part, then copied
				// back.
				WorkColumn = new Minic[ArrLength+1];
				WorkColumn.Initialize();
				for(int i=0 ; i <= ArrLength ; i++)
				{
					WorkColumn[i] = Column[i];
				}
				if(WorkColumn[ArrLength].Color == 0 )
				{
					DragRowOnce(WorkColumn, true, false);
					for(int i=0 ; i <= ArrLength ; i++)
					{
						Column[i] = WorkColumn[i];
					}
					ii--;
				}
				else
				{
					ArrLength--;
					ii--;
				}
			}
			return Column;
		}
		
	}
}
