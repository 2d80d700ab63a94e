/*
 * A board piece: grid position and colour, all -1 from the parameterless constructor.
 */
using System.Drawing;

namespace Minizzles
{
	public class Minic
	{
		public int CoordX, CoordY, Color;

		public Minic()
		{
			CoordX = -1;
			CoordY = -1;
			Color = -1;
		}
		public Minic(int CoordX, int CoordY, int Color)
		{
			this.CoordX = CoordX;
			this.CoordY = CoordY;
			this.Color = Color;
		}
	}
}
