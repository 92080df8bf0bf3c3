using System;
using System.Windows.Forms;

namespace SMSRTUConfig.HelperModules
{
	/// <summary>
	/// Zero space UI control for 'Yes / No' boolean input and display
	/// </summary>
	public class BooleanLabel : System.Windows.Forms.Label
	{
		public enum eLabelType
		{
			YesNo,
			OnOff,
			EventAlarm
		}

		private eLabelType _labelType = eLabelType.OnOff;

		/// <summary>
		/// Pre-Initialisation of control
		/// </summary>
		public BooleanLabel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Property to set the type of output label the control will show / accept
		/// </summary>
		public eLabelType LabelType
		{
			get
			{
				return _labelType;
			}
			set
			{
				_labelType = value;
			}
		}

		/// <summary>
		/// Property to read boolean value back from the control
		/// </summary>
		public bool LabelValue
		{
			get
			{
				// Any text other than the true word reads as false, including text set outside
				// LabelValue.
				switch( _labelType )
				{
					case eLabelType.OnOff:
						return ( this.Text == "On" );
					case eLabelType.EventAlarm:
						return ( this.Text == "Alarm" );
					// YesNo and any unknown type fall back to Yes/No.
					default:
						return ( this.Text == "Yes" );
				}
			}
			set
			{
				switch( _labelType )
				{
					case eLabelType.OnOff:
						this.Text = ( value == true ? "On" : "Off" );
						break;
					case eLabelType.EventAlarm:
						this.Text = ( value == true ? "Alarm" : "Event" );
						break;
					default:
						this.Text = ( value == true ? "Yes" : "No" );
						break;
				}
			}
		}

		/// <summary>
		/// Function override to catch all mouse left clicks as value changers
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			// Text not matching the true word flips to the true word on click.
			switch( _labelType )
			{
				case eLabelType.OnOff:
					this.Text = ( this.Text == "On" ? "Off" : "On" );
					break;
				case eLabelType.EventAlarm:
					this.Text = ( this.Text == "Alarm" ? "Event" : "Alarm" );
					break;
				case eLabelType.YesNo:
					this.Text = ( this.Text == "Yes" ? "No" : "Yes" );
					break;
			}
			
			// Click handlers run after the text has already toggled, so they see the new value.
			base.OnClick( e );

			// Takes focus so the click also moves focus away from other editors.
			this.Focus();
		}

		#region Code hidden in the form editor
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		private System.ComponentModel.IContainer components;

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
		#endregion
	}
}
