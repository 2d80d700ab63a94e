using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Minizzles_v02;
using Xunit;

namespace Minizzles.Tests
{
	public class TopScoreTests
	{
		/// <summary>
		/// The dialog as job 7 opens it; the player types a name and taps OK.
		/// </summary>
		private class ScoreForm : TopScore
		{
			public ScoreForm(int Score) : base(Score)
			{
				Show();
				GameForm.Pump(100);
			}

			public void EnterName(string Name)
			{
				Controls.OfType<TextBox>().Single(Box => Box.MaxLength == 10).Text = Name;
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 118, 165, 0));
				OnClick(EventArgs.Empty);
			}
		}

		private static readonly string Table = Path.Combine(Path.GetDirectoryName(typeof(TopScore).Assembly.Location), "chrt.ttc");

		private static void Enter(int Score, string Name)
		{
			using (ScoreForm Top = new ScoreForm(Score))
			{
				Top.EnterName(Name);
			}
		}

		[Fact]
		public void AnEntryTakesTheFirstPlaceItEqualsOrBeats()
		{
			File.WriteAllLines(Table, Enumerable.Range(0, 10).SelectMany(i => new string[] { "Old" + i, (1000 - i * 100).ToString() }));
			Enter(500, "Tie");
			string[] Lines = File.ReadAllLines(Table);
			Assert.Equal(20, Lines.Length);
			Assert.Equal(new string[] { "Old4", "600", "Tie", "500", "Old5", "500" }, Lines.Skip(8).Take(6));
			Assert.Equal(new string[] { "Old8", "200" }, Lines.Skip(18));

			// A new dialog reads the table back.
			Enter(950, "New");
			Lines = File.ReadAllLines(Table);
			Assert.Equal(new string[] { "Old0", "1000", "New", "950", "Old1", "900" }, Lines.Take(6));
			Assert.Equal(new string[] { "Tie", "500", "Old5", "500" }, Lines.Skip(12).Take(4));
		}

		[Fact]
		public void WithNoTableTheEntryTakesTheFirstPlace()
		{
			File.Delete(Table);
			Enter(42, "First");
			string[] Lines = File.ReadAllLines(Table);
			Assert.Equal(20, Lines.Length);
			Assert.Equal(new string[] { "First", "42" }, Lines.Take(2));

			// The empty slots come back from the file as empty lines. OK tapped again while the
			// list shows enters nothing more.
			using (ScoreForm Top = new ScoreForm(7))
			{
				Top.EnterName("Second");
				Top.EnterName("Second");
			}
			Lines = File.ReadAllLines(Table);
			Assert.Equal(new string[] { "First", "42", "Second", "7", "", "" }, Lines.Take(6));
		}
	}
}
