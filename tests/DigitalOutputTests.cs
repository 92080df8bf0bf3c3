/*
 * Checks the digital output panel against a simulated device. The per-output SMS confirmation is
 * written into the device's "do_options" list, one byte per output, and read back in a second App.
 * Renaming an output reaches the device, the command help text and the side bar. The title follows
 * the output states the device reports, which the test sets by writing its inputs file. The panel
 * is a single instance on the form, so Open switches the point it shows and the helpers always
 * read the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using Xunit;

namespace Tests
{
	public class DigitalOutputTests
	{
		private static DisplayDigitalOutput Panel(App app)
		{
			return app.Get<DisplayDigitalOutput>("mDisplayDigitalOutput");
		}

		private static void Open(App app, int point)
		{
			app.Form.ShowPanelFromOverview(MainForm.PanelNames.DigitalOutput, "Unused", point, MainForm.LabelEdit.None);
		}

		private static BooleanLabel Confirmation(App app)
		{
			return Ui.Field<BooleanLabel>(Panel(app), "lblSendSMSConf");
		}

		private static string Title(App app)
		{
			return Ui.Field<Label>(Panel(app), "lblPointTitle").Text;
		}

		[Fact]
		public void OptionsAreWrittenAndReadThroughTheLink()
		{
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					app.Connect(device);
					Open(app, 2);
					Ui.Call(Confirmation(app), "OnClick", EventArgs.Empty);
					app.Settle();
					// One click on output 2's confirmation sets that output's byte to 2 and leaves
					// the other seven at 0.
					Assert.Equal(new ArrayList { 0, 0, 2, 0, 0, 0, 0, 0 }, (ArrayList)device.State()["do_options"]);
				}
				using (App app = new App())
				{
					app.Connect(device);
					// Writes option byte 0x05 for output 1 straight over the link, so the panel
					// only sees it through the read below.
					app.Link.SendWriteDigitalControlOptions(1, 0x05);
					app.Settle();
					Panel(app).LoadRTUData();
					app.Settle();
					Assert.Equal("Busy", app.Get<object>("_loadState").ToString());
					Open(app, 2);
					// Output 2 still has the confirmation set by the first App, now read from the
					// device.
					Assert.True(Confirmation(app).LabelValue);
					Open(app, 1);
					// Output 1's byte is 0x05, which does not contain the confirmation bit 0x02,
					// so the label shows off.
					Assert.False(Confirmation(app).LabelValue);
					// The confirmation changes only its own bit of the options the device holds.
					Ui.Call(Confirmation(app), "OnClick", EventArgs.Empty);
					app.Settle();
					// The click adds bit 0x02 to the 0x05 already held, giving 0x07; the other
					// bits come back unchanged.
					Assert.Equal(0x07, ((ArrayList)device.State()["do_options"])[1]);
				}
			}
		}

		[Fact]
		public void RenameReachesTheDeviceSideBarAndCommands()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				Open(app, 2);
				// UsersTests.Edit returns whether the edit was accepted, so a refused name fails
				// here.
				Assert.True(UsersTests.Edit(Ui.Field<EditLabel>(Panel(app), "lblPointName"), "Pump"));
				app.Settle();
				Assert.Equal("Pump", ((ArrayList)((Dictionary<string, object>)device.State()["names"])["DO"])[2]);
				Assert.Equal("'Toggle Pump' - Will invert the current output state.", Ui.Field<Label>(Panel(app), "lblDOCmdTog").Text);
				XPExplorerBar.Expando side = app.Get<XPExplorerBar.Expando>("expandoDO");
				Assert.Equal("Pump", side.Items[0].Text);
				// The side bar item is named from the zero-based point, while the title counts
				// from 1, calling it output 3.
				Assert.Equal("lblDO_Name2", side.Items[0].Name);
			}
		}

		[Fact]
		public void TitleFollowsTheOutputItShows()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				// Outputs 0 and 2 are reported on; point 2 is the one shown, so the title should
				// say On.
				File.WriteAllText(device.Inputs, "DO0 1\nDO2 1\n");
				app.Connect(device);
				Open(app, 2);
				Assert.True(Ui.WaitFor(() => Title(app) == "Digital Output 3 is currently On"));
				// Rewriting the file without DO2 turns that output off on the next read.
				File.WriteAllText(device.Inputs, "DO0 1\n");
				Assert.True(Ui.WaitFor(() => Title(app) == "Digital Output 3 is currently Off"));

				// A reply for another range is read at this output's place in it.
				app.Link.SendReadDigitalOutputValues(0x01, 0, 1);
				app.Link.SendReadDigitalOutputValues(0x01, 0, 7);
				// Both replies must leave the title at Off, as the inputs file last set it.
				app.Settle();
				Assert.Equal("Digital Output 3 is currently Off", Title(app));
			}
		}
	}
}
