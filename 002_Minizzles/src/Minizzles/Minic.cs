/*
 * One board cell's grid position and colour; the parameterless constructor sets all three to -1.
 */
namespace Minizzles
{
	/// <summary>
	/// Summary description for Minic.
	/// </summary>
	public class Minic
	{
		public int CoordX;
		public int CoordY;
		public int Color;

		public Minic()
		{
			this.CoordX = -1;
			this.CoordY = -1;
			this.Color = -1;
		}
		
		public Minic(int CoordX,int CoordY,int Color)
		{
			this.CoordX = CoordX;
			this.CoordY = CoordY;
			this.Color = Color;
		}
	}
}
