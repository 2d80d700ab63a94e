// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Windows Mobile soft-keyboard panel. Desktop
// .NET and Mono have no such device part; this holds only what TopScore calls, so the program builds
// and runs with the desktop keyboard.
namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		public InputPanel()
		{
		}
	}
}
