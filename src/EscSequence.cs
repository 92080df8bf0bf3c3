/*
 * Edits a sequence of escalation steps as rows of When, User/Device, action and output combo
 * boxes, and converts them to and from an Escalation array. Populate must run first: it stores the
 * address book and I/O overview that GetResult, the user-change handler and PopulateOutputCombo
 * read, fills the user lists and loads saved steps into the rows. The fIgnoreComboEvents flag is
 * set around every programmatic change so the handlers neither reset a row nor raise
 * EscalationChanged. GetResult reads the combos back, mapping texts and indexes to delay seconds,
 * user ids, action codes and output ids.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.Diagnostics;
using VellazaSerialComms;



namespace SMSRTUConfig
{
    public partial class EscSequence : UserControl
    {
        /// <summary>
        /// Signature for the change notification; subscribers must read the new state through
        /// GetResult.
        /// </summary>
        public delegate void EscalationChangedDelegate();

        private event EscalationChangedDelegate mEscalationChanged;
        /// <summary>
        /// Exposes the private event through explicit accessors so only this control can raise it.
        /// </summary>
        public event EscalationChangedDelegate EscalationChanged
        {
		    add { this.mEscalationChanged += value; }
		    remove { this.mEscalationChanged -= value; } 
	    }

        /// <summary>
        /// Maps delay seconds to the When combo text; GetTimeDelay reverses it by text and Populate
        /// forward by key, so each text must stay unique.
        /// </summary>
        private Dictionary<int, string> dicEscDelay = new Dictionary<int, string>
        {
            { 65535, "" },
            {0, "Immediate"},
            {10, "In 10 Seconds"}, 
            {30, "In 30 Seconds"}, 
            {60, "In 1 Minute"}, 
            {300, "In 5 Minutes"}, 
            {600, "In 10 Minutes"}, 
            {900, "In 15 Minutes"},
            {1800, "In 30 Minutes"}, 
            {3600, "In 1 Hour"}, 
            {7200, "In 2 Hours"}
        };


        private DisplayUsers mAddressBook;

        private DisplayOverview mIOOverview;

        /// <summary>
        /// When true, both SelectedIndexChanged handlers return at once, so code-driven selection
        /// changes neither reset a row nor raise EscalationChanged.
        /// </summary>
        bool fIgnoreComboEvents;        

        public EscSequence()
        {
            InitializeComponent();
            Clear();            
        }

        /// <summary>
        /// Replaces the designer's When items with the dictionary texts and the action items with
        /// four entries, and tags each user combo with its row index for the user-change handler.
        /// </summary>
        public void Clear()
        {
            fIgnoreComboEvents = true;
            for (int i = 0; i < Constants.MaxEscalations; i++)
            {
                
                ComboBox cmb = GetWhenCombo(i);
                cmb.Items.Clear();
                foreach (string s in dicEscDelay.Values)
                {
                    cmb.Items.Add(s);
                }
                cmb.SelectedIndex = 0;


                // The Tag is how cmbUserName_SelectedIndexChanged finds which row's other combos
                // to update.
                GetUserCombo(i).Tag = i;
                                          
                cmb = GetRTUActionCombo(i);
                cmb.Items.Clear();
                // The position here is the stored code minus one: "Toggle" is index 2, saved as
                // RTUAction 3.
                cmb.Items.Add("Switch On");
                cmb.Items.Add("Switch Off");
                cmb.Items.Add("Toggle");
                cmb.Items.Add("Pulse");
            }
            fIgnoreComboEvents = false;
            
        }

        /// <summary>
        /// Needs Populate to have run first, since it reads mAddressBook and mIOOverview.
        /// </summary>
        public Escalation[] GetResult()
        {
            Escalation []esc = new Escalation[Constants.MaxEscalations];
            
            for (int i = 0; i < Constants.MaxEscalations; i++)
            {
                esc[i] = new Escalation();
                esc[i].timeDelayS = GetTimeDelay(i);
                esc[i].userId = mAddressBook.GetUserId(GetUserCombo(i).SelectedItem.ToString());
                // A step with delay 65535 and user id 255 is written with action 0 and output 0,
                // whatever the action and point combos show.
                if ((esc[i].timeDelayS == 65535) && (esc[i].userId == 255))
                {
                    esc[i].RTUAction = 0;
                    esc[i].RTUDigitalOutputId = 0;
                }
                else
                {
                    // Index to code: "Switch Off" at index 1 gives 2; no selection (-1) gives 0.
                    esc[i].RTUAction = (byte)(GetRTUActionCombo(i).SelectedIndex + 1);
                    ComboBox cmb = GetRTUPointCombo(i);
                    if (mAddressBook.IsUserLocalRTU(esc[i].userId))
                    {
                        esc[i].RTUDigitalOutputId = 0;
                        // With no named output chosen (nothing, or "No Outputs Configured"), the
                        // step carries no action, as an empty step does.
                        if (cmb.SelectedItem != null && Array.IndexOf(mIOOverview.GetOutputNames(true), cmb.SelectedItem.ToString()) >= 0)
                        {
                            // For the local unit the output is looked up by its configured name,
                            // not by list position.
                            esc[i].RTUDigitalOutputId = mIOOverview.GetOutputPointId(cmb.SelectedItem.ToString());
                        }
                        else
                        {
                            esc[i].RTUAction = 0;
                        }
                    }
                    else if (cmb.SelectedIndex >= 0)
                    {
                        // For other devices the list position is the output id: "Digital Output 3"
                        // at index 2 gives 2.
                        esc[i].RTUDigitalOutputId = (byte)cmb.SelectedIndex;
                    }
                    else
                    {
                        // No output chosen: the step carries no action, as for the local unit.
                        esc[i].RTUDigitalOutputId = 0;
                        esc[i].RTUAction = 0;
                    }
                }
            }

            return esc;
        }

        /// <summary>
        /// Keeps the address book and I/O overview for later calls, rebuilds each user list, hides
        /// all action controls, then loads escInfo if given.
        /// </summary>
        public void Populate(Escalation [] escInfo, DisplayUsers addressBook, DisplayOverview ioOverview)
        {
            mAddressBook = addressBook;
            mIOOverview = ioOverview;
            
            fIgnoreComboEvents = true;

            for (int i = 0; i < Constants.MaxEscalations; i++)
            {
                ComboBox cmbUser = GetUserCombo(i);

                cmbUser.Items.Clear();
                // Index 0 is the blank choice and index 1 the local unit; the handler and the
                // local-unit branch below both rely on these positions.
                cmbUser.Items.Add("");
                cmbUser.Items.Add(mAddressBook.LocalRTUName);  
                
                mAddressBook.FillUserCombo(cmbUser);
                cmbUser.SelectedIndex = 0;                                                

                GetWhenCombo(i).SelectedIndex = 0;
            }

            lblRemoteRTU.Visible = false;

            for (int i = 0; i < Constants.MaxEscalations; i++)
            {
                GetRTUActionCombo(i).Visible = false;
                GetRTUPointCombo(i).Visible = false;
            }

            if (escInfo != null)
            {
                for (int i = 0; i < Constants.MaxEscalations; i++)
                {
                    string timeDelay = "";
                    // A delay not in the table leaves the text at "", which selects the same item
                    // as 65535.
                    if (dicEscDelay.ContainsKey(escInfo[i].timeDelayS))
                    {
                        timeDelay = dicEscDelay[escInfo[i].timeDelayS];
                    }

                    GetWhenCombo(i).SelectedItem = timeDelay;


                    bool fLocalRTU = (escInfo[i].userId == Constants.LocalRTUId);

                    // A delay of 65535 marks the step as empty, so the blank user is selected
                    // whatever the stored id.
                    if (escInfo[i].timeDelayS != 65535)
                    {
                        if (fLocalRTU)
                        {
                            GetUserCombo(i).SelectedIndex = 1;
                        }
                        else
                        {
                            GetUserCombo(i).SelectedItem = mAddressBook.GetUserName(escInfo[i].userId);
                        }
                    }
                    else
                    {
                        GetUserCombo(i).SelectedIndex = 0;
                    }


                    // Populate the output point combo box
                    PopulateOutputCombo(i, fLocalRTU);


                    // Only steps aimed at the local unit or an RTU user show their action and
                    // output controls; the header appears if any step does.
                    if ((fLocalRTU) || (mAddressBook.IsUserAnRTU(escInfo[i].userId)))
                    {
                        lblRemoteRTU.Visible = true;
                        ComboBox cmb = GetRTUActionCombo(i);
                        cmb.Visible = true;
                        // Reverses the save mapping: RTUAction 3 selects index 2 ("Toggle");
                        // RTUAction 0 gives -1, no selection.
                        cmb.SelectedIndex = escInfo[i].RTUAction - 1;                        
                        cmb = GetRTUPointCombo(i);
                        cmb.Visible = true;
                        if (fLocalRTU)
                        {
                            cmb.SelectedItem = mIOOverview.GetOutputPointName(escInfo[i].RTUDigitalOutputId);
                        }
                        else
                        {
                            cmb.SelectedIndex = escInfo[i].RTUDigitalOutputId;
                        }
                    }
                }
            }
            fIgnoreComboEvents = false;
        }

        /// <summary>
        /// Overrides the designer's ControlText colours: row labels get a light blue, header labels
        /// gold.
        /// </summary>
        public void SetColour()
        {
            lblBlue1.ForeColor = Color.FromArgb(214, 223, 245);
            lblBlue2.ForeColor = lblBlue1.ForeColor;
            lblBlue3.ForeColor = lblBlue1.ForeColor;
            lblBlue4.ForeColor = lblBlue1.ForeColor;

            lblGold1.ForeColor = Color.Gold;
            lblGold2.ForeColor = Color.Gold;
            lblGold3.ForeColor = Color.Gold;
            lblRemoteRTU.ForeColor = Color.Gold;
        }

        /// <summary>
        /// Shows the "Device Action" header when any row's action combo is visible.
        /// </summary>
        void UpdateRTULabelVisibility()
        {
            bool fVisible = false;
            if ((cmbRTUAction1.Visible) ||
                (cmbRTUAction2.Visible) ||
                (cmbRTUAction3.Visible) ||
                (cmbRTUAction4.Visible))
            {
                fVisible = true;
            }
            lblRemoteRTU.Visible = fVisible;
        }

        /// <summary>
        /// Fills one row's output list: the configured output names for the local unit, or numbered
        /// generic outputs otherwise, including when no I/O overview is set.
        /// </summary>
        void PopulateOutputCombo(int escId, bool fLocalRTU)
        {
            ComboBox cmb = GetRTUPointCombo(escId);
            cmb.Items.Clear();

            if (fLocalRTU && (mIOOverview != null))
            {
                foreach (string s in mIOOverview.GetOutputNames(true))
                {
                    cmb.Items.Add(s);
                }                
                // With no configured outputs a placeholder is shown and selected; GetResult finds
                // it among no output names and saves action 0.
                if (cmb.Items.Count == 0)
                {
                    cmb.Items.Add("No Outputs Configured");
                    cmb.SelectedIndex = 0;
                }
            }
            else
            {
                for (int i = 0; i < Constants.MaxDigital; i++)
                {
                    cmb.Items.Add("Digital Output " + (i + 1));
                }
            }          
        }

        /// <summary>
        /// Finds the key whose text matches the selected When item, e.g. "In 5 Minutes" gives 300;
        /// returns 65535 if none matches.
        /// </summary>
        UInt16 GetTimeDelay(int EscId)
        {
            string s = GetWhenCombo(EscId).SelectedItem.ToString();

            foreach (KeyValuePair<int, string> kvp in dicEscDelay)
            {
                if (kvp.Value == s)
                {
                    return (UInt16)kvp.Key;
                }
            }

            return 65535;
        }


        /// <summary>
        /// On a user change, resets that row's action to the first entry and clears its output
        /// choice, refills the output list, updates the header and raises EscalationChanged.
        /// </summary>
        private void cmbUserName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fIgnoreComboEvents) return;
            try
            {
                // Set so the SelectedIndex writes below do not re-enter this handler or raise
                // extra change events.
                fIgnoreComboEvents = true;

                ComboBox cmb = (ComboBox)sender;
                bool fRemoteRTU = mAddressBook.IsUserAnRTU(cmb.SelectedItem.ToString());
                bool fLocalRTU = mAddressBook.IsUserLocalRTU(cmb.SelectedItem.ToString());
                
                int escId = (int)cmb.Tag;
                // Choosing the blank user also resets the row's delay to the first When item.
                if (cmb.SelectedIndex == 0)
                {
                    cmb = GetWhenCombo(escId);
                    cmb.SelectedIndex = 0;
                }

                cmb = GetRTUActionCombo(escId);
                cmb.Visible = fRemoteRTU;
                cmb.SelectedIndex = 0;
                cmb = GetRTUPointCombo(escId);
                cmb.Visible = fRemoteRTU;
                cmb.SelectedIndex = -1;

                PopulateOutputCombo(escId, fLocalRTU);

                UpdateRTULabelVisibility();

                if (mEscalationChanged != null) mEscalationChanged();
            }
            finally 
            {
                // Restored in finally so an exception in the address book calls cannot leave all
                // combo events suppressed.
                fIgnoreComboEvents = false; 
            }
        }

        /// <summary>
        /// Shared by the When, action and point combos: they need only a change notification, no
        /// row updates.
        /// </summary>
        private void cmbGeneric_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fIgnoreComboEvents) return;
            if (mEscalationChanged != null) mEscalationChanged();
        }


        #region Utility Functions

        /// <summary>
        /// Row index to control; index 0 and any index outside 1 to 3 return the first row, as in
        /// the three helpers below.
        /// </summary>
        ComboBox GetWhenCombo(int Esc)
        {
            switch (Esc)
            {
                default:
                    return cmbWhen1;
                case 1:
                    return cmbWhen2;
                case 2:
                    return cmbWhen3;
                case 3:
                    return cmbWhen4;
            }
        }

        ComboBox GetUserCombo(int Esc)
        {
            switch (Esc)
            {
                default:
                    return cmbUser1;
                case 1:
                    return cmbUser2;
                case 2:
                    return cmbUser3;
                case 3:
                    return cmbUser4;
            }
        }

        ComboBox GetRTUActionCombo(int Esc)
        {
            switch (Esc)
            {
                default:
                    return cmbRTUAction1;
                case 1:
                    return cmbRTUAction2;
                case 2:
                    return cmbRTUAction3;
                case 3:
                    return cmbRTUAction4;
            }
        }
        ComboBox GetRTUPointCombo(int Esc)
        {
            switch (Esc)
            {
                default:
                    return cmbRTUPoint1;
                case 1:
                    return cmbRTUPoint2;
                case 2:
                    return cmbRTUPoint3;
                case 3:
                    return cmbRTUPoint4;
            }
        }

        #endregion

    }
}
