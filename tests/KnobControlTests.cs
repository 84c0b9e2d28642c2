/*
 * Tests the first knob control, which paints one frame of a horizontal image strip for each value.
 * Every frame's red channel holds its index, so Frame can read back which frame a pixel came from.
 * The tests cover mapping Value to a frame, message boxes for values out of range, the MinVal and
 * MaxVal limits, NumPics and OffSet, dragging, and resizing.
 */
using System.Drawing;
using Xunit;

public class KnobControlTests
{
	// A strip of 10-pixel frames, frame i coloured (i, 200, 100).
	static Bitmap Strip(int frames)
	{
		// The red channel holds the frame index, so a strip can have at most 256 frames.
		Bitmap strip = new Bitmap(frames * 10, 10);
		using (Graphics g = Graphics.FromImage(strip))
		{
			for (int i = 0; i < frames; i++)
			{
				using (Brush brush = new SolidBrush(Color.FromArgb(i, 200, 100)))
				{
					g.FillRectangle(brush, i * 10, 0, 10, 10);
				}
			}
		}
		return strip;
	}

	static KnobControl.KnobControl Knob()
	{
		// X_Visible and Y_Visible are set to the strip's 10-pixel frame size.
		return new KnobControl.KnobControl { Size = new Size(40, 40), X_Visible = 10, Y_Visible = 10, KnobImage = Strip(128) };
	}

	// The strip frame that the control shows at (x, y), or -1 for none.
	static int Frame(KnobControl.KnobControl knob, int x, int y)
	{
		Color color = Color.FromArgb(Ui.Pixel(knob, x, y));
		// Green 200 and blue 100 mark a strip pixel. Any other colour returns −1.
		return color.G == 200 && color.B == 100 ? color.R : -1;
	}

	[Fact]
	public void PaintsTheFrameForValueStretchedToTheControl()
	{
		KnobControl.KnobControl knob = Knob();
		knob.Value = 64;
		Assert.Equal(64, Frame(knob, 3, 3));
		Assert.Equal(64, Frame(knob, 35, 35));
		knob.MinVal = 27;
		// The frame works out to (77 − 27) × 127 / (127 − 27).
		knob.Value = 77; // 127 / 100 x 50 = 63.5, truncated
		Assert.Equal(63, Frame(knob, 20, 20));
	}

	[Fact]
	public void ValueOutOfBoundsShowsItsMessageAndKeepsTheKnob()
	{
		KnobControl.KnobControl knob = Knob();
		knob.Value = 100;
		// Each out-of-range value shows exactly one message box, which the timer closes, and Value
		// and the painted frame stay at 100.
		Assert.Equal(1, Ui.ClosingMessages(delegate { knob.Value = 128; }));
		Assert.Equal(1, Ui.ClosingMessages(delegate { knob.Value = -1; }));
		Assert.Equal(100, knob.Value);
		Assert.Equal(100, Frame(knob, 20, 20));
	}

	[Fact]
	public void RangeKeepsValueInsideAndRefusesBadBounds()
	{
		KnobControl.KnobControl knob = Knob();
		knob.Value = 100;
		knob.MaxVal = 50;
		Assert.Equal(50, knob.Value);
		// These calls are not wrapped in ClosingMessages, and MaxVal stays 50.
		knob.MaxVal = 129; // above NumPics
		knob.MaxVal = 0; // not above MinVal
		Assert.Equal(50, knob.MaxVal);
		Assert.Equal(1, Ui.ClosingMessages(delegate { knob.MinVal = -1; }));
		Assert.Equal(1, Ui.ClosingMessages(delegate { knob.MinVal = 50; }));
		Assert.Equal(0, knob.MinVal);
		knob.Value = 10;
		knob.MinVal = 20;
		Assert.Equal(20, knob.Value);
	}

	[Fact]
	public void OwnStripSetsTheFrameWidthInEitherOrderAndOffSetShiftsTheStep()
	{
		// Whichever order sets NumPics and KnobImage, Value 127 maps to the strip's last frame, 3.
		KnobControl.KnobControl picsFirst = new KnobControl.KnobControl { Size = new Size(40, 40), X_Visible = 10, Y_Visible = 10, NumPics = 4, KnobImage = Strip(4), Value = 127 };
		KnobControl.KnobControl imageFirst = new KnobControl.KnobControl { Size = new Size(40, 40), X_Visible = 10, Y_Visible = 10, KnobImage = Strip(4), NumPics = 4, Value = 127 };
		Assert.Equal(3, Frame(picsFirst, 20, 20));
		Assert.Equal(3, Frame(imageFirst, 20, 20));

		KnobControl.KnobControl knob = Knob();
		knob.Value = 10;
		knob.OffSet = -10; // each step now passes two frames
		Assert.Equal(20, Frame(knob, 20, 20));
		knob.NumPics = 0;
		knob.X_Visible = 0;
		knob.Y_Visible = 0;
		knob.Value = 11;
		// Zero NumPics and visible sizes are accepted, and Value 11 still shows the doubled frame
		// 22.
		Assert.Equal(22, Frame(knob, 20, 20));
	}

	[Fact]
	public void DragUpRaisesAndDownLowersWithinTheRange()
	{
		KnobControl.KnobControl knob = Knob();
		int changes = 0;
		knob.ValueChanged += delegate { changes++; };
		Ui.Mouse(knob, "OnMouseDown", 100);
		Ui.Mouse(knob, "OnMouseMove", 70);
		Assert.Equal(30, knob.Value);
		Ui.Mouse(knob, "OnMouseMove", 80);
		Assert.Equal(20, knob.Value);
		Assert.Equal(20, Frame(knob, 20, 20));
		Ui.Mouse(knob, "OnMouseMove", 1000);
		Assert.Equal(0, knob.Value);
		Ui.Mouse(knob, "OnMouseMove", -1000);
		Assert.Equal(127, knob.Value);
		// There is one change for each of the four moves.
		Assert.Equal(4, changes);
		Ui.Mouse(knob, "OnMouseUp", -1000);
		Ui.Mouse(knob, "OnMouseMove", 0);
		Assert.Equal(127, knob.Value);
	}

	[Fact]
	public void ResizeStretchesTheFrameToTheNewSize()
	{
		KnobControl.KnobControl knob = Knob();
		knob.Value = 5;
		Assert.Equal(5, Frame(knob, 20, 20));
		knob.Size = new Size(80, 30);
		// With a non-square size, the frame still reaches the far corner.
		Assert.Equal(5, Frame(knob, 70, 25));
	}
}
