/*
 * Tests the second knob control by reading pixels it paints and by setting its properties. The
 * checks cover the pointer angle for a value, clamping of values, angles and MaxVal, the pointer's
 * look, mouse dragging, setting Value from a worker thread, and resizing. Every test starts from a
 * fresh 100×100 knob over a plain blue image.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using KnobControl2;
using Xunit;

public class KnobControl2Tests
{
	static readonly int Blue = Color.Blue.ToArgb();
	static readonly int White = Color.White.ToArgb();

	static KnobControl2.KnobControl2 Knob()
	{
		// The image is only 10×10, yet later tests read blue at (80, 20), so the image covers the
		// whole control.
		return new KnobControl2.KnobControl2 { Size = new Size(100, 100), KnobImage = Ui.Plain(Color.Blue) };
	}

	// The colour 12 pixels from the centre, in the direction turned clockwise from up by the given degrees.
	static int Pointer(KnobControl2.KnobControl2 knob, double degrees)
	{
		double radians = degrees * Math.PI / 180;
		// Sine gives x and minus cosine gives y, so 0° is up and angles grow clockwise. At 200°, x
		// = 50 − 4.1 → 45 and y = 50 + 11.3 → 61, which is below and left of the centre.
		return Ui.Pixel(knob, (int)(50 + 12 * Math.Sin(radians)), (int)(50 - 12 * Math.Cos(radians)));
	}

	[Fact]
	public void PaintsTheBackgroundAndThePointerTurnedToValue()
	{
		KnobControl2.KnobControl2 knob = Knob();
		Assert.Equal(Blue, Ui.Pixel(knob, 80, 20));
		// Value 0 points at 200° and the default maximum 127 points at 160°, a clockwise sweep of
		// 320°.
		Assert.Equal(White, Pointer(knob, 200)); // down-left
		Assert.Equal(Blue, Pointer(knob, 160));
		knob.Value = 64;
		Assert.Equal(White, Pointer(knob, 0)); // up
		knob.Value = 127;
		Assert.Equal(White, Pointer(knob, 160)); // down-right
	}

	[Fact]
	public void ValueFromCodeIsClampedToTheRange()
	{
		KnobControl2.KnobControl2 knob = Knob();
		knob.Value = 500;
		Assert.Equal(127, knob.Value);
		knob.Value = -5;
		Assert.Equal(0, knob.Value);
	}

	[Fact]
	public void AnglesStayInOrderWithinAFullTurn()
	{
		KnobControl2.KnobControl2 knob = Knob();
		// MinAngle is capped one below the default MaxAngle, giving 339. Once MinAngle is 0, a
		// negative MaxAngle rises to 1, one above it, and 500 is capped at a full turn.
		knob.MinAngle = 400;
		Assert.Equal(339, knob.MinAngle);
		knob.MinAngle = -5;
		Assert.Equal(0, knob.MinAngle);
		knob.MaxAngle = 500;
		Assert.Equal(360, knob.MaxAngle);
		knob.MaxAngle = -1;
		Assert.Equal(1, knob.MaxAngle);
	}

	[Fact]
	public void MaxValStaysWithinTheAnglesAndPullsValueDown()
	{
		KnobControl2.KnobControl2 knob = Knob();
		knob.MaxVal = 0;
		Assert.Equal(1, knob.MaxVal);
		// 1000 is cut to 320, the same number of degrees as the default sweep.
		knob.MaxVal = 1000;
		Assert.Equal(320, knob.MaxVal);
		knob.Value = 100;
		// Lowering MaxVal below the current Value pulls Value down with it.
		knob.MaxVal = 50;
		Assert.Equal(50, knob.Value);
	}

	[Fact]
	public void PointerLookFollowsItsProperties()
	{
		KnobControl2.KnobControl2 knob = Knob();
		knob.MinAngle = 0; // Value 0 now points straight down
		Assert.Equal(Blue, Ui.Pixel(knob, 50, 85));
		knob.PointerEnd = 5; // from 50 / 5 pixels off the rim
		knob.PointerStart = 1; // 50 / 1 pixels long
		knob.PointerWidth = 5; // 100 / 5 pixels wide
		Assert.Equal(White, Ui.Pixel(knob, 50, 85));
		Assert.Equal(White, Ui.Pixel(knob, 50, 45));
		Assert.Equal(White, Ui.Pixel(knob, 42, 65));
		Assert.Equal(Blue, Ui.Pixel(knob, 42, 88)); // outside the ellipse
		knob.PointerShape = PointerShapes.Rectangle;
		Assert.Equal(White, Ui.Pixel(knob, 42, 88));
		// Zero and negative pointer sizes are accepted, and the rectangle still paints the same
		// pixel.
		knob.PointerWidth = 0;
		knob.PointerStart = -1;
		knob.PointerEnd = 0;
		Assert.Equal(White, Ui.Pixel(knob, 42, 88));
		knob.PointerInnerColor = Color.Red;
		knob.PointerOuterColor = Color.Red;
		Assert.Equal(Color.Red.ToArgb(), Ui.Pixel(knob, 50, 65));
		knob.KnobImage = Ui.Plain(Color.Lime);
		Assert.Equal(Color.Lime.ToArgb(), Ui.Pixel(knob, 80, 20));
	}

	[Fact]
	public void DragUpRaisesAndDownLowersAndAQuickMoveStopsAtTheEnd()
	{
		KnobControl2.KnobControl2 knob = Knob();
		int changes = 0;
		knob.ValueChanged += delegate { changes++; };
		// The handlers get a left-button event at the given height, so each pixel moved up raises
		// the value by one. The move to 130 goes below 0 and is clamped. The move to −1000 is
		// clamped at 127.
		Ui.Mouse(knob, "OnMouseDown", 100);
		Ui.Mouse(knob, "OnMouseMove", 70);
		Assert.Equal(30, knob.Value);
		Ui.Mouse(knob, "OnMouseMove", 130);
		Assert.Equal(0, knob.Value);
		Ui.Mouse(knob, "OnMouseMove", -1000);
		Assert.Equal(127, knob.Value);
		Assert.Equal(White, Pointer(knob, 160));
		// This is one event for each of the three moves.
		Assert.Equal(3, changes);
		// After the button is released, further moves leave the value alone.
		Ui.Mouse(knob, "OnMouseUp", -1000);
		Ui.Mouse(knob, "OnMouseMove", 0);
		Assert.Equal(127, knob.Value);
	}

	[Fact]
	public void ValueFromAWorkerThreadRepaintsOnTheUiThread()
	{
		KnobControl2.KnobControl2 knob = Knob();
		Form form = new Form();
		form.Controls.Add(knob);
		Exception error = null;
		bool check = Control.CheckForIllegalCrossThreadCalls;
		Control.CheckForIllegalCrossThreadCalls = true;
		form.Shown += delegate
		{
			// The worker starts only once the form is shown, so the form's handle exists for
			// BeginInvoke.
			new Thread(delegate()
			{
				try
				{
					knob.Value = 64;
				}
				catch (Exception e)
				{
					error = e;
				}
				form.BeginInvoke(new MethodInvoker(form.Close));
			}).Start();
		};
		Application.Run(form);
		Control.CheckForIllegalCrossThreadCalls = check;
		Assert.Null(error);
		Assert.Equal(64, knob.Value);
	}

	[Fact]
	public void ResizeRebuildsTheBackBuffer()
	{
		KnobControl2.KnobControl2 knob = Knob();
		knob.Size = new Size(40, 40);
		Assert.Equal(Blue, Ui.Pixel(knob, 30, 30));
		knob.Size = new Size(100, 100);
		// (90, 90) lies outside the 40×40 size used just before, so blue there shows the buffer
		// was rebuilt at the new size.
		Assert.Equal(Blue, Ui.Pixel(knob, 90, 90));
	}
}
