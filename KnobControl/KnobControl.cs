namespace KnobControl
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class KnobControl : System.Windows.Forms.UserControl
	{
		private int _minVal = 0;
		private int _curVal = 0;
		private float _offset = 0;
		private Bitmap _knobImage;
		private float x = 0;
		private int lastY;
		private bool move = false;
		private int _frameIndex;
		private int _numPics = 128;
		private Rectangle destRect;
		private GraphicsUnit units;
		private float _y = 0;
		/// <summary>
		/// Negative width of one frame in the strip. OnPaint reads the source at -(x), so the
		/// negative step turns into a positive left edge.
		/// </summary>
		private float _knobImageWidth = -60.01F;
		private int _maxVal = 127;
		private int _numPoints = 127;
		private Bitmap _backBuffer;
		private float _xVisible = 75;
		private float _yVisible = 75;
		public event KnobValueChangedEventHandler ValueChanged;
		private System.ComponentModel.Container components = null;
		
		protected virtual void OnValueChanged(Object Sender)
		{
			if (this.ValueChanged != null)
			{
				ValueChanged(Sender);
			}
		}

		public KnobControl()
		{
			InitializeComponent();
			InitKnob();
		}
		protected override void Dispose( bool disposing )
		{
			try
			  {
					if( disposing && components != null )
						{
							components.Dispose();
						}
					if (_backBuffer != null)
					{
						_backBuffer.Dispose();
					}
					if (_knobImage != null)
					{
						_knobImage.Dispose();
					}
					base.Dispose( disposing );
			}
			catch (Exception)
			{
			}
		}

		private void InitializeComponent() {
			// 
			// KnobControl
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.ImeMode = System.Windows.Forms.ImeMode.On;
			this.Name = "KnobControl";
			this.Size = new System.Drawing.Size(261, 209);
			this.Resize += new System.EventHandler(this.KnobControl_Resize);
		}
		
		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("The value of the knob")]
		public int Value
		{
			get
			{
				return _curVal;
			}
			set
			{
				if ((value < _minVal) | (value > _maxVal))
				{	
					// The value is left unchanged.
					MessageBox.Show("Value out of bounds");
					return;
				}
				_curVal = value;
				MoveKnob();
			}
		}
		
		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("The maximum value of the knob")]
		public int MaxVal
		{
			get
			{
				return _maxVal;
			}
			set		
			{
				//check if MaxVal is greater than image number
				if (value > _numPics)
				{
					// A maximum above the picture count is ignored without notice.
					return;
				}

				//check if MaxVal is less than or equal to MinVal
				if (value <= _minVal)
				{
					return;
				}

				_maxVal = value;
				// Both setters keep MaxVal above MinVal, so this is at least 1 and MoveKnob never
				// divides by zero.
				_numPoints = _maxVal - _minVal;

				if (_curVal > _maxVal)
				{
					// Keeps the current value inside the new range.
					_curVal = _maxVal;
				}
				MoveKnob();
			}
		}
		
		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("The minimum value of the knob")]
		public int MinVal
		{
			get
			{
				return _minVal;
			}
			set		
			{
				if (value < 0)
				{	
					MessageBox.Show("MinVal cannot be negative");
					return;
				}

				//check if MinVal is greater than or equal to MaxVal
				if (value >= _maxVal)
				{
					MessageBox.Show("MinVal must be less than MaxVal");
					return;
				}
				
				_minVal = value;
				_numPoints = _maxVal - _minVal;
				
				if (_curVal <= _minVal)
				{
					_curVal = _minVal;
				}
				MoveKnob();
			}
		}
		
	
		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("The number of knobs on the knob picture")]
		public int NumPics
		{
			get
			{
				return _numPics;
			}
			set
			{
				// Zero is ignored, since it would make the frame width infinite.
				if (value == 0) 
				{
					return;
				}
				else
				{
					_numPics = value;
					_knobImageWidth = -((float)_knobImage.Width / _numPics);
					MoveKnob();
				}
			}
		}

		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("X value of the visible part of the knob")]
		public float X_Visible
		{
			get
			{
				return _xVisible;
			}
			set
			{
				// The visible size is the source rectangle taken from the strip. Zero is ignored.
				if (value == 0)
				{
					return;
				}
				else
				{
					_xVisible = value;
					MoveKnob();
				}
			}
		}
		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("Y value of the visible part of the knob")]
		public float Y_Visible
		{
			get
			{
				return _yVisible;
			}
			set
			{
				if (value == 0)
				{
					return;
				}
				else
				{
					_yVisible = value;
					MoveKnob();
				}
			}
		}
		
		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("Tweak parameter to adjust picture on control")]
		public float OffSet
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
				MoveKnob();
			}
		}

		[Bindable(true), Category("KnobControl Properties"), DefaultValue(0),
		Description("Y value of the visible part of the knob")]
		public Image KnobImage
		{
			get
			{
				return _knobImage;
			}
			set
			{
				if (value != null)
				{
					Bitmap old = _knobImage;
					// The cast needs a Bitmap; any other Image type throws here.
					_knobImage = (Bitmap)value;
					// The control owns its picture (Dispose releases it), so the one replaced goes.
					if (old != _knobImage)
					{
						old.Dispose();
					}
					// Recomputed here and in NumPics, so the two can be set in either order. A
					// strip 7680 pixels wide with 128 pictures gives -60 per frame.
					_knobImageWidth = -((float)_knobImage.Width / _numPics);
					MoveKnob();
				}
			}
		}
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) 
		{
			if(e.Button == MouseButtons.Left & move) 
			{
				CalculateKnobValue(e.Y);
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) 
			{
				move = true;
				// Starting point for the drag deltas.
				lastY = e.Y;
			} 
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left) 
			{
				move = false;
			}
		}
		
		protected override void OnPaint(PaintEventArgs e) 
		{
			base.OnPaint(e);

			// Check to see if a backbuffering image has been created.
			if (_backBuffer == null) 
			{
				// Sized to the client area. OnSizeChanged drops it so it is rebuilt at the new
				// size here.
				_backBuffer = new Bitmap(this.ClientSize.Width,
					this.ClientSize.Height);
			}

			// Create a graphics object based on the buffering image.
			Graphics backBuffer = Graphics.FromImage(_backBuffer);

			// Draw the knob.
			backBuffer.DrawImage(_knobImage, destRect, 
				-(x), _y,
				_xVisible, _yVisible ,units);

			// Released before the buffer is drawn to the screen.
			backBuffer.Dispose();

			// Draws the image to the screen.
			e.Graphics.DrawImageUnscaled(_backBuffer, 0, 0);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent) 
		{
			// Do not allow the background to be painted
			// to avoid flashing. 
		}

		protected override void OnSizeChanged(System.EventArgs e) 
		{
			if (_backBuffer != null) 
			{
				_backBuffer.Dispose();
				_backBuffer = null;
			}

			base.OnSizeChanged(e);
		}
		//*********************** Calculate Knob Value **************************************************
		//This method calculates the value the knob is turned to based on the picture inputted
		//-------------------------------------------------------------------------------------------
		private void CalculateKnobValue(int movingY) 
		{
			// One pixel of vertical drag is one unit of value. Dragging down lowers it, dragging
			// up raises it, clamped to MinVal..MaxVal.
			if (movingY > lastY) 
			{
				//calculate current value
				int temp = _curVal - (movingY - lastY);
				//check for lower limit
				if (temp <= (_minVal - 1))
				{
					temp = _minVal;
				}
				_curVal = temp;
				// Raised on every vertical move, even when clamping leaves the value unchanged.
				// This is the only place ValueChanged is raised; the Value setter does not raise
				// it.
				OnValueChanged(this);
				MoveKnob();
			}
			else if (movingY < lastY) 
			{
				int temp = _curVal + (lastY - movingY);
				if (temp >= (_maxVal + 1))
				{
					temp = _maxVal;
				}
				_curVal = temp;
				OnValueChanged(this);
				MoveKnob();
			}
			// Kept per move so each call applies only the distance since the previous mouse event.
			lastY = movingY;
		}

		//*********************** Reposition the Knob ***************************************************
		//This method moves the knob to the correct position based on a min value, a max value and a mouse drag.
		//-------------------------------------------------------------------------------------------
		private void MoveKnob()
		{
			//based on the picture, make the picture move seamlessly.
			_frameIndex = (int)((float)(_numPics - 1) / _numPoints * (_curVal - _minVal));
			
			//calculate the X position for the picture
			x = (_knobImageWidth + _offset) * _frameIndex;
			// Frame index = (NumPics - 1) / (MaxVal - MinVal) * (Value - MinVal), truncated. With
			// 128 pictures, range 0..127 and Value 64, that is 127/127*64 = frame 64, and x =
			// (-60.01 + OffSet) * 64.
			this.Refresh();	
		}
		//**************************** Initialize the Knob **********************************************
		//This method is called when the knob is being initialized
		//-------------------------------------------------------------------------------------------
		private void InitKnob() 
		{
			//Load up the image
			_knobImage = new Bitmap(this.GetType(), "Knob64_points.gif");
			
			//create the rectangle
			destRect = new Rectangle(0, 0, this.Width, this.Height);

			//setting graphics unit to pixel
			units = GraphicsUnit.Pixel;

			//calculating the number of points on the screen
			//(max - min when 0 to 400 is 400 points when 
			//400 - 0 = 400)
			_numPoints = _maxVal - _minVal;
		}
		//*****************************resize the knob*******************
		private void KnobControl_Resize(object sender, System.EventArgs e)
		{
			//resize the rectangle
			destRect.Height = this.Height;
			// The destination tracks the control size, so the chosen frame is scaled to fill it.
			destRect.Width = this.Width;
			MoveKnob();			
		}
	}
	public delegate void KnobValueChangedEventHandler(object Sender);
}
