using System;
using System.Windows.Forms;
using VellazaSerialComms;

namespace SMSRTUConfig.ControlProgram
{
	// Skeleton: its own issue fills it in.
	public class frmEditResult : Form
	{
		private Escalation[] mResult;
		private bool mSmsOnReturn;

		public frmEditResult(DisplayUsers addressBook, DisplayOverview overview)
		{
		}

		public void SetResult(Escalation[] result, bool smsOnReturn)
		{
			mResult = result;
			mSmsOnReturn = smsOnReturn;
		}

		public void GetResult(out Escalation[] result, out bool smsOnReturn)
		{
			result = mResult;
			smsOnReturn = mSmsOnReturn;
		}
	}
}
