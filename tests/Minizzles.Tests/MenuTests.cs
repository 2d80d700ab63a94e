/*
 * Checks the main menu a new GameForm shows: its title and background, the running logo, a button
 * lit while pressed, the How to Play pages and Exit.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Minizzles_v02;
using Xunit;

namespace Minizzles.Tests
{
	public class MenuTests
	{
		[Fact]
		public void StartShowsTheMenuAndRunsTheLogo()
		{
			using (GameForm Game = new GameForm())
			{
				Assert.Equal("Minizzles v0.2", Game.Text);
				Assert.Equal(GameForm.Art("MainMenuBack.jpg"), GameForm.Screen(Game).GetPixel(10, 200));
				// The logo frame must change within a 200 ms pump, so its timer runs from the
				// start.
				int Frame = (int) Game.Field("LogoFrame");
				GameForm.Pump(200);
				Assert.NotEqual(Frame, (int) Game.Field("LogoFrame"));
			}
		}

		[Fact]
		public void APressLightsTheButtonUntilRelease()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Press(118, 190);
				// While held, the area at (60,180) shows the pressed menu art; the release
				// restores the plain art.
				Assert.Equal(GameForm.Art("MainMenuBackP.jpg"), GameForm.Screen(Game).GetPixel(60, 180));
				Game.Release(118, 190);
				Assert.Equal(GameForm.Art("MainMenuBack.jpg"), GameForm.Screen(Game).GetPixel(60, 180));
			}
		}

		[Fact]
		public void HowToPlayPagesAndCloses()
		{
			using (GameForm Game = new GameForm())
			{
				Game.Tap(118, 190);
				HowToPlay Help = Application.OpenForms.OfType<HowToPlay>().Single();
				// OnMouseDown is protected, so the help form is pressed through reflection:
				// (170,293) turns the page, wrapping from page 3 to page 1, and (40,293) closes
				// it.
				MethodInfo Press = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.Equal(GameForm.Art("Page1.jpg"), GameForm.Screen(Help).GetPixel(120, 150));
				foreach (string Page in new string[] { "Page2.jpg", "Page3.jpg", "Page1.jpg" })
				{
					Press.Invoke(Help, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 170, 293, 0) });
					Assert.Equal(GameForm.Art(Page), GameForm.Screen(Help).GetPixel(120, 150));
				}
				Press.Invoke(Help, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 40, 293, 0) });
				Assert.True(Help.IsDisposed);
			}
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			GameForm Game = new GameForm();
			Game.Press(118, 260);
			Game.RaiseClick();
			GameForm.Pump(100);
			Assert.True(Game.IsDisposed);
		}
	}
}
