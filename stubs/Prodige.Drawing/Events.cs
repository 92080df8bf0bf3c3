// Stand-in for the Prodige.Drawing library (not served by any registry): only the members this program uses.
using System;
using System.Windows.Forms;

namespace Prodige.Drawing
{
	public delegate void InputEventHandler(object sender, InputEventArgs e);
	public delegate void ElementMouseEventHandler(object sender, ElementMouseEventArgs e);

	public class InputEventArgs : EventArgs
	{
		// Canvas coordinates of the pointer.
		public readonly Vector Location;

		public InputEventArgs(Vector location)
		{
			Location = location;
		}
	}

	public class ElementMouseEventArgs : InputEventArgs
	{
		public readonly MouseButtons Button;

		public ElementMouseEventArgs(Vector location, MouseButtons button) : base(location)
		{
			Button = button;
		}
	}
}
