/*
 * Shows an alarm escalation state as one icon from an image list, plus an hh:mm:ss label for the
 * four escalation steps. Callers pass either a STATE value or an EscalationState, and the
 * EscalationState overload reduces its input to a STATE and, for escalation steps, a time in
 * seconds. SetState skips calls that repeat the last state and critical flag, so the image and
 * label visibility change only when one of them changes.
 */
namespace SMSRTUConfig.HelperModules
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using VellazaSerialComms;

  // class shows an icon and possible a time associated with an escalation state
  public class AlarmStatus: System.Windows.Forms.UserControl
    {
        #region managed
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList ilStates;
        private System.Windows.Forms.PictureBox pbStatus;
        private System.Windows.Forms.Label lblTime;

        protected override void Dispose(bool disposing)
        {
            // The image list is created inside components, so disposing components also frees the
            // image list.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmStatus));
            this.ilStates = new System.Windows.Forms.ImageList(this.components);
            this.pbStatus = new System.Windows.Forms.PictureBox();
            this.lblTime = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // ilStates
            // 
            this.ilStates.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilStates.ImageStream")));
            this.ilStates.TransparentColor = System.Drawing.Color.Transparent;
            this.ilStates.Images.SetKeyName(0, "alarm-enabled-1.png");
            this.ilStates.Images.SetKeyName(1, "alarm-disabled.png");
            this.ilStates.Images.SetKeyName(2, "alarm-1.png");
            this.ilStates.Images.SetKeyName(3, "alarm-2.png");
            this.ilStates.Images.SetKeyName(4, "alarm-3.png");
            this.ilStates.Images.SetKeyName(5, "alarm-4.png");
            this.ilStates.Images.SetKeyName(6, "alarm-end-1.png");
            this.ilStates.Images.SetKeyName(7, "alarm-ack-1.png");
            this.ilStates.Images.SetKeyName(8, "alarm-enabled-2.png");
            this.ilStates.Images.SetKeyName(9, "alarm-disabled2.png");
            this.ilStates.Images.SetKeyName(10, "alarm-1-2.png");
            this.ilStates.Images.SetKeyName(11, "alarm-2-2.png");
            this.ilStates.Images.SetKeyName(12, "alarm-3-2.png");
            this.ilStates.Images.SetKeyName(13, "alarm-4-2.png");
            this.ilStates.Images.SetKeyName(14, "alarm-end-2.png");
            this.ilStates.Images.SetKeyName(15, "alarm-ack-2.png");
            // 
            // pbStatus
            // 
            this.pbStatus.Location = new System.Drawing.Point(0, 0);
            this.pbStatus.Margin = new System.Windows.Forms.Padding(0);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new System.Drawing.Size(22, 24);
            this.pbStatus.TabIndex = 0;
            this.pbStatus.TabStop = false;
            // 
            // lblTime
            // 
            this.lblTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTime.ForeColor = System.Drawing.Color.White;
            this.lblTime.Location = new System.Drawing.Point(22, 4);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(58, 20);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = "10:32:00";
            // 
            // AlarmStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbStatus);
            this.Controls.Add(this.lblTime);
            this.Name = "AlarmStatus";
            this.Size = new System.Drawing.Size(82, 24);
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        public enum STATE
          {
          None,
          Enabled,
          Disabled,
          Esc1,
          Esc2,
          Esc3,
          Esc4,
          Complete,
          Ack,

          // don't care
          Invalid
          }

        #region Members

        /// <summary>
        /// Starts as Invalid so the constructor's first SetState(None, false) differs from it and
        /// is not skipped.
        /// </summary>
        private AlarmStatus.STATE _oldState = AlarmStatus.STATE.Invalid;
        private bool _oldCritical = false;
        #endregion


        /////////////////////////////////////////////////////////////// Methods
        #region Methods

    public AlarmStatus()
      {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      SetState(STATE.None, false);
      // Sets the label text to 00:00:00, but the label stays hidden because the None state hides
      // it.
      SetTime(0);
      }


    // set an object state
    public void SetState(STATE newState, bool fCritical)
      {
      // only set if changed
      if (newState == _oldState && fCritical == _oldCritical)
        return;

      _oldState = newState;
      _oldCritical = fCritical;
      // The image list holds eight normal images at indexes 0 to 7, then eight critical ones at 8
      // to 15, so a critical Esc3 uses 4 + 8 = 12.
      int nOff = fCritical ? 8 : 0;

      switch (newState)
        {
        default:
          break;

        case STATE.None:
        case STATE.Invalid:
          {
          this.pbStatus.Image = null;
          // The time label is shown only for Esc1 to Esc4.
          this.lblTime.Visible = false;
          break;
          }

        case STATE.Enabled:
          {
          this.pbStatus.Image = this.ilStates.Images[nOff];
          this.lblTime.Visible = false;
          break;
          }

        case STATE.Disabled:
          {
          this.pbStatus.Image = this.ilStates.Images[1 + nOff];
          this.lblTime.Visible = false;
          break;
          }

        case STATE.Esc1:
          {
          this.pbStatus.Image = this.ilStates.Images[2 + nOff];
          this.lblTime.Visible = true;
          break;
          }

        case STATE.Esc2:
          {
          this.pbStatus.Image = this.ilStates.Images[3 + nOff];
          this.lblTime.Visible = true;
          break;
          }

        case STATE.Esc3:
          {
          this.pbStatus.Image = this.ilStates.Images[4 + nOff];
          this.lblTime.Visible = true;
          break;
          }

        case STATE.Esc4:
          {
          this.pbStatus.Image = this.ilStates.Images[5 + nOff];
          this.lblTime.Visible = true;
          break;
          }

        case STATE.Complete:
          {
          this.pbStatus.Image = this.ilStates.Images[6 + nOff];
          this.lblTime.Visible = false;
          break;
          }

        case STATE.Ack:
          {
          this.pbStatus.Image = this.ilStates.Images[7 + nOff];
          this.lblTime.Visible = false;
          break;
          }
        }

      }

    public void SetState(EscalationState escState, bool fCritical)
      {
      if (escState.IsDisabled)    // has priority over active
        {
        SetState(STATE.Disabled, fCritical);
        return;
        }

      if (!escState.IsActive)
        {
        SetState(STATE.Enabled, fCritical);
        return;
        }

      // A time of 65534 or more means Complete and exactly 65533 means Ack; both are checked
      // before escalationNo, so these values are never shown as a time.
      if (escState.escalationTimeS >= 65534)
        {
        SetState(STATE.Complete, fCritical);
        return;
        }

      if (escState.escalationTimeS == 65533)
        {
        SetState(STATE.Ack, fCritical);
        return;
        }

      // escalationNo 0 to 3 maps to Esc1 to Esc4, and any other number clears the icon. Only this
      // path reaches SetTime, so the early returns above leave the label text unchanged.
      switch (escState.escalationNo)
        {
        case 0:
          SetState(STATE.Esc1, fCritical);
          break;

        case 1:
          SetState(STATE.Esc2, fCritical);
          break;

        case 2:
          SetState(STATE.Esc3, fCritical);
          break;

        case 3:
          SetState(STATE.Esc4, fCritical);
          break;

        default:
          SetState(STATE.None, fCritical);
          break;
        }

      // any time to set?
      SetTime(escState.escalationTimeS);
      }


    // set the time
    public void SetTime(UInt32 seconds)
      {
      // TicksPerSecond is a long, so the product is computed as a long and cannot overflow UInt32.
      TimeSpan ts = new TimeSpan(seconds * TimeSpan.TicksPerSecond);
      // TimeSpan.Hours runs 0 to 23, so whole days are dropped: 90061 seconds is 1 day 1:01:01 and
      // shows as 01:01:01.
      lblTime.Text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
      }
    #endregion
  }
}
