using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SMSRTUConfig.HelperModules
{
	public delegate void EditLabelCancelledDelegate(object tag);
	public delegate void EditLabelValidatingDelegate(string value, object tag, ref bool cancel);
	public delegate void EditLabelValidatedDelegate(string value, object tag);

	/// <summary>
	/// Combination text display/input control
	/// </summary>
	public class EditLabel : System.Windows.Forms.UserControl
	{
		public event EditLabelCancelledDelegate EditLabelCancelled;
		public event EditLabelValidatingDelegate EditLabelValidating;
		public event EditLabelValidatedDelegate EditLabelValidated;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblStatic;
		private System.Windows.Forms.TextBox txtEdit;
		private System.Windows.Forms.Label lblWidth;
		/// <summary>
		/// One-shot timer used to defer the start of an edit by 50 ms so it begins after the
		/// current event has finished.
		/// </summary>
		private System.Windows.Forms.Timer _tmrStart = new System.Windows.Forms.Timer();
		/// <summary>
		/// Private variables
		/// </summary>
		private EditLabel _nextControl;
		private string _startText = string.Empty;
		private bool _numericsOnly = false;
		private int _editWidth = 100;
		private string _oldValue = string.Empty;
		private bool _ignoreLeave = false;
		private bool _phoneNumber = false;

		/// <summary>
		/// Pre-Initialises the control
		/// </summary>
		public EditLabel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Make sure the text edit control is invisible
			txtEdit.Visible = false;

			_tmrStart.Enabled = false;
			_tmrStart.Interval = 50;
			_tmrStart.Tick += new EventHandler( _tmrStart_Tick );
		}

		/// <summary>
		/// Code to start the edit process from outside of the control
		/// </summary>
		public void StartEdit()
		{
			_startText = string.Empty;
			_tmrStart.Enabled = true;
		}

		/// <summary>
		/// Code to start the edit process from outside of the control
		/// </summary>
		public void StartEdit( string withText)
		{
			_startText = withText;
			_tmrStart.Enabled = true;
		}

		/// <summary>
		/// Property to get or set the string contained in the label
		/// </summary>
		[Description("The string displayed in the label")]
		[Category("Behaviour")]
		public override string Text
		{
			get
			{
				return lblStatic.Text;
			}
			set
			{
				lblStatic.Text = value;
				SizeToText();
			}
		}

		/// <summary>
		/// Property to enable checking of the previous value of the edit
		/// </summary>
		public string PreviousValue
		{
			get
			{
				return _oldValue;
			}
		}

		/// <summary>
		/// Property to get or set the characters in one string link
		/// </summary>
		[Description("Number of characters the edit box will accept")]
		[Category("Behaviour")]
		public int MaxLen
		{
			get
			{
				return txtEdit.MaxLength;
			}
			set
			{
				txtEdit.MaxLength = value;
				// calculate the width based on fontsize etc
				Graphics g = this.CreateGraphics();
				SizeF size = g.MeasureString( "O", txtEdit.Font );
				g.Dispose();
				// Width is MaxLen times the width of an "O" in the edit font, e.g. 16 chars at 9
				// pixels gives 144, capped at 400.
				_editWidth = value * (int)size.Width;
				if( _editWidth > 400 ) _editWidth = 400;
			}
		}

		[Category("Behaviour")]
		[Description( "Specifies who gets the focus when tab is pressed" )]
		public EditLabel NextTabControl
		{
			set
			{
				_nextControl = value;
			}
		}

		[Category( "Behaviour" )]
		[Description( "When set, only numeric value characters are accepted via key input" )]
		public bool NumericsOnly
		{
			get
			{
				return _numericsOnly;
			}
			set
			{
				_numericsOnly = value;
			}
		}

		[Category( "Behaviour" )]
		[Description( "Specifies if the label should terminate ... if the text is too long" )]
		public bool UseEllipsis
		{
			get
			{
				return lblStatic.AutoEllipsis;
			}
			set
			{
				lblStatic.AutoEllipsis = value;
			}
		}

		/// <summary>
		/// Numerics and '+' only
		/// </summary>
		[Description( "When set, '+' and numeric value characters are accepted" )]
		[Category( "Behaviour" )]
		public bool PhoneNumber
		{
			get 
			{
				return _phoneNumber;
			}
			set 
			{
				_phoneNumber = value;
			}
		}

		/// <summary>
		/// Internal function to size the label to the width of the text it contains
		/// </summary>
		private void SizeToText()
		{
			// lblWidth is hidden and auto-sized, so its width after setting text is the measured
			// text width.
			lblWidth.Text = lblStatic.Text;
			if( lblWidth.Width < _editWidth )
			{
				// Shrinks the control to the text plus 2 pixels, but never wider than the edit
				// width.
				this.Width = lblWidth.Width + 2;
			}
			else
			{
				this.Width = _editWidth;
			}
		}

		/// <summary>
		/// Internal function to size the control to the width of the edit box
		/// </summary>
		private void SizeToEdit()
		{
			this.Width = _editWidth;
		}

		/// <summary>
		/// Handler to detect mouse click on the label
		/// </summary>
		private void EditLabel_Click(object sender, EventArgs e)
		{
			txtEdit.Visible = true;
			lblStatic.Visible = false;
			// Re-arms Leave handling for this edit session, since the previous end set it to
			// ignore.
			_ignoreLeave = false;
			_oldValue = lblStatic.Text;
			SizeToEdit();
			this.BringToFront();
			// An empty start text means edit the current label value; otherwise the supplied text
			// is shown instead.
			if( _startText.Length == 0 )
			{
				txtEdit.Text = lblStatic.Text;
			}
			else
			{
				txtEdit.Text = _startText;
			}

			txtEdit.Focus();
			txtEdit.SelectAll();
		}

		private void _tmrStart_Tick( object sender, EventArgs e )
		{
			// Disables first so the edit starts once per StartEdit call.
			_tmrStart.Enabled = false;
			EditLabel_Click( null, EventArgs.Empty );
		}

		/// <summary>
		/// Handler from key down event on the text edit
		/// </summary>
		private void txtEdit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
					// process the key down event and terminate the edit
					// and save the text to the label
					EndEdit( false );
					break;
				case Keys.Escape:
					// Terminate the edit and restore the previous value
					EndEdit( true );
					break;
			}
		}


		/// <summary>
		/// Function to end the text edit and update the label
		/// </summary>
		/// <returns>False if there was an issue and the edit should stay running</returns>
		private bool EndEdit( bool Cancelled )
		{
			if (Cancelled)
			{
				// Set before hiding the text box, because hiding it moves focus and raises Leave,
				// which would otherwise save the text.
				_ignoreLeave = true;
				txtEdit.Visible = false;
				lblStatic.Visible = true;
				SizeToText();

				// throw cancelled event if the edit was left empty
				// or there is no previous value to restore
				if( txtEdit.Text.Length == 0 || lblStatic.Text.Length == 0 )
				{
					if( EditLabelCancelled != null ) EditLabelCancelled( this.Tag );
				}
				txtEdit.Text = "";

				return true;
			}
			else
			{
				bool bValidateCancelled = false;

				// validate the entry
				if( EditLabelValidating != null ) EditLabelValidating( txtEdit.Text, this.Tag, ref bValidateCancelled );
				
				if( bValidateCancelled == false )
				{
					// make sure the control doesn't go over the edit again! Set before hiding
					// the text box, whose Leave would otherwise end the edit a second time.
					_ignoreLeave = true;

					lblStatic.Text = txtEdit.Text;
					txtEdit.Visible = false;
					lblStatic.Visible = true;
					SizeToText();

					// notify that the edit process has completed
					if( EditLabelValidated != null ) EditLabelValidated( txtEdit.Text, this.Tag );

					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Handled from PreviewKeyDown event on the edit box
		/// </summary>
		private void txtEdit_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			if ( e.KeyCode == Keys.Tab )
			{
				// Tab moves focus away, so Leave is suppressed and this handler ends the edit
				// itself.
				_ignoreLeave = true;
				if ( EndEdit(false) )
				{
					if( _nextControl != null && _nextControl.Visible )
					{
						_nextControl.StartEdit();
					}
				}
				else
				{
					// Validation failed, so the edit is restarted with the rejected text to let
					// the user correct it.
					StartEdit( txtEdit.Text );
				}
			}
		}

		/// <summary>
		/// Handled from Leave event on the edit box
		/// </summary>
		private void txtEdit_Leave(object sender, System.EventArgs e)
		{
			if ( _ignoreLeave == true ) return;

			if( EndEdit( false ) == false )
			{
				// Rejected text on leaving focus reopens the edit with that text through the
				// timer.
				StartEdit( txtEdit.Text );
			}
		}

		/// <summary>
		/// Handled from KeyPress event on the edit box
		/// This code cancels input of non numeric characters
		/// </summary>
		private void txtEdit_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if( NumericsOnly == true )
			{
				// Key 8 is backspace; '-' is allowed for negative values.
				if( ( e.KeyChar < '0' || e.KeyChar > '9' ) && ( e.KeyChar != 8 && e.KeyChar != '-' ) ) e.Handled = true;
			}
			else if( PhoneNumber == true )
			{
				if( e.KeyChar < '0' || e.KeyChar > '9' ) 
				{
					// Phone mode allows digits, backspace and '+' only; NumericsOnly takes
					// priority when both are set.
					if( e.KeyChar != 8 && e.KeyChar != '+' )
					{
						e.Handled = true;
					}
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblStatic = new System.Windows.Forms.Label();
			this.txtEdit = new System.Windows.Forms.TextBox();
			this.lblWidth = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblStatic
			// 
			this.lblStatic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.lblStatic.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblStatic.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStatic.ForeColor = System.Drawing.Color.White;
			this.lblStatic.Location = new System.Drawing.Point(0, 0);
			this.lblStatic.Name = "lblStatic";
			this.lblStatic.Size = new System.Drawing.Size(371, 20);
			this.lblStatic.TabIndex = 13;
			this.lblStatic.Tag = "32";
			this.lblStatic.Text = "EditLabel";
			this.lblStatic.Click += new System.EventHandler(this.EditLabel_Click);
			// 
			// txtEdit
			// 
			this.txtEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.txtEdit.Location = new System.Drawing.Point(0, 0);
			this.txtEdit.Name = "txtEdit";
			this.txtEdit.Size = new System.Drawing.Size(368, 20);
			this.txtEdit.TabIndex = 14;
			this.txtEdit.Visible = false;
			this.txtEdit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtEdit_PreviewKeyDown);
			this.txtEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEdit_KeyDown);
			this.txtEdit.Leave += new System.EventHandler(this.txtEdit_Leave);
			this.txtEdit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEdit_KeyPress);
			// 
			// lblWidth
			// 
			this.lblWidth.AutoSize = true;
			this.lblWidth.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblWidth.ForeColor = System.Drawing.Color.White;
			this.lblWidth.Location = new System.Drawing.Point(0, 0);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(74, 16);
			this.lblWidth.TabIndex = 15;
			this.lblWidth.Tag = "32";
			this.lblWidth.Text = "EditLabel";
			this.lblWidth.Visible = false;
			// 
			// EditLabel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblWidth);
			this.Controls.Add(this.lblStatic);
			this.Controls.Add(this.txtEdit);
			this.Name = "EditLabel";
			this.Size = new System.Drawing.Size(371, 20);
			this.Click += new System.EventHandler(this.EditLabel_Click);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
