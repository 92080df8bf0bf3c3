/*
 * Draws one box of a condition/outcome diagram: a rounded text rectangle with a small in- or
 * out-connector square, an elastic line that follows the mouse while a connection is being drawn,
 * and a fixed elbow line to a connected element. The box acts as a condition or, when TypeResult
 * is set, as an outcome; the type picks the placeholder text and which connector shows. The owner
 * must call AnimateTick repeatedly to drive a state machine held in _animState. ShowCondition runs
 * GROW, then a modal edit dialog, then SHRINK; MoveTo runs MOVE, and SetConnectorMode enters and
 * leaves CONNECT. A new animation is refused while _animState is not NONE, and clicks, finished
 * animations and connector use are reported through the events.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Prodige.Drawing;
using Prodige.Drawing.Styles;
using VellazaSerialComms;

namespace SMSRTUConfig.ControlProgram
{
	public class BoxLabel : Prodige.Drawing.Picture
	{
		public delegate void LabelBoxClickDelegate(BoxLabel lb);
		public event LabelBoxClickDelegate LabelBoxClick;

		public delegate void LabelBoxSelectCompleteDelegate(BoxLabel lb);
		public event LabelBoxSelectCompleteDelegate LabelBoxSelectComplete;

		public delegate void LabelBoxMoveCompleteDelegate(BoxLabel lb);
		public event LabelBoxMoveCompleteDelegate LabelBoxMoveComplete;

		/// <summary>
		/// The connector events pass this box as an Element and are raised only while the box is in
		/// use, that is, while its text differs from the placeholder.
		/// </summary>
		public delegate void LabelBoxInConnectorClickDelegate(Element box);
		public event LabelBoxInConnectorClickDelegate LabelBoxInConnectorClick;

		public delegate void LabelBoxOutConnectorClickDelegate(Element box);
		public event LabelBoxOutConnectorClickDelegate LabelBoxOutConnectorClick;

		/// <summary>
		/// MOVE_STEPS ticks make up a move animation; GROW_STEPS ticks make up each of the grow and
		/// shrink animations.
		/// </summary>
		private const int MOVE_STEPS = 25;
		private const int GROW_STEPS = 8;
		/// <summary>
		/// Size tables filled by the constructor: index 0 holds the minimum size and index
		/// GROW_STEPS - 1 the maximum. SHRINK reads them backwards.
		/// </summary>
		private int[] _widthSize = new int[GROW_STEPS];
		private int[] _heightSize = new int[GROW_STEPS];
		private const int MIN_WIDTH = 220;
		private const int MAX_WIDTH = 630;
		private const int MIN_HEIGHT = 30;
		private const int MAX_HEIGHT = 220;
		private const string DEFAULT_COND_TEXT = "Click to add a new condition";
		private const string DEFAULT_RSLT_TEXT = "Click to specify the outcome";
		/// <summary>
		/// Placeholder shown when the box has no content; TypeResult switches it, and IsInUse
		/// compares the text against it.
		/// </summary>
		private string _defaultText = DEFAULT_COND_TEXT;
		/// <summary>
		/// Text held before the dialog opens; a cancelled condition dialog puts it back.
		/// </summary>
		private string _savedText = string.Empty;

		private Rectangle rectText;
		/// <summary>
		/// plElastic has two points (out connector, mouse) and shows only in CONNECT; plFixed has
		/// four points and draws the elbow to _connectedElement.
		/// </summary>
		private Polyline plElastic;
		private Polyline plFixed;

		private Rectangle rectOutConnector;
		private Rectangle rectInConnector;
		private FRectangle _bounds;
		/// <summary>
		/// CenterY value for each MOVE tick, built by MoveTo.
		/// </summary>
		private int[] _movePos;

		private bool _typeResult;
		/// <summary>
		/// Set when the box lies in the lower half of the canvas, so GROW and SHRINK keep its
		/// bottom edge fixed.
		/// </summary>
		private bool _growUp;
		private Element _connectedElement;

		private CPCondition _savedCondition;
		private Escalation[] _savedResult;
		private bool _savedFlags;

		private int _animStep;
		private enum eAnimState { NONE, GROW, SHOW, SHRINK, MOVE, CONNECT };
		private eAnimState _animState;
		private DisplayUsers mAddressBook;
		private DisplayOverview mIOOverview;

		public BoxLabel(DisplayUsers addressBook, DisplayOverview ioOverview)
		{
			InitializeComponent();
			mAddressBook = addressBook;
			mIOOverview = ioOverview;
			Initialise();

			for (int i = 0; i < GROW_STEPS; ++i)
			{
				// Integer interpolation, for example i = 1: width 220 + 410/7 = 278, height 30 +
				// 190/7 = 57; i = 7 gives 630 and 220.
				_widthSize[i] = MIN_WIDTH + ((MAX_WIDTH - MIN_WIDTH) * i) / (GROW_STEPS - 1);
				_heightSize[i] = MIN_HEIGHT + ((MAX_HEIGHT - MIN_HEIGHT) * i) / (GROW_STEPS - 1);
			}
		}

		protected override FRectangle GetBoundsCore()
		{
			return _bounds;
		}

		protected override bool SetBoundsCore(FRectangle newBounds, BoundsChanges changes)
		{
			// An unchanged rectangle returns false and skips the relayout.
			if (newBounds == _bounds)
				return false;

			_bounds = newBounds;
			Layout();

			return true;
		}

		private void Layout()
		{
			rectText.Location = new Vector(_bounds.Left, _bounds.Top);
			// The 8x8 connectors straddle the left or right edge and are centred vertically; with
			// height 30 their top is _bounds.Top + 11.
			rectInConnector.Location = new Vector(_bounds.Left - 4.0f, _bounds.Top + (_bounds.Height - 8.0f) / 2.0f);
			rectOutConnector.Location = new Vector(_bounds.Left + _bounds.Width - 4.0f, _bounds.Top + (_bounds.Height - 8.0f) / 2.0f);

			// The elastic line's second point is set by AnimateTick during CONNECT.
			plElastic.Points[0] = new Vector(rectOutConnector.CenterX, rectOutConnector.CenterY);

			plFixed.Visible = (_connectedElement != null);
			if (_connectedElement != null)
			{
				// Call a method on the connected element to find out where it connects
				Type connectedElementType = _connectedElement.GetType();
				// The connected element must have a public parameterless GetInConnectorPoint that
				// returns a Vector, as this class has, because the method is found by name at run
				// time.
				MethodInfo methInfo = connectedElementType.GetMethod("GetInConnectorPoint");
				Vector p = (Vector)methInfo.Invoke(_connectedElement, null);

				// Elbow route: right from the out connector to 20 units left of the target,
				// vertically to the target's height, then across into the target point.
				plFixed.Points[0] = new Vector(rectOutConnector.Right, rectOutConnector.CenterY);
				plFixed.Points[1] = new Vector(p.X - 20.0f, rectOutConnector.CenterY);
				plFixed.Points[2] = new Vector(p.X - 20.0f, p.Y);
				plFixed.Points[3] = new Vector(p.X, p.Y);
			}
		}

		public void Initialise()
		{
			_animStep = 0;
			_animState = eAnimState.NONE;
			_connectedElement = null;

			_bounds = new FRectangle(0.0f, 0.0f, MIN_WIDTH, MIN_HEIGHT);
			plElastic.Visible = false;
			rectInConnector.Visible = false;
			rectOutConnector.Visible = true;
			SetText(string.Empty);
			_savedResult = null;
			_savedFlags = false;
			// A fresh empty condition replaces any earlier one.
			_savedCondition = new CPCondition();
		}

		public CPCondition EncodedCondition
		{
			get { return _savedCondition;}
			set
			{
				_savedCondition = value;
				// The shown text is derived from the condition. Non-empty text unghosts and shows
				// the box; empty text leads SetText to the ghosted placeholder.
				_savedText = frmEditCondition.ConditionToText(value, mIOOverview);
				if (_savedText != string.Empty)
				{
					Ghost = false;
					Visible = true;
				}
				SetText(_savedText);
			}
		}

		public Escalation[] ResultEscalation
		{
			get { return _savedResult;}
			set
			{
				_savedResult = value;
				// Same pattern as EncodedCondition, using the text built from the first
				// escalation.
				string s = ResultToText();
				if (s != string.Empty)
				{
					Ghost = false;
					Visible = true;
				}
				SetText(s);
			}
		}

		public bool ResultSendSMSonRTN
		{
			get { return _savedFlags;}
			set
			{
				_savedFlags = value;
			}
		}

		public bool Ghost
		{
			// Ghost reads the text rectangle's style only; the connectors may show other styles
			// such as ConnectorGlow.
			get						{ return rectText.Style == "Ghost";}
			set
			{
				rectText.Style = value ? "Ghost" : "Normal";
				rectInConnector.Style = value ? "Ghost" : "Normal";
				rectOutConnector.Style = value ? "Ghost" : "Normal";
			}
		}

		public bool IsInUse()
		{
			return (rectText.Text != _defaultText);
		}

		public bool TypeResult
		{
			get	{ return _typeResult; }
			set
			{
				_typeResult = value;
				if (_typeResult)
				{
					_defaultText = DEFAULT_RSLT_TEXT;
					rectInConnector.Visible = true;
					rectOutConnector.Visible = false;
				}
				else
				{
					_defaultText = DEFAULT_COND_TEXT;
					rectInConnector.Visible = false;
					rectOutConnector.Visible = true;
				}
				// Clearing the text after switching type shows the new placeholder and ghosts the
				// box.
				SetText(string.Empty);
				this.Layout();
			}
		}

		public Vector GetInConnectorPoint()
		{
			return new Vector(rectInConnector.Left, rectInConnector.CenterY);
		}

		public bool IsInConnectorGlowing()
		{
			return rectInConnector.Style == "ConnectorGlow";
		}

		public void SetConnectorGlowing(bool value, bool inConnector)
		{
			Element rect = rectInConnector;
			if (!inConnector) rect = rectOutConnector;
			if (value)
			{
				rect.Style = "ConnectorGlow";
			}
			else
			{
				// Turning the glow off restores Normal for a box in use and Ghost for one that is
				// not.
				rect.Style = this.IsInUse() ? "Normal" : "Ghost";
			}
		}

		public bool ShowCondition()
		{
			if (_animState != eAnimState.NONE)
				return false;

			_animStep = 0;
			_animState = eAnimState.GROW;
			_growUp = false;

			// The box grows upward when its top lies below half the canvas height.
			if (rectText.Top > Parent.GetCanvas().Height/2)
			{
				// Animate upwards
				_growUp = true;
			}
			Ghost = false;
			// The current text is kept for the dialog and for a cancel, and the box is emptied
			// while it grows. SHRINK shows the connectors and the fixed line again.
			_savedText = rectText.Text;
			rectText.Text = string.Empty;
			rectInConnector.Visible = false;
			rectOutConnector.Visible = false;
			plFixed.Visible = false;
			return true;
		}

		public bool MoveTo(int newY, bool fAnimate)
		{
			if (_animState != eAnimState.NONE)
				return false;

			if (!fAnimate)
			{
				CenterY = newY;
				return true;
			}
			_animStep = 0;
			_animState = eAnimState.MOVE;
			int oldY = (int)this.CenterY;
			_movePos = new int[MOVE_STEPS];
			for (int i = 0; i < MOVE_STEPS; ++i)
			{
				// Example with oldY 100 and newY 148: each tick adds 48*i/24, giving 100, 102, …
				// and 148 at i = 24.
				_movePos[i] = oldY + ((newY - oldY) * i) / (MOVE_STEPS - 1);
			}
			return true;
		}

		public bool SetConnectorMode(bool turnOn, Element elConnection)
		{
			// A connect request is refused while another animation runs, before the connection
			// and layout change.
			if (turnOn && _animState != eAnimState.NONE)
				return false;
			// When turning off, the connection and layout change before the CONNECT check, so the
			// call can return false after updating the connected element.
			_connectedElement = elConnection; 
			this.Layout();

			if (turnOn)
			{
				rectOutConnector.Style = "ConnectorGlow";
				_animState = eAnimState.CONNECT;
				plElastic.Visible = true;
			}
			else
			{
				if (_animState != eAnimState.CONNECT)
					return false;

				rectOutConnector.Style = "Normal";
				_animState = eAnimState.NONE;
				plElastic.Visible = false;
			}
			return true;
		}

		public Element GetConnectedElement()
		{
			return _connectedElement;
		}

		public void SetConnectedElement(Element el)
		{
			_connectedElement = el;
			Layout();
		}

		public void ReLayout()
		{
			Layout();
		}

		/// <summary>
		/// Each call advances the active animation by one step.
		/// </summary>
		public void AnimateTick()
		{
			switch (_animState)
			{
				case eAnimState.GROW :
					if (_animStep < GROW_STEPS)
					{
						// An outcome box keeps its right edge, so it widens to the left. A box
						// growing up keeps its bottom edge.
						float right = rectText.Right;
						FRectangle b = GetBoundsCore();
						rectText.Width = _widthSize[_animStep];
						rectText.Height = _heightSize[_animStep];
						if (_typeResult)
							rectText.Right = right;
						if (_growUp)
							rectText.Bottom = b.Bottom;
						++_animStep;
					}
					else
					{
						// SHOW lasts only while the modal dialog blocks this call; SHRINK starts
						// as soon as the dialog closes.
						_animState = eAnimState.SHOW;
						ShowDialog();
						_animStep = 0;
						_animState = eAnimState.SHRINK;
					}
					return;
				case eAnimState.SHRINK :
					if (_animStep < GROW_STEPS)
					{
						float right = rectText.Right;
						FRectangle b = GetBoundsCore();
						// Reads the size tables backwards, from index 7 down to 0.
						rectText.Width = _widthSize[GROW_STEPS - _animStep - 1];
						rectText.Height = _heightSize[GROW_STEPS - _animStep - 1];
						if (_typeResult)
							rectText.Right = right;
						if (_growUp)
							rectText.Bottom = b.Bottom;
						++_animStep;
					}
					else
					{
						_animState = eAnimState.NONE;
						if (_typeResult)
						{
							rectInConnector.Visible = true;
						}
						else
						{
							rectOutConnector.Visible = true;
						}
						if (_connectedElement != null)
						{
							plFixed.Visible = true;
						}
						if (LabelBoxSelectComplete != null)
							LabelBoxSelectComplete(this);
					}
					return;
				case eAnimState.MOVE :
					// A move takes MOVE_STEPS ticks plus one more tick that ends it and raises
					// LabelBoxMoveComplete.
					if (_animStep < MOVE_STEPS)
					{
						CenterY = _movePos[_animStep];
						++_animStep;
						Layout();
					}
					else
					{
						_animState = eAnimState.NONE;
						if (LabelBoxMoveComplete != null)
							LabelBoxMoveComplete(this);
					}
					return;
				// CONNECT never ends here; it lasts until SetConnectorMode(false, …). The screen
				// cursor position is converted to canvas client coordinates for the elastic end
				// point.
				case eAnimState.CONNECT :
				{
					// Take the present mouse position to define the end of the connector
					System.Drawing.Point mousepos = System.Windows.Forms.Cursor.Position;
					mousepos = this.GetCanvas().PointToClient(mousepos);
					plElastic.Points[1] = new Vector(mousepos.X, mousepos.Y);
					break;
				}
			}
		}

		private void SetText(string txt)
		{
			// Passing the placeholder counts as empty. Setting other text does not clear Ghost;
			// callers do that.
			if ((txt == string.Empty) || (txt == _defaultText))
			{
				rectText.Text = _defaultText;
				Ghost = true;
			}
			else
			{
				rectText.Text = txt;
			}
		}

		private void ShowDialog()
		{
			DialogResult result;
			FRectangle r = new FRectangle(rectText.Location, rectText.Size);

			if (!_typeResult)
			{
				frmEditCondition frmEditCondition = new frmEditCondition(mIOOverview);
				// The dialog is centred over the area the box covers at its largest size: left +
				// (630 - form width) / 2.
				frmEditCondition.Location = this.GetCanvas().PointToScreen(new System.Drawing.Point((int)r.Left + (MAX_WIDTH - frmEditCondition.Width) / 2, (int)r.Top + (MAX_HEIGHT - frmEditCondition.Height) / 2));

				// The placeholder is never passed to the dialog as an existing condition.
				if (_savedText != _defaultText)
				{
					frmEditCondition.SetResult(_savedText);
				}
				result = frmEditCondition.ShowDialog();
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					SetText(frmEditCondition.GetResult());
					// The dialog only builds a condition when the user goes through its steps; OK on
					// the text it was opened with keeps the condition held.
					if (frmEditCondition.GetResult() != _savedText)
						_savedCondition = frmEditCondition.GetCondition();
				}
				else
				{
					SetText(_savedText);
				}
				frmEditCondition.Dispose();
				return;
			}

			frmEditResult frmEditResult = new frmEditResult(mAddressBook, mIOOverview);
			frmEditResult.Location = this.GetCanvas().PointToScreen(new System.Drawing.Point((int)r.Left + (MAX_WIDTH - frmEditResult.Width) / 2, (int)r.Top + (MAX_HEIGHT - frmEditResult.Height) / 2));
			// The dialog is seeded with the held outcome; a cancel leaves it unchanged, but the
			// text is rebuilt either way.
			frmEditResult.SetResult(_savedResult, _savedFlags);
			result = frmEditResult.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				frmEditResult.GetResult(out _savedResult, out _savedFlags);
			}
			frmEditResult.Dispose();
			SetText(ResultToText());
		}

		private string ResultToText()
		{
            if (_savedResult == null)
            {
                return string.Empty;
            }
            // The shown text depends only on the first escalation.
            if (_savedResult[0] == null)
            {
                return string.Empty;
            }
            // A user id of 255 counts as no outcome, so the placeholder is shown.
            if (_savedResult[0].userId == 255)
            {
                // Means no outcome specified
                return string.Empty;
            }
            if (_savedResult[0].userId == Constants.LocalRTUId)
            {
                return "Alter Local I/O";
            }
            if (mAddressBook.IsUserAnRTU(_savedResult[0].userId))
            {
                return "Alter Remote I/O";
            }
            return "Send SMS to " + mAddressBook.GetUserName(_savedResult[0].userId); 
		}


		private void rectText_Click(object sender, Prodige.Drawing.InputEventArgs e)
		{
			if (LabelBoxClick != null)
				LabelBoxClick(this);
		}

		private void rectInConnector_Click(object sender, Prodige.Drawing.InputEventArgs e)
		{
            EndLineConnection();
        }

        private void rectInConnector_MouseUp(object sender, Prodige.Drawing.ElementMouseEventArgs e)
		{
            EndLineConnection();
		}

        /// <summary>
        /// A box still showing its placeholder can neither finish nor start a connection.
        /// </summary>
        private void EndLineConnection()
        {
            if (!IsInUse())
                return;
            if (LabelBoxInConnectorClick != null)
                LabelBoxInConnectorClick(this);

        }

        private void rectOutConnector_Click(object sender, Prodige.Drawing.InputEventArgs e)
		{
            StartLineConnection();
        }

        private void rectOutConnector_MouseDown(object sender, Prodige.Drawing.ElementMouseEventArgs e)
		{
            StartLineConnection();
        }

        private void StartLineConnection()
        {
            if (!IsInUse())
                return;
            if (LabelBoxOutConnectorClick != null)
                LabelBoxOutConnectorClick(this);

        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
		{
            this.rectText = new Prodige.Drawing.Rectangle();
            this.plElastic = new Prodige.Drawing.Polyline();
            this.plFixed = new Prodige.Drawing.Polyline();
            this.rectOutConnector = new Prodige.Drawing.Rectangle();
            this.rectInConnector = new Prodige.Drawing.Rectangle();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // rectText
            // 
            Prodige.Drawing.Styles.TextAppearance textAppearance1 = new Prodige.Drawing.Styles.TextAppearance();
            this.rectText.CornerRadii = new Prodige.Drawing.Radii(10F);
            this.rectText.Location = new Prodige.Drawing.Vector(5F, 5F);
            this.rectText.Size = new Prodige.Drawing.FSize(220F, 30F);
            this.rectText.Style = "Ghost";
            textAppearance1.ClipToBounds = true;
            textAppearance1.Size = 9F;
            textAppearance1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            textAppearance1.Wrap = true;
            this.rectText.TextAppearance = textAppearance1;
            this.rectText.Click += new Prodige.Drawing.InputEventHandler(this.rectText_Click);
            // 
            // plElastic
            // 
            this.plElastic.DrawAction = Prodige.Drawing.ShapeDrawAction.Filled;
            this.plElastic.Points.AddRange(new Prodige.Drawing.Vector[] {
                                                                            new Prodige.Drawing.Vector(0F, 0F),
                                                                            new Prodige.Drawing.Vector(50F, 0F)});
            Prodige.Drawing.Styles.Stroke stroke1 = new Prodige.Drawing.Styles.Stroke(System.Drawing.Color.Black);
            stroke1.TransformWidth = false;
            stroke1.Width = 2F;
            this.plElastic.Stroke = stroke1;
            // 
            // plFixed
            // 
            this.plFixed.DrawAction = Prodige.Drawing.ShapeDrawAction.Filled;
            this.plFixed.Points.AddRange(new Prodige.Drawing.Vector[] {
                                                                          new Prodige.Drawing.Vector(0F, 0F),
                                                                          new Prodige.Drawing.Vector(0F, 0F),
                                                                          new Prodige.Drawing.Vector(0F, 0F),
                                                                          new Prodige.Drawing.Vector(50F, 0F)});
            Prodige.Drawing.Styles.Stroke stroke2 = new Prodige.Drawing.Styles.Stroke(System.Drawing.Color.Black);
            stroke2.TransformWidth = false;
            stroke2.Width = 2F;
            this.plFixed.Stroke = stroke2;
            // 
            // rectOutConnector
            // 
            this.rectOutConnector.Location = new Prodige.Drawing.Vector(234F, 23F);
            this.rectOutConnector.Size = new Prodige.Drawing.FSize(8F, 8F);
            this.rectOutConnector.Style = "Ghost";
            this.rectOutConnector.Click += new Prodige.Drawing.InputEventHandler(this.rectOutConnector_Click);
            this.rectOutConnector.MouseDown += new Prodige.Drawing.ElementMouseEventHandler(this.rectOutConnector_MouseDown);
            // 
            // rectInConnector
            // 
            this.rectInConnector.Location = new Prodige.Drawing.Vector(235F, 9F);
            this.rectInConnector.Size = new Prodige.Drawing.FSize(8F, 8F);
            this.rectInConnector.Style = "Ghost";
            this.rectInConnector.Click += new Prodige.Drawing.InputEventHandler(this.rectInConnector_Click);
            this.rectInConnector.MouseUp += new Prodige.Drawing.ElementMouseEventHandler(this.rectInConnector_MouseUp);
            // 
            // BoxLabel
            // 
            this.Elements.AddRange(new Prodige.Drawing.Element[] {
                                                                     this.rectText,
                                                                     this.plElastic,
                                                                     this.plFixed,
                                                                     this.rectOutConnector,
                                                                     this.rectInConnector});
            this.Styles.Add(new Prodige.Drawing.Styles.Style("Ghost", new Prodige.Drawing.Styles.Stroke(new Prodige.Drawing.Styles.SolidFill(0.5019608F)), new Prodige.Drawing.Styles.SolidFill(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192)))), new Prodige.Drawing.Styles.TextAppearance(new Prodige.Drawing.Styles.SolidFill(0.5019608F)), null));
            this.Styles.Add(new Prodige.Drawing.Styles.Style("Normal", null, new Prodige.Drawing.Styles.SolidFill(System.Drawing.Color.White), null, null));
            this.Styles.Add(new Prodige.Drawing.Styles.Style("ConnectorGlow", null, new Prodige.Drawing.Styles.SolidFill(System.Drawing.Color.Lime), null, null));
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

	}
}
