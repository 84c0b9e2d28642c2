/*
 * Builds a window with two knob controls, each paired with a label. Each label is filled from its
 * knob's Value before its handler is attached, so it shows the starting value before any change.
 * Application.Run then shows the form and keeps it open until it is closed.
 */
namespace Example
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	// A form holding one knob of each kind, each with a label beside it that shows its value.
	public class Program
	{
		/// <summary>
		/// Windows Forms expects its UI thread to be a single-threaded apartment.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Form form = new Form();
			form.Text = "Knob controls";
			form.ClientSize = new Size(340, 100);

			KnobControl.KnobControl knob = new KnobControl.KnobControl();
			knob.Location = new Point(20, 20);
			// The first knob gets an explicit size, and its X_Visible and Y_Visible are set to the
			// same 60; the second knob keeps its default size.
			knob.Size = new Size(60, 60);
			knob.X_Visible = 60;
			knob.Y_Visible = 60;
			Label knobLabel = new Label();
			knobLabel.Location = new Point(90, 42);
			knobLabel.Text = knob.Value.ToString();
			// The handler reads Value when the event fires, so the label always shows the value
			// after the change.
			knob.ValueChanged += delegate { knobLabel.Text = knob.Value.ToString(); };

			KnobControl2.KnobControl2 knob2 = new KnobControl2.KnobControl2();
			knob2.Location = new Point(200, 27);
			Label knob2Label = new Label();
			knob2Label.Location = new Point(255, 42);
			knob2Label.Text = knob2.Value.ToString();
			knob2.ValueChanged += delegate { knob2Label.Text = knob2.Value.ToString(); };

			form.Controls.AddRange(new Control[] { knob, knobLabel, knob2, knob2Label });
			// Blocks until the form is closed.
			Application.Run(form);
		}
	}
}
