using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// One window system and one message loop: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Uses the controls as a host form and its user do.
static class Ui
{
	// The colour, as ARGB, that the control paints at (x, y).
	public static int Pixel(Control control, int x, int y)
	{
		using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
		{
			control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
			return bitmap.GetPixel(x, y).ToArgb();
		}
	}

	public static Bitmap Plain(Color color)
	{
		Bitmap bitmap = new Bitmap(10, 10);
		using (Graphics g = Graphics.FromImage(bitmap))
		{
			g.Clear(color);
		}
		return bitmap;
	}

	// Calls the control's own OnMouseDown, OnMouseMove or OnMouseUp with the left button at height y.
	public static void Mouse(Control control, string handler, int y)
	{
		typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, y, 0) });
	}

	// Runs the action, closing each message box that it shows, and returns how many it showed.
	public static int ClosingMessages(Action action)
	{
		int shown = 0;
		using (Timer timer = new Timer())
		{
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					form.Close();
					shown++;
				}
			};
			timer.Start();
			action();
		}
		return shown;
	}
}
