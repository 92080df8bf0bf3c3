/*
 * Draws one gate box on a Prodige.Drawing canvas: a round body showing "Add Gate", "AND" or "OR",
 * an input connector on its left edge, an output connector on its right, a rubber-band line that
 * follows the cursor during a connect drag, and a three-segment line to the connected element.
 * Each bounds change, connection change or ReLayout call re-runs Layout to reposition these
 * children. Animated moves and connect drags share one state field, advance only when an outside
 * caller invokes AnimateTick, and cannot run at the same time. Clicks on the body and connectors
 * are passed on through the three events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;      
using System.Drawing.Drawing2D;
using Prodige.Drawing;
using Prodige.Drawing.Styles;
using Prodige.Drawing.TextStyles;
using VellazaSerialComms;
using System.Windows.Forms;
using System.Reflection;

namespace SMSRTUConfig.ControlProgram
{
    public class BoxAndOr : Picture
    {
        // --------------------------------------------------------------------
        // Events / Delegates
        // --------------------------------------------------------------------
        public delegate void AndOrBoxClickDelegate(BoxAndOr box);
        /// <summary>
        /// The in and out connector events pass this box as an Element, so a listener can hand it
        /// straight to another box's SetConnectorMode or SetConnectedElement.
        /// </summary>
        public delegate void AndOrBoxInConnectorClickDelegate(Element box);
        public delegate void AndOrBoxOutConnectorClickDelegate(Element box);
        public event AndOrBoxInConnectorClickDelegate AndOrBoxInConnectorClick;
        public event AndOrBoxOutConnectorClickDelegate AndOrBoxOutConnectorClick;
        public event AndOrBoxClickDelegate AndOrBoxClick;

        // --------------------------------------------------------------------
        // Local Constants
        // --------------------------------------------------------------------
        private const string DEFAULT_TEXT = "Add Gate";
        /// <summary>
        /// Number of positions an animated move is split into; AnimateTick applies one per call, so
        /// a move lasts 25 ticks plus one more tick to return to the idle state.
        /// </summary>
        private const int MOVE_STEPS = 25;

        // --------------------------------------------------------------------
        // GUI
        // --------------------------------------------------------------------
        private Ellipse ellipse1;
        /// <summary>
        /// Output connector, an 8 by 8 square centred on the right edge of the body; pressing or
        /// clicking it starts a connection.
        /// </summary>
        private Prodige.Drawing.Rectangle rectOutConnector;
        /// <summary>
        /// Input connector, an 8 by 8 square centred on the left edge of the body; a click or
        /// mouse-up on it ends a connection.
        /// </summary>
        private Prodige.Drawing.Rectangle rectInConnector;
        /// <summary>
        /// Two-point rubber-band line: point 0 is pinned to the centre of the output connector by
        /// Layout and point 1 follows the cursor while the box is in connect mode.
        /// </summary>
        private Polyline plElastic;
        /// <summary>
        /// Four-point line to the connected element, shown only while _connectedElement is set.
        /// </summary>
        private Polyline plFixed;
        /// <summary>
        /// Builds the children and the three styles "Normal", "ConnectorGlow" and "Ghost"; every
        /// style name assigned elsewhere in this class must match one of these strings exactly.
        /// </summary>
        private void InitializeComponent()
        {
            this.ellipse1 = new Prodige.Drawing.Ellipse();
            this.rectOutConnector = new Prodige.Drawing.Rectangle();
            this.rectInConnector = new Prodige.Drawing.Rectangle();
            this.plElastic = new Prodige.Drawing.Polyline();
            this.plFixed = new Prodige.Drawing.Polyline();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // ellipse1
            // 
            this.ellipse1.Location = new Prodige.Drawing.Vector(0F, 0F);
            this.ellipse1.Size = new Prodige.Drawing.FSize(50F, 50F);
            this.ellipse1.Text = "Add Gate";
            Prodige.Drawing.Styles.TextAppearance textAppearance1 = new Prodige.Drawing.Styles.TextAppearance();
            textAppearance1.Size = 12F;
            this.ellipse1.TextAppearance = textAppearance1;
            this.ellipse1.Click += new Prodige.Drawing.InputEventHandler(this.ellipse1_Click);
            // 
            // rectOutConnector
            // 
            this.rectOutConnector.Location = new Prodige.Drawing.Vector(57F, 16F);
            this.rectOutConnector.Size = new Prodige.Drawing.FSize(8F, 8F);
            this.rectOutConnector.Style = "Normal";
            this.rectOutConnector.Click += new Prodige.Drawing.InputEventHandler(this.rectOutConnector_Click);
            this.rectOutConnector.MouseDown += new Prodige.Drawing.ElementMouseEventHandler(this.rectOutConnector_MouseDown);
            // 
            // rectInConnector
            // 
            this.rectInConnector.Location = new Prodige.Drawing.Vector(58F, 32F);
            this.rectInConnector.Size = new Prodige.Drawing.FSize(8F, 8F);
            this.rectInConnector.Style = "Normal";
            this.rectInConnector.Click += new Prodige.Drawing.InputEventHandler(this.rectInConnector_Click);
            this.rectInConnector.MouseUp += new Prodige.Drawing.ElementMouseEventHandler(this.rectInConnector_MouseUp);
            // 
            // plElastic
            // 
            this.plElastic.DrawAction = Prodige.Drawing.ShapeDrawAction.None;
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
            this.plFixed.DrawAction = Prodige.Drawing.ShapeDrawAction.None;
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
            // Elements
            // 
            this.Elements.AddRange(new Prodige.Drawing.Element[] {
            this.ellipse1,
            this.rectOutConnector,
            this.rectInConnector,
            this.plElastic,
            this.plFixed});
            // 
            // Styles
            // 
            this.Styles.Add(new Prodige.Drawing.Styles.Style("Normal", null, new Prodige.Drawing.Styles.SolidFill(System.Drawing.Color.White), null, null));
            this.Styles.Add(new Prodige.Drawing.Styles.Style("ConnectorGlow", null, new Prodige.Drawing.Styles.SolidFill(System.Drawing.Color.Lime), null, null));
            this.Styles.Add(new Prodige.Drawing.Styles.Style("Ghost", new Prodige.Drawing.Styles.Stroke(new Prodige.Drawing.Styles.SolidFill(0.5019608F)), new Prodige.Drawing.Styles.SolidFill(System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))))), new Prodige.Drawing.Styles.TextAppearance(new Prodige.Drawing.Styles.SolidFill(0.5019608F)), null));
            Prodige.Drawing.Styles.TextAppearance textAppearance2 = new Prodige.Drawing.Styles.TextAppearance();
            textAppearance2.Size = 11F;
            this.TextAppearance = textAppearance2;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        // --------------------------------------------------------------------
        // Private Data
        // --------------------------------------------------------------------
        private int _Id = -1;
        /// <summary>
        /// Returned by GetBoundsCore in place of a size computed from the children, so Layout
        /// places the children around this rectangle rather than the other way round.
        /// </summary>
        private FRectangle _bounds;
        /// <summary>
        /// Target of the fixed line; Layout calls GetInConnectorPoint on it by reflection, so any
        /// element type with a public parameterless method of that name returning a Vector can be
        /// connected, another BoxAndOr included.
        /// </summary>
        private Element _connectedElement;

        /// <summary>
        /// Index of the next entry of _movePos that AnimateTick applies.
        /// </summary>
        private int _animStep;
        private eAnimState _animState;
        /// <summary>
        /// Centre Y positions precomputed by MoveTo, one per animation step.
        /// </summary>
        private int[] _movePos;
        enum eAnimState
        {
            NONE,
            MOVE,
            CONNECT
        }

        // --------------------------------------------------------------------
        // CTor
        // --------------------------------------------------------------------
        public BoxAndOr()
            : base()
        {
            InitializeComponent();

            // Starts as an unused box: ghost styling and the "Add Gate" text, which IsInUse treats
            // as not in use.
            Ghost = true;
            // Takes the 50 by 50 body size as the initial bounds; the connectors sticking out
            // beyond the body are not counted.
            _bounds = new FRectangle(0, 0, ellipse1.Width, ellipse1.Height);

            // The elastic line stays hidden until SetConnectorMode turns connect mode on.
            plElastic.Visible = false;
        }

        // --------------------------------------------------------------------
        // Overridden for bounds
        // --------------------------------------------------------------------
        protected override FRectangle GetBoundsCore()
        {
            return _bounds;
        }
        protected override bool SetBoundsCore(FRectangle newBounds, BoundsChanges changes)
        {
            // Returning false for equal bounds also skips Layout, so setting the same bounds again
            // does not move any child.
            if (newBounds == _bounds)
            {
                return false;
            }
            else
            {
                _bounds = newBounds;
                Layout();
                return true;
            }
        }

        // --------------------------------------------------------------------
        // Layout
        // --------------------------------------------------------------------
        private void Layout()
        {
            // Layout the main elements
            ellipse1.Location = new Vector(_bounds.Left, _bounds.Top);
            // Centres each 8 by 8 connector on a vertical edge, half inside and half outside the
            // body: for bounds (0, 0, 50, 50) the input goes to (-4, 21) and the output to (46,
            // 21).
            rectInConnector.Location = new Vector(_bounds.Left-4, _bounds.Top + (_bounds.Height - 8) / 2);
            rectOutConnector.Location = new Vector(_bounds.Left + _bounds.Width-4, _bounds.Top + (_bounds.Height - 8) / 2);

            // Layout Connectors
            plElastic.Points[0] = new Vector(rectOutConnector.CenterX, rectOutConnector.CenterY);
            // With no connection the fixed line is hidden and its points are left as they were.
            plFixed.Visible = (_connectedElement != null);
            if (_connectedElement != null)
            {
                Type t = _connectedElement.GetType();
                MethodInfo m = t.GetMethod("GetInConnectorPoint");
                Vector v = (Vector)m.Invoke(_connectedElement, null);
                // Routes the line out of the output connector horizontally to 20 units left of the
                // target's input point, vertically to the target's height, then horizontally into
                // it; for an output edge at (54, 25) and a target point (200, 80) the points are
                // (54, 25), (180, 25), (180, 80), (200, 80).
                plFixed.Points[0] = new Vector(rectOutConnector.Right, rectOutConnector.CenterY);
                plFixed.Points[1] = new Vector(v.X - 20, rectOutConnector.CenterY);
                plFixed.Points[2] = new Vector(v.X - 20, v.Y);
                plFixed.Points[3] = new Vector(v.X , v.Y);
            }
        }

        // --------------------------------------------------------------------
        // Initialise
        // --------------------------------------------------------------------
        public void Initialise()
        {
            // Returns the box to its unused state: any move or drag is dropped, the connection is
            // cleared and Layout then hides the fixed line; Id and the position are kept.
            _animStep = 0;
            _animState = eAnimState.NONE;
            _connectedElement = null;
            plElastic.Visible = false;
            Ghost = true;
            Layout();
        }

        // --------------------------------------------------------------------
        // Public interface
        // --------------------------------------------------------------------
        public int Id
        {
            get
            {
                // Defaults to -1 until a caller assigns it.
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }

        // --------------------------------------------------------------------
        public bool Ghost
        {
            set
            {
                // Both branches set the text as well as the styles, so clearing Ghost always shows
                // "AND" and setting it always shows "Add Gate", whatever was shown before.
                if (value == true)
                {
                    ellipse1.Style = "Ghost";
                    rectInConnector.Style = "Ghost";
                    rectOutConnector.Style = "Ghost";
                    ellipse1.Text = DEFAULT_TEXT;
                }
                else
                {
                    ellipse1.Style = "Normal";
                    rectInConnector.Style = "Normal";
                    rectOutConnector.Style = "Normal";
                    ellipse1.Text = "AND";
                }
            }
            get
            {
                // Ghost is read back from the body's style, so SetConnectorGlowing on a connector
                // does not change it.
                return (ellipse1.Style == "Ghost");
            }
        }
        // --------------------------------------------------------------------
        public Level1Gate.GATEVALUE GateType
        {
            set
            {
                // AND and OR make the box a visible, non-ghost gate; any other value, NONE
                // included, only restores the "Add Gate" text and leaves style and visibility
                // unchanged.
                switch (value)
                {
                    case Level1Gate.GATEVALUE.AND:
                        Ghost = false;
                        ellipse1.Text = "AND";
                        Visible = true;
                        break;
                    case Level1Gate.GATEVALUE.OR:
                        Ghost = false;
                        ellipse1.Text = "OR";
                        Visible = true;
                        break;
                    default:
                        ellipse1.Text = DEFAULT_TEXT;
                        break;
                }
            }
            get
            {
                // The gate type is decoded from the displayed text: "Add Gate" gives NONE, "AND"
                // gives AND and any other text gives OR.
                if (!IsInUse())
                {
                    return Level1Gate.GATEVALUE.NONE;
                }
                else
                {
                    if (ellipse1.Text == "AND")
                    {
                        return Level1Gate.GATEVALUE.AND;
                    }
                    else
                    {
                        return Level1Gate.GATEVALUE.OR;
                    }
                }
            }
        }

        public bool IsInUse()
        {
            // Being in use is judged only by the body's text, so GateType, Ghost and the body
            // click handler all change it by changing that text.
            return (ellipse1.Text != DEFAULT_TEXT);
        }
        // --------------------------------------------------------------------
        public Vector GetInConnectorPoint()
        {
            // Left edge at vertical centre of the input connector; Layout of a box connected to
            // this one reaches it by reflection.
            return new Vector(rectInConnector.Left, rectInConnector.CenterY);
        }
        // --------------------------------------------------------------------

        public bool IsInConnectorGlowing()
        {
            return (rectInConnector.Style == "ConnectorGlow");
        }
        public void SetConnectorGlowing(bool value, bool inConnector)
        {
            Element el = rectInConnector;
            if (inConnector == false)
            {
                el = rectOutConnector;
            }

            if (value == true)
            {
                el.Style = "ConnectorGlow";
            }
            else
            {
                // Removing the glow falls back to the style matching the box's use, "Normal" when
                // in use and "Ghost" otherwise.
                el.Style = (IsInUse() == true) ? "Normal" : "Ghost";
            }
        }

        // --------------------------------------------------------------------
        public bool SetConnectorMode(bool turnOn, Element elConnection)
        {
            // A connect request is refused while another animation runs, before the connection
            // and layout change.
            if (turnOn && _animState != eAnimState.NONE)
            {
                return false;
            }
            // On a turn-off request the connection is stored and laid out before the state check,
            // so it takes effect even when false is returned because no drag was in progress.
            _connectedElement = elConnection;
            Layout();

            if (turnOn)
            {
                rectOutConnector.Style = "ConnectorGlow";
                // From here AnimateTick drags the elastic end to the cursor on each tick until
                // connect mode is turned off; MoveTo is refused meanwhile.
                _animState = eAnimState.CONNECT;

                plElastic.Visible = true;
            }
            else
            {
                if (_animState != eAnimState.CONNECT)
                {
                    return false;
                }

                rectOutConnector.Style = "Normal"; 
                _animState = eAnimState.NONE;

                plElastic.Visible = false;
            }

            return true;
        }

        // --------------------------------------------------------------------
        public bool MoveTo(int newY, bool fAnimate)
        {
            // Refused during another move or a connect drag; the caller sees false and the box
            // stays where it is.
            if (_animState != eAnimState.NONE)
            {
                return false;
            }

            // A non-animated move sets the centre directly and relies on the resulting bounds
            // change to lay the children out.
            if (fAnimate == false)
            {
                CenterY = newY;
                return true;
            }

            _animStep = 0;
            _animState = eAnimState.MOVE;

            // Positions are the box centre, not its top.
            int oldY = (int)CenterY;

            _movePos = new int[MOVE_STEPS];
            for (int s = 0; s < MOVE_STEPS; s++)
            {
                // Integer interpolation that includes both ends: moving from 100 to 148 gives 100
                // + 48 × s / 24, that is 100, 102, … 148; the division truncates toward zero, so
                // uneven steps lag slightly toward the start.
                _movePos[s] = oldY + ((newY - oldY) * s) / (MOVE_STEPS - 1);
            }

            return true;
        }

        // --------------------------------------------------------------------
        public Element GetConnectedElement()
        {
            return _connectedElement;
        }
        public void SetConnectedElement(Element el)
        {
            // Unlike SetConnectorMode this does not touch the animation state or the connector
            // glow.
            _connectedElement = el;
            Layout();
        }
        public void ReLayout()
        {
            Layout();
        }

        // --------------------------------------------------------------------
        public void AnimateTick()
        {
            // Intended to be called repeatedly by a timer or similar; in the idle state it does
            // nothing.
            switch (_animState)
            {
                case eAnimState.NONE:
                    break;

                case eAnimState.MOVE:
                    // The tick after the last position resets the state, so a new MoveTo is
                    // accepted only one tick after the box stops.
                    if (_animStep < MOVE_STEPS)
                    {
                        CenterY = _movePos[_animStep];
                        _animStep++;
                        Layout();
                    }
                    else
                    {
                        _animState = eAnimState.NONE;
                    }
                    break;

                case eAnimState.CONNECT:
                    // Converts the screen cursor position into the canvas's client coordinates so
                    // the elastic end lines up with the drawing.
                    System.Drawing.Point p = GetCanvas().PointToClient(System.Windows.Forms.Cursor.Position);
                    plElastic.Points[1] = new Vector(p.X, p.Y);
                    break;
            }
        }

        // --------------------------------------------------------------------
        // Handlers
        // --------------------------------------------------------------------
        private void ellipse1_Click(object sender, Prodige.Drawing.InputEventArgs e)
        {
            // A ghost box keeps its "Add Gate" text; only a box in use toggles between AND and OR,
            // and the event is raised in both cases.
            if (Ghost == false)
            {
                if (ellipse1.Text == "OR")
                {
                    ellipse1.Text = "AND";
                }
                else
                {
                    ellipse1.Text = "OR";
                }
            }

            if (AndOrBoxClick != null)
            {
                AndOrBoxClick(this);
            }
        }

        private void rectInConnector_Click(object sender, Prodige.Drawing.InputEventArgs e)
        {
            // Click and mouse-up both route here, so releasing a drag over the input connector
            // finishes a connection as well as a plain click.
            EndLineConnection();
        }
        private void rectInConnector_MouseUp(object sender, Prodige.Drawing.ElementMouseEventArgs e)
        {
            EndLineConnection();
        }
        private void EndLineConnection()
        {
            // Boxes not in use ignore connector input, so an unused box can be neither source nor
            // target of a connection.
            if (IsInUse() == false)
            {
                return;
            }

            if (AndOrBoxInConnectorClick != null)
            {
                AndOrBoxInConnectorClick(this);
            }
        }

        private void rectOutConnector_Click(object sender, Prodige.Drawing.InputEventArgs e)
        {
            // Click and mouse-down both route here, so pressing on the output connector starts a
            // connection without waiting for the click.
            StartLineConnection();
        }

        private void rectOutConnector_MouseDown(object sender, Prodige.Drawing.ElementMouseEventArgs e)
        {
            StartLineConnection();
        }
        private void StartLineConnection()
        {
            if (IsInUse() == false)
            {
                return;
            }

            if (AndOrBoxOutConnectorClick != null)
            {
                AndOrBoxOutConnectorClick(this);
            }
        }
    }
}
