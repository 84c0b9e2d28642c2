using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace KnobControl2
{
	public enum PointerShapes{Rectangle,Elipse}

	public delegate void Knob2ValueChangedEventHandler(object Sender);

	public class KnobControl2:System.Windows.Forms.UserControl
	{
		#region Components

		
		private System.ComponentModel.Container components=null;

		private Bitmap _backBuffer = null;

		#endregion

		#region Private Fields
		private Image img;
		private Image _defaultImg;
		private int _minAngle=20;
		private int _maxAngle=340;
		private int _curAngle=20;

		private int _minVal=0;
		private int _maxVal=127;
		private int _curVal=0;
		private int lastY;
		private bool move=false;

		private float _pointerWidth=20;
		private float _pointerStart=3F;
		private float _pointerEnd=1.7F;
		private Color _pointerInnerColor;
		private Color _pointerOuterColor;
		private PointerShapes _pointerShape;
		#endregion		

		#region Events fields
		public event Knob2ValueChangedEventHandler  ValueChanged;

		/// <summary>
		/// Call this method to raise the ValueChanged event
		/// </summary>
		/// <param name="sender">Source of the event</param>
		protected virtual void OnValueChanged(Object sender)
		{
			if(ValueChanged!=null)
				ValueChanged(sender);
		}
		#endregion

		#region Controls Designer Code
		public KnobControl2()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Assign the gif file
			img=new Bitmap(this.GetType(),"Knob_Points2.gif");
			_defaultImg=img;
			_pointerInnerColor=Color.White;
			_pointerOuterColor=Color.White;
			_pointerShape= PointerShapes.Elipse;
      
		}
		/// <summary>
		/// The method containing the designer-generated code
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// KnobControl2
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "KnobControl2";
			this.Size = new System.Drawing.Size(45, 45);
			this.ResumeLayout(false);
		}
		#endregion

		#region Control Properties
		/// <summary>
		/// The value of the knob
		/// </summary>
		[Category("KnobControl2 Properties"), 
		Bindable(true), 
		Description("The value of the knob"),
		DefaultValue(0)]
		public int Value
		{
			get{
				return _curVal;
			}
			set
			{
				if(_curVal!=value)
				{
					if(value >= _maxVal)
						_curVal=_maxVal;
					else if(value <= _minVal)
						_curVal=_minVal; 
					else 
						_curVal=value;
					MoveKnob();
				}
			}
		}
		/// <summary>
		/// The minimal angle of the knob to rotate
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The minimum angle of the knob pointer"),
		DefaultValue(0)]
		public int MinAngle
		{
			get{
				return _minAngle;
			}
			set
			{
				if(value >= _maxAngle)
					_minAngle=_maxAngle-1;
				else if (value <= 0)
					_minAngle=0;
				else
					_minAngle=value ;
				MoveKnob();
			}
		}

		/// <summary>
		/// The maximum angle of the knob to rotate
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The maximum angle of the knob pointer"),
		DefaultValue(0)]
		public int MaxAngle
		{
			get
			{
				return _maxAngle;
			}
			set
			{
				if(value <= _minAngle)
					_maxAngle=_minAngle+1;
				else if(value >= 360)
					_maxAngle=360;
				else
					_maxAngle=value;
				MoveKnob();
			}
		}
		/// <summary>
		/// The range of values to show
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The maximum value of the knob"),
		DefaultValue(0)]
		public int MaxVal
		{
			get{
				return _maxVal;
			}
			set
			{
				if(value <= _minVal)
					_maxVal=_minVal+1;
				else if(value >= _maxAngle - _minAngle)
					_maxVal=_maxAngle-_minAngle;
				else
					_maxVal=value;
				if(_curVal>=_maxVal)
					_curVal=_maxVal;
				MoveKnob();
			}
		}

		/// <summary>
		/// Knob background image
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The knob background image"),
		DefaultValue(0)]
		public Image KnobImage
		{
			get
			{
				return img;
			}
			set
			{	if(value !=null)
				  {
					Image old=img;
					img=(Bitmap)value;
					// Only the picture that the constructor loads is the knob's own; a caller's stays the caller's.
					if(old==_defaultImg && old!=img)
						old.Dispose();
					MoveKnob();
				  }
			}
		}

		/// <summary>
		/// Pointer width value (The more the value the thinner the pointer)
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The 1/pointerWidth value"),
		DefaultValue(0)]
		public float PointerWidth
		{
			get
			{
				return _pointerWidth;
			}
			set
			{	if(value > 0)
				{
					_pointerWidth=value;
					MoveKnob();
				}
			}
		}

		/// <summary>
		/// Pointer start position value
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The 1/pointerStart value"),
		DefaultValue(0)]
		public float PointerStart
		{
			get
			{
				return _pointerStart;
			}
			set
			{	if(value >0)
				{
					_pointerStart=value;
					MoveKnob();
				}
			}
		}


		/// <summary>
		/// Pointer end position value
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The 1/pointerEnd value"),
		DefaultValue(0)]
		public float PointerEnd
		{
			get
			{
				return _pointerEnd;
			}
			set
			{	if(value >0)
				{
					_pointerEnd=value;
					MoveKnob();
				}
			}
		}


		/// <summary>
		/// Pointer Inner Color
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The knob inner Color"),
		DefaultValue(0)]
		public Color PointerInnerColor
		{
			get{
				return _pointerInnerColor;
			}
			set
			{
				_pointerInnerColor=value;
				MoveKnob();
			}
		}

		/// <summary>
		/// Pointer Outer Color
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The knob outer Color"),
		DefaultValue(0)]
		public Color PointerOuterColor
		{
			get{
				return _pointerOuterColor;
			}
			set
			{
				_pointerOuterColor=value;
				MoveKnob();
			}
		}

		/// <summary>
		/// Pointer shape
		/// </summary>
		[Category("KnobControl2 Properties"),
		Bindable(true),
		Description("The shape of the pointer"),
		DefaultValue(0)]
		public PointerShapes PointerShape
		{
			get{
				return _pointerShape;
			}
			set
			{ 
				_pointerShape=value;
				MoveKnob();
			}
		}
		#endregion

		#region Control Events (Mouse events)
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_backBuffer == null)
			{
				_backBuffer = new Bitmap(Width, Height);
			}
			Graphics g2 = Graphics.FromImage(_backBuffer);

			base.OnPaint(e);
			GraphicsPath pointerPath=new GraphicsPath();
			GraphicsPath gp2=new GraphicsPath();
			RectangleF rect=new RectangleF(0,0,Width,Height);
			gp2.AddRectangle(rect);

			int centerX=(Width/2);
			int centerY=(Height/2);
			g2.DrawImage(img,rect);
			

			float w = Width/_pointerWidth;

			if (_pointerShape==PointerShapes.Elipse)
				pointerPath.AddEllipse(centerX - (w/2),centerY/_pointerEnd ,w,centerY/_pointerStart);
			else if (_pointerShape==PointerShapes.Rectangle)
				pointerPath.AddRectangle(new RectangleF(centerX - (w/2),centerY/_pointerEnd ,w,centerY/_pointerStart));

			PathGradientBrush pgb = new PathGradientBrush (gp2);

			pgb.CenterColor =  _pointerInnerColor;
			pgb.SurroundColors = new Color[] {_pointerOuterColor};
			pgb.CenterPoint = new PointF(centerX,centerY);
			
			Matrix transform = new Matrix();

			transform.RotateAt(_curAngle + 180 ,new PointF(centerX,centerY));
			pointerPath.Transform(transform);

			g2.SmoothingMode=SmoothingMode.None;			
			g2.DrawPath(new Pen(pgb,1),pointerPath);
			g2.FillPath(pgb,pointerPath);
			
			pgb.Dispose();
			gp2.Dispose();
			pointerPath.Dispose();
			g2.Dispose();
			e.Graphics.DrawImageUnscaled(_backBuffer, 0, 0);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			_backBuffer = null;
			Invalidate ();
		}




		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			
		}



		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && move)
				 CalculateKnobValue(e.Y);
			
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Left)
			{
				move=true;
				lastY=e.Y;
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Left)
				move=false;
		}
		#endregion

		#region Private Methods 

		private void CalculateKnobValue(int movingY)
		{
			if(movingY>lastY)
			{
				int newVal=_curVal-(movingY-lastY);
				if(newVal<=_minVal-1)
					newVal=_minVal;
				_curVal=newVal;
				OnValueChanged(this);
				MoveKnob();	
			}
			else if(movingY<lastY)
			{
				int newVal=_curVal+(lastY-movingY);
				if(newVal>=_maxVal+1)
					newVal=_maxVal;
				_curVal=newVal;
				OnValueChanged(this);
				MoveKnob();	
			}
			lastY=movingY;
		}
		private void MoveKnob()
		{
			_curAngle=_minAngle+(int)(_curVal*(_maxAngle-_minAngle)/(float)(_maxVal-_minVal));
			Refresh();
		}


		#region Threading

		public override void Refresh()
		{
			if(InvokeRequired)
			{
				Invoke(new MethodInvoker(Refresh));
				return;
			}
			base.Refresh ();
		}



		#endregion

		#endregion

	}
}
