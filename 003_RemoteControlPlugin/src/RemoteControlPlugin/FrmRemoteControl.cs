/*
 * Mirrors a device screen in a window and forwards mouse and button input to the device through
 * ServicesHelper, passing the plugin's Application and plugin objects on every call. A
 * BackgroundWorker started on Shown fetches screen data in a loop and hands each frame to
 * screenBox on the UI thread; FormClosing ends that loop and waits for it before raising the
 * stop-waiting flag. Each mouse or button press is sent as a down/up pair. While recording, each
 * press is also added under a lock to _cmdList with its millisecond offset from the recording
 * start. Recordings are saved and loaded as XML macro files, and replay runs on its own background
 * thread, which resends the commands at their recorded offsets and moves a red marker to where
 * each one lands. Screenshots and a 120-frame AVI capture are taken from the same screenBox.
 */
namespace RemoteControlPlugin
{
    using Common;
    using CustomControls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using Talmerel.Plugin;

    /// <summary>
    /// State here is shared by three threads: the UI thread, the screen worker and a macro replay
    /// thread. The flags they exchange are volatile, and _cmdList is guarded with Monitor.
    /// </summary>
    public class FrmRemoteControl : Form
    {
        /// <summary>
        /// Width of the device coordinate space that ServicesHelper receives. Clicks are scaled
        /// from screenBox pixels into 0..800, and replay scales back out. It matches
        /// screenBox.ScreenWidth in InitializeComponent and is used by the Load handler to size the
        /// window.
        /// </summary>
        private static readonly int OriginalWidth = 800;
        /// <summary>
        /// Height of the device coordinate space, scaled the same way as the width. It matches
        /// screenBox.ScreenHeight in InitializeComponent.
        /// </summary>
        private static readonly int OriginalHeight = 480;
        /// <summary>
        /// Set by RunWorkerCompleted once the screen loop has ended, and cleared again in Shown.
        /// FormClosing spins until it turns true.
        /// </summary>
        private volatile bool _runOver;
        /// <summary>
        /// Key codes are passed unchanged to SendKeyDown/SendKeyUp and stored as Arg0 of recorded
        /// key commands. The replay switch repeats the same values as literals, so a changed code
        /// here also needs its case changed there, or the marker will not move to that button
        /// during replay.
        /// </summary>
        private static readonly int KeySave = 59;
        private static readonly int KeyHistory = 60;
        /// <summary>
        /// Sent by ibtHelp in both layouts, including the tx300S one where that button shows the
        /// lock image.
        /// </summary>
        private static readonly int KeyHelp = 0x3d;
        /// <summary>
        /// Sent by ibtLock in both layouts, including the tx300S one where that button shows the
        /// app image.
        /// </summary>
        private static readonly int KeyLock = 0x3e;
        private static readonly int KeyHome = 0x66;
        private static readonly int KeyLeft = 0x69;
        private static readonly int KeyUpCode = 0x67;
        private static readonly int KeyRight = 0x6a;
        private static readonly int KeyDownCode = 0x6c;
        private static readonly int KeyEnter = 0x1c;
        /// <summary>
        /// Esc uses the value 1, which is also the switch case that moves the marker to ibtEsc
        /// during replay.
        /// </summary>
        private static readonly int KeyEsc = 1;
        /// <summary>
        /// Supplies both the Application object and the plugin instance to every ServicesHelper
        /// call, including the language lookups. It is set once in the constructor.
        /// </summary>
        private IPlugin _plugin;
        /// <summary>
        /// Keeps the screen loop running. FormClosing clears it, and Shown sets it again before
        /// each RunWorkerAsync.
        /// </summary>
        private volatile bool _run = true;
        /// <summary>
        /// When false, the screen loop only sleeps in 10 ms steps and fetches no frames. tsbEnable
        /// toggles it, but InitializeComponent makes that button invisible.
        /// </summary>
        private volatile bool _enable = true;
        /// <summary>
        /// Gates every input handler. When false, a press only shows the disabled message, and
        /// nothing is sent or recorded. The constructor and SetControlEnable set it.
        /// </summary>
        private bool _controlEnable;
        /// <summary>
        /// While true, each input whose send succeeds is appended to _cmdList. It is read and
        /// written only by UI-thread event handlers.
        /// </summary>
        private bool _isRecord;
        /// <summary>
        /// Zero point for the Time of recorded commands. For example, a press 1.5 s after Start
        /// Recording is stored with Time 1500.
        /// </summary>
        private DateTime _startRecordTime;
        /// <summary>
        /// Polled by the replay thread while it waits and between commands. Stop Macro and
        /// FormClosing set it, and it is cleared just before a replay thread starts.
        /// </summary>
        private volatile bool _stopRunning;
        /// <summary>
        /// Holds the recorded or loaded macro. Adding, clearing, loading and saving all lock on the
        /// list object, while the replay thread works on an array copy instead of this list.
        /// </summary>
        private List<CommandWithTimestamp> _cmdList = new List<CommandWithTimestamp>();
        private IContainer components;
        private ScreenBox screenBox;
        private Panel pnControl;
        private ImageButton ibtEsc;
        private ImageButton ibtEnter;
        private ImageButton ibtHome;
        private ImageButton ibtHelp;
        private ImageButton ibtClearHistory;
        private ImageButton ibtSave;
        private ImageButton ibtLock;
        private CustomControls.Base.PictureBox pbLogo;
        private ToolStrip tsMain;
        private ImageButton ibtUp;
        private ImageButton ibtRight;
        private ImageButton ibtLeft;
        private ImageButton ibtDown;
        private BackgroundWorker backgroundWorker;
        private ToolStripButton tsbCapture;
        private SaveFileDialog saveFileDialog;
        private ToolStripProgressBar tspbCapture;
        private ToolStripButton tsbEnable;
        private ToolTip toolTip;
        private ToolStripDropDownButton tsbScreenShot;
        private ToolStripMenuItem tsmiSaveAsPNG;
        private ToolStripMenuItem tsmiSaveAsJPEG;
        private ToolStripMenuItem tsmiClipboard;
        private ToolStripDropDownButton tsbMacro;
        private ToolStripMenuItem runMacroToolStripMenuItem;
        private ToolStripMenuItem stopMacroToolStripMenuItem;
        private ToolStripMenuItem startRecordingToolStripMenuItem;
        private ToolStripMenuItem stopRecordingToolStripMenuItem;
        private RemoteControlPluginComponent.RedDot redDot1;

        /// <summary>
        /// Builds the controls, then stores the plugin and the initial input permission. With
        /// tx300S, the Help and Lock buttons swap images and tooltips (Help shows Lock, Lock shows
        /// App). Their handlers and the key codes they send stay the same.
        /// </summary>
        public FrmRemoteControl(IPlugin plugin, bool enable, bool tx300S)
        {
            this.InitializeComponent();
            this._plugin = plugin;
            this._controlEnable = enable;
            if (tx300S)
            {
                this.ibtHelp.NormalImage = global::RemoteControlPlugin.Properties.Resources.function_lock_n;
                this.ibtHelp.HoverImage = global::RemoteControlPlugin.Properties.Resources.function_lock_n;
                this.ibtHelp.PushedImage = global::RemoteControlPlugin.Properties.Resources.function_lock_p;
                this.toolTip.SetToolTip(this.ibtHelp, "Lock");
                this.ibtLock.NormalImage = global::RemoteControlPlugin.Properties.Resources.function_app_n;
                this.ibtLock.HoverImage = global::RemoteControlPlugin.Properties.Resources.function_app_n;
                this.ibtLock.PushedImage = global::RemoteControlPlugin.Properties.Resources.function_app_p;
                this.toolTip.SetToolTip(this.ibtLock, "App");
            }
        }

        /// <summary>
        /// Can be called while the form is open. The next press picks up the new value because
        /// every input handler checks _controlEnable first.
        /// </summary>
        public void SetControlEnable(bool enable)
        {
            this._controlEnable = enable;
        }

        private void FrmRemoteControl_Load(object sender, EventArgs e)
        {
            // Sizes the client area to an unscaled device screen plus the side panel and toolbar.
            // With the designer sizes, 800 + 100 wide by 480 + 31 high gives 900 by 511.
            base.ClientSize = new Size(OriginalWidth + this.pnControl.Width, OriginalHeight + this.tsMain.Height);
            // Only the three screenshot menu texts are localized here; every other caption keeps
            // its designer text.
            this.tsmiClipboard.Text = ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textC2Clip");
            this.tsmiSaveAsJPEG.Text = ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textSaveAsJPEG");
            this.tsmiSaveAsPNG.Text = ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textSaveAsPNG");
        }

        /// <summary>
        /// Runs on the worker thread from Shown until _run is false. Each pass fetches one frame
        /// with GetScreen and hands it to screenBox through Invoke. Invoke blocks until the UI
        /// thread has applied the frame, so only one frame is in transit at a time.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Checked once per pass. After FormClosing clears _run, the loop ends once the current
            // fetch and Invoke finish.
            while (this._run)
            {
                // Paused state: the loop polls every 10 ms, so it resumes soon after re-enabling
                // without fetching anything meanwhile.
                if (!this._enable)
                {
                    Thread.Sleep(10);
                    continue;
                }
                // Any failure while fetching or invoking is discarded, and the loop starts its
                // next pass at once, without the 10 ms pause.
                try
                {
                    // The fetch runs off the UI thread, so a slow device response does not freeze
                    // the window.
                    byte[] byData = ServicesHelper.GetScreen(this._plugin.Application, this._plugin);
                    // screenBox is a control and may only be touched on the UI thread; Invoke
                    // marshals the assignment there.
                    base.Invoke(new MethodInvoker(delegate {
                        this.screenBox.Data = byData;
                    }));
                    // Short pause between successful frames, so requests go out at most about
                    // every 10 ms plus fetch time.
                    Thread.Sleep(10);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. Setting _runOver releases the wait loop in
        /// FormClosing.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this._runOver = true;
        }

        /// <summary>
        /// Resets the session each time the form is shown: re-arms the loop flags, hides the marker
        /// and puts the macro menu in its idle state. It then clears the stop-waiting flag and
        /// starts the screen worker.
        /// </summary>
        private void FrmRemoteControl_Shown(object sender, EventArgs e)
        {
            this._run = true;
            this._runOver = false;
            this.redDot1.Visible = false;
            this.startRecordingToolStripMenuItem.Enabled = true;
            this.stopMacroToolStripMenuItem.Enabled = false;
            this.runMacroToolStripMenuItem.Enabled = true;
            this.stopRecordingToolStripMenuItem.Enabled = false;
            // The stop-waiting flag is cleared here, before the worker starts, and set again at
            // the end of FormClosing. The two calls bracket the period in which frames are
            // requested.
            ServicesHelper.SetStopWaitingFlag(this._plugin.Application, this._plugin, false);
            // RunWorkerAsync throws if the worker is still busy. The previous run must therefore
            // have finished, which FormClosing waits for.
            this.backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Stops any macro replay and the screen loop, and waits until the worker has reported
        /// completion before telling the service to stop waiting.
        /// </summary>
        private void FrmRemoteControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._stopRunning = true;
            this._run = false;
            while (!this._runOver)
            {
                // Pumping messages is required here. RunWorkerCompleted, and any Invoke that
                // DoWork is blocked on, both run on this UI thread, so a plain sleep loop would
                // never see _runOver turn true.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Raised only after the worker has fully ended, so no GetScreen call is still in
            // progress at this point.
            ServicesHelper.SetStopWaitingFlag(this._plugin.Application, this._plugin, true);
        }

        /// <summary>
        /// Converts a press from screenBox pixels to device coordinates and sends a mouse-down.
        /// While recording, it also logs a type 1 entry with those device coordinates.
        /// </summary>
        private void screenBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Input disabled: the user is told, and nothing is sent or recorded.
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    // Scaling uses the box's current size, so it stays right after resizing. A
                    // press at (500, 300) on a 1000x600 box gives (400, 240), and the cast
                    // truncates toward zero.
                    int x = (int) ((((double) e.X) / this.screenBox.Width) * OriginalWidth);
                    int y = (int) ((((double) e.Y) / this.screenBox.Height) * OriginalHeight);
                    // The send comes before the record step, so a press whose send throws is not
                    // recorded.
                    ServicesHelper.SendMouseDown(this._plugin.Application, this._plugin, x, y);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        // The list reference is captured in a local so that Exit releases the same
                        // object that Enter locked, even though runMacroToolStripMenuItem_Click
                        // can replace _cmdList.
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            // Type 1 is mouse down. Arg0 and Arg1 hold device x and y, and Time
                            // holds milliseconds since _startRecordTime, as replay expects.
                            this._cmdList.Add(new CommandWithTimestamp(1, x, y, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Mirror of screenBox_MouseDown for the release: the same scaling, a mouse-up send and a
        /// type 2 entry while recording.
        /// </summary>
        private void screenBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    // Uses the same scaling as the press: (500, 300) on a 1000x600 box gives (400,
                    // 240).
                    int x = (int) ((((double) e.X) / this.screenBox.Width) * OriginalWidth);
                    int y = (int) ((((double) e.Y) / this.screenBox.Height) * OriginalHeight);
                    ServicesHelper.SendMouseUp(this._plugin.Application, this._plugin, x, y);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            // Type 2 is mouse up. Replay resends it with these coordinates but
                            // does not move the marker.
                            this._cmdList.Add(new CommandWithTimestamp(2, x, y, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Has no body; the screenshot actions are the Click handlers of the drop-down's three
        /// items.
        /// </summary>
        private void tsbScreenShot_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checking the button starts buffering frames in screenBox. Unchecking it stops the
        /// buffering, offers to write the buffered frames to an AVI file and resets the progress
        /// bar. Cancelling the dialog writes nothing.
        /// </summary>
        private void tsbCapture_CheckedChanged(object sender, EventArgs e)
        {
            if (this.tsbCapture.Checked)
            {
                this.screenBox.StartCapture();
            }
            else
            {
                this.screenBox.StopCapture();
                // saveFileDialog is shared with the screenshot and macro saves, so its name,
                // extension and filter are reset before each use.
                this.saveFileDialog.FileName = string.Empty;
                this.saveFileDialog.DefaultExt = "avi";
                this.saveFileDialog.Filter = "AVI file(*.avi)|*.avi";
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // GetImages supplies the frames buffered since StartCapture. Conversion
                        // errors are shown with their full exception text instead of being thrown.
                        AVIConverter.Bitmaps2AVI(this.screenBox.GetImages(), this.saveFileDialog.FileName);
                    }
                    catch (Exception exception)
                    {
                        MyMessageBox.Show(this, exception.ToString(), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                    }
                }
                // Clears the bar whether or not a file was written, ready for the next capture.
                this.tspbCapture.Value = 0;
            }
        }

        /// <summary>
        /// Raised by screenBox for each captured frame. It mirrors the count on the progress bar
        /// and, once the buffer is full, stops and saves exactly as unchecking the button does.
        /// </summary>
        private void screenBox_OnCapture(object sender, EventArgs e)
        {
            // The bar's Maximum and the buffer size are both 120. A count above the bar's Maximum
            // would make this assignment throw.
            this.tspbCapture.Value = this.screenBox.CapturedImageCount;
            // A full buffer stops capture automatically. For example, the 120th frame triggers the
            // save prompt without any click.
            if (this.screenBox.CapturedImageCount == this.screenBox.ImageBufferCount)
            {
                this.screenBox.StopCapture();
                this.saveFileDialog.FileName = string.Empty;
                this.saveFileDialog.DefaultExt = "avi";
                this.saveFileDialog.Filter = "AVI file(*.avi)|*.avi";
                if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        AVIConverter.Bitmaps2AVI(this.screenBox.GetImages(), this.saveFileDialog.FileName);
                    }
                    catch (Exception exception)
                    {
                        MyMessageBox.Show(this, exception.ToString(), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                    }
                }
                this.tspbCapture.Value = 0;
            }
        }

        /// <summary>
        /// Copies the toolbar toggle into _enable, which the screen loop reads on its next pass.
        /// </summary>
        private void tsbEnable_Click(object sender, EventArgs e)
        {
            this._enable = this.tsbEnable.Checked;
        }

        /// <summary>
        /// Every button press follows one pattern: check _controlEnable, send the key-down, and
        /// while recording log a type 3 entry with the key code in Arg0 and 0 in Arg1. Send
        /// failures are swallowed, and a failed send is not recorded.
        /// </summary>
        private void ibtSave_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    // The key-down goes out before recording, so the recorded Time marks when the
                    // send finished.
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeySave);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeySave, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release counterpart: sends the key-up and records type 4. When both sends succeed, a
        /// recorded click stores a down and then an up for the same code.
        /// </summary>
        private void ibtSave_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeySave);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeySave, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtClearHistory, sending KeyHistory. During replay, a type 3 entry
        /// with this code moves the marker to this button.
        /// </summary>
        private void ibtClearHistory_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyHistory);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyHistory, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtClearHistory: sends KeyHistory up and records type 4.
        /// </summary>
        private void ibtClearHistory_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyHistory);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyHistory, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtHelp. It sends KeyHelp even in the tx300S layout, where this button
        /// shows the lock image.
        /// </summary>
        private void ibtHelp_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyHelp);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyHelp, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtHelp: sends KeyHelp up and records type 4.
        /// </summary>
        private void ibtHelp_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyHelp);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyHelp, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtLock. It sends KeyLock; in the tx300S layout the button shows the
        /// app image, but the code is the same.
        /// </summary>
        private void ibtLock_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyLock);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyLock, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtLock: sends KeyLock up and records type 4.
        /// </summary>
        private void ibtLock_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyLock);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyLock, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtHome, sending KeyHome. Replay moves the marker to this button for
        /// that code.
        /// </summary>
        private void ibtHome_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyHome);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyHome, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtHome: sends KeyHome up and records type 4.
        /// </summary>
        private void ibtHome_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyHome);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyHome, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtUp, sending KeyUpCode. Replay moves the marker to ibtUp for that
        /// code.
        /// </summary>
        private void ibtUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyUpCode);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyUpCode, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtUp: sends KeyUpCode up and records type 4.
        /// </summary>
        private void ibtUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyUpCode);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyUpCode, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtLeft, sending KeyLeft. Replay moves the marker to ibtLeft for that
        /// code.
        /// </summary>
        private void ibtLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyLeft);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyLeft, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtLeft: sends KeyLeft up and records type 4.
        /// </summary>
        private void ibtLeft_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyLeft);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyLeft, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtDown, sending KeyDownCode. In the replay switch, this is the case
        /// that breaks out to move the marker to ibtDown.
        /// </summary>
        private void ibtDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyDownCode);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyDownCode, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtDown: sends KeyDownCode up and records type 4.
        /// </summary>
        private void ibtDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyDownCode);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyDownCode, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtRight, sending KeyRight. Replay moves the marker to ibtRight for
        /// that code.
        /// </summary>
        private void ibtRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyRight);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyRight, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtRight: sends KeyRight up and records type 4.
        /// </summary>
        private void ibtRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyRight);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyRight, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtEnter, sending KeyEnter. Replay moves the marker to ibtEnter for
        /// that code.
        /// </summary>
        private void ibtEnter_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyEnter);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyEnter, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtEnter: sends KeyEnter up and records type 4.
        /// </summary>
        private void ibtEnter_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyEnter);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyEnter, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Press handler for ibtEsc, sending KeyEsc. Replay moves the marker to ibtEsc for that
        /// code.
        /// </summary>
        private void ibtEsc_MouseDown(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, KeyEsc);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(3, KeyEsc, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Release handler for ibtEsc: sends KeyEsc up and records type 4.
        /// </summary>
        private void ibtEsc_MouseUp(object sender, MouseEventArgs e)
        {
            if (!this._controlEnable)
            {
                MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "textRCDisable"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleInformation"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
            }
            else
            {
                try
                {
                    ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, KeyEsc);
                    if (this._isRecord)
                    {
                        List<CommandWithTimestamp> cmdList;
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Add(new CommandWithTimestamp(4, KeyEsc, 0, (DateTime.Now - this._startRecordTime).TotalMilliseconds));
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes screenBox.BackgroundImage to the chosen path as PNG. The shared dialog is reset
        /// first so earlier AVI or macro settings do not leak in.
        /// </summary>
        private void tsmiSaveAsPNG_Click(object sender, EventArgs e)
        {
            this.saveFileDialog.FileName = string.Empty;
            this.saveFileDialog.DefaultExt = "png";
            this.saveFileDialog.Filter = "Image file(*.png)|*.png";
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The image is taken when OK is pressed, not when the menu was opened.
                this.screenBox.BackgroundImage.Save(this.saveFileDialog.FileName, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Same as the PNG save, but in JPEG format with a .jpg filter.
        /// </summary>
        private void tsmiSaveAsJPEG_Click(object sender, EventArgs e)
        {
            this.saveFileDialog.FileName = string.Empty;
            this.saveFileDialog.DefaultExt = "jpg";
            this.saveFileDialog.Filter = "Image file(*.jpg)|*.jpg";
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The image is encoded as JPEG using the encoder's default settings, since no
                // quality parameter is passed.
                this.screenBox.BackgroundImage.Save(this.saveFileDialog.FileName, ImageFormat.Jpeg);
            }
        }

        /// <summary>
        /// Puts screenBox.BackgroundImage on the clipboard. This runs on the UI thread, which
        /// WinForms clipboard access requires to be STA.
        /// </summary>
        private void tsmiClipboard_Click(object sender, EventArgs e)
        {
            Clipboard.SetImage(this.screenBox.BackgroundImage);
        }

        /// <summary>
        /// Loads a macro file into _cmdList, replacing whatever was recorded. If no recording is in
        /// progress, it then replays the macro on a background thread. A load failure leaves an
        /// empty list, shows a message and returns without changing the menus.
        /// </summary>
        private void runMacroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Macro file(*.m3)|*.m3";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        List<CommandWithTimestamp> cmdList;
                        // The old list object is locked, and the Exit below releases that same
                        // captured object, because _cmdList is replaced inside the block.
                        Monitor.Enter(cmdList = this._cmdList);
                        try
                        {
                            this._cmdList.Clear();
                            // Null marks that loading has begun; the catch below uses it to detect
                            // that no new list was assigned.
                            this._cmdList = null;
                            using (FileStream stream = new FileStream(dialog.FileName, FileMode.Open))
                            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                            {
                                // Parsing goes through an XmlReader with DTDs prohibited and no
                                // resolver. XmlSerializer reads the same
                                // List<CommandWithTimestamp> shape that Stop Recording writes.
                                this._cmdList = (List<CommandWithTimestamp>) new XmlSerializer(typeof(List<CommandWithTimestamp>)).Deserialize(reader);
                            }
                        }
                        finally
                        {
                            Monitor.Exit(cmdList);
                        }
                    }
                    catch
                    {
                        // If Deserialize threw, _cmdList is still null. A fresh empty list
                        // restores the non-null state the handlers need, since Monitor.Enter on
                        // null throws.
                        if (this._cmdList == null)
                        {
                            this._cmdList = new List<CommandWithTimestamp>();
                        }
                        MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "msgFail2LoadMacro"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                        return;
                    }
                    // Running state: Stop Macro is the only enabled item until Stop Macro or the
                    // replay thread restores the idle menus.
                    this.startRecordingToolStripMenuItem.Enabled = false;
                    this.stopMacroToolStripMenuItem.Enabled = true;
                    this.runMacroToolStripMenuItem.Enabled = false;
                    this.stopRecordingToolStripMenuItem.Enabled = false;
                    // Replay starts only when no recording is in progress.
                    if (!this._isRecord)
                    {
                        // The box size is read here on the UI thread and reused for every marker
                        // position, so resizing during replay is not reflected.
                        int screenWidth = this.screenBox.Width;
                        int screenHeight = this.screenBox.Height;
                        this.redDot1.Visible = true;
                        this._stopRunning = false;
                        // Start of the replay clock. Each command's Time is compared against the
                        // time elapsed since this moment.
                        DateTime now = DateTime.Now;
                        CommandWithTimestamp[] cmds = null;
                        List<CommandWithTimestamp> lockedList;
                        Monitor.Enter(lockedList = this._cmdList);
                        try
                        {
                            // The thread works on this array copy, so later changes to _cmdList do
                            // not affect a running replay.
                            cmds = this._cmdList.ToArray();
                        }
                        finally
                        {
                            Monitor.Exit(lockedList);
                        }
                        // The thread is marked as background, so it does not keep the process
                        // alive. The outer catch discards any exception, including one from Invoke
                        // after the form is gone.
                        new Thread(new ThreadStart(delegate {
                            try
                            {
                                // The error-message delegates are built lazily and reused. Each
                                // one shows the same localized failure text on the UI thread.
                                MethodInvoker showMouseDownFailed = null;
                                MethodInvoker showMouseUpFailed = null;
                                MethodInvoker showKeyDownFailed = null;
                                MethodInvoker showKeyUpFailed = null;
                                MethodInvoker hideDotAndRestoreMenus = null;
                                // Commands run in file order. An entry whose Time has already
                                // passed, including one earlier than its predecessor, is sent
                                // without waiting.
                                foreach (CommandWithTimestamp command in cmds)
                                {
                                    MethodInvoker moveDotToKey = null;
                                    // Time is an offset from the start of recording, so each
                                    // command waits until that much time has passed since replay
                                    // started and then goes out. Polling every millisecond lets a
                                    // stop request take effect within about a millisecond, even
                                    // during a long gap.
                                    while ((!this._stopRunning && (((DateTime.Now - now)).TotalMilliseconds < command.Time)))
                                    {
                                        Thread.Sleep(1);
                                    }
                                    // A stop request during the wait leaves the loop without
                                    // sending this command; the menus and marker are still
                                    // restored below.
                                    if (this._stopRunning)
                                    {
                                        break;
                                    }
                                    // Type values follow the recording handlers: 1 mouse down, 2
                                    // mouse up, 3 key down, 4 key up. Any other value is skipped
                                    // without sending anything.
                                    if (command.Type == 1)
                                    {
                                        try
                                        {
                                            // This maps a recorded device coordinate back to the
                                            // screenBox size read before the thread started. For
                                            // example, (400, 240) on a 1000x600 box gives (500,
                                            // 300).
                                            int x = (int) ((((float) command.Arg0) / OriginalWidth) * screenWidth);
                                            int y = (int) ((((float) command.Arg1) / OriginalHeight) * screenHeight);
                                            // The marker moves on the UI thread before the command
                                            // is sent, and Invoke waits until the move is done.
                                            base.Invoke(new MethodInvoker(delegate {
                                                // The marker's top-left is placed one dot size up
                                                // and left of the point, then shifted down by
                                                // screenBox's top. For example, (500, 300) with a
                                                // 10x10 dot and screenBox at y 31 gives (490, 321).
                                                this.redDot1.Location = new Point(x - this.redDot1.Width, (y - this.redDot1.Height) + this.screenBox.Location.Y);
                                            }));
                                            // The device receives the recorded coordinates
                                            // unchanged; only the marker uses the scaled values.
                                            ServicesHelper.SendMouseDown(this._plugin.Application, this._plugin, command.Arg0, command.Arg1);
                                        }
                                        catch (Exception exception)
                                        {
                                            // Only this failure path also writes the exception to
                                            // the console.
                                            Console.WriteLine(exception.ToString());
                                            if (showMouseDownFailed == null)
                                            {
                                                showMouseDownFailed = delegate {
                                                    MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "msgFail2SendCommand"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                                                };
                                            }
                                            // Any send failure shows one message and ends the
                                            // replay; the remaining commands are not sent.
                                            base.Invoke(showMouseDownFailed);
                                            break;
                                        }
                                    }
                                    else if (command.Type == 2)
                                    {
                                        try
                                        {
                                            // The mouse-up is resent without moving the marker,
                                            // which stays at the last mouse-down position.
                                            ServicesHelper.SendMouseUp(this._plugin.Application, this._plugin, command.Arg0, command.Arg1);
                                        }
                                        catch
                                        {
                                            if (showMouseUpFailed == null)
                                            {
                                                showMouseUpFailed = delegate {
                                                    MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "msgFail2SendCommand"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                                                };
                                            }
                                            base.Invoke(showMouseUpFailed);
                                            break;
                                        }
                                    }
                                    else if (command.Type == 3)
                                    {
                                        try
                                        {
                                            // A fresh delegate is built on each pass. It captures
                                            // the current command, so the switch reads that
                                            // command's Arg0.
                                            if (moveDotToKey == null)
                                            {
                                                moveDotToKey = delegate {
                                                    // Maps each key code to its button; codes without a
                                                    // case leave the marker where it is. The cases
                                                    // repeat the Key constants as literal values.
                                                    switch (command.Arg0)
                                                    {
                                                        case 1:
                                                            this.SetRedToButtonLocation(this.ibtEsc);
                                                            return;

                                                        case 0x1c:
                                                            this.SetRedToButtonLocation(this.ibtEnter);
                                                            return;

                                                        case 0x3b:
                                                            this.SetRedToButtonLocation(this.ibtSave);
                                                            return;

                                                        case 60:
                                                            this.SetRedToButtonLocation(this.ibtClearHistory);
                                                            return;

                                                        case 0x3d:
                                                            this.SetRedToButtonLocation(this.ibtHelp);
                                                            return;

                                                        case 0x3e:
                                                            this.SetRedToButtonLocation(this.ibtLock);
                                                            return;

                                                        case 0x66:
                                                            this.SetRedToButtonLocation(this.ibtHome);
                                                            return;

                                                        case 0x67:
                                                            this.SetRedToButtonLocation(this.ibtUp);
                                                            return;

                                                        case 0x69:
                                                            this.SetRedToButtonLocation(this.ibtLeft);
                                                            return;

                                                        case 0x6a:
                                                            this.SetRedToButtonLocation(this.ibtRight);
                                                            return;

                                                        case 0x6c:
                                                            // The Down code leaves the switch to reach the call
                                                            // after it; every other matched case returns after
                                                            // moving the marker.
                                                            break;

                                                        default:
                                                            return;
                                                    }
                                                    this.SetRedToButtonLocation(this.ibtDown);
                                                };
                                            }
                                            base.Invoke(moveDotToKey);
                                            // The key-down is sent after the marker has moved, as
                                            // with mouse-down.
                                            ServicesHelper.SendKeyDown(this._plugin.Application, this._plugin, command.Arg0);
                                        }
                                        catch
                                        {
                                            if (showKeyDownFailed == null)
                                            {
                                                showKeyDownFailed = delegate {
                                                    MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "msgFail2SendCommand"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                                                };
                                            }
                                            base.Invoke(showKeyDownFailed);
                                            break;
                                        }
                                    }
                                    else if (command.Type == 4)
                                    {
                                        try
                                        {
                                            // The key-up is sent without moving the marker.
                                            ServicesHelper.SendKeyUp(this._plugin.Application, this._plugin, command.Arg0);
                                        }
                                        catch
                                        {
                                            if (showKeyUpFailed == null)
                                            {
                                                showKeyUpFailed = delegate {
                                                    MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "msgFail2SendCommand"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                                                };
                                            }
                                            base.Invoke(showKeyUpFailed);
                                            break;
                                        }
                                    }
                                }
                                // Reached after the last command, a stop request or a send
                                // failure. It restores the same idle menus and hidden marker that
                                // Shown sets.
                                if (hideDotAndRestoreMenus == null)
                                {
                                    hideDotAndRestoreMenus = delegate {
                                        this.redDot1.Visible = false;
                                        this.startRecordingToolStripMenuItem.Enabled = true;
                                        this.stopMacroToolStripMenuItem.Enabled = false;
                                        this.runMacroToolStripMenuItem.Enabled = true;
                                        this.stopRecordingToolStripMenuItem.Enabled = false;
                                    };
                                }
                                // Invoke blocks the replay thread until the UI is updated, so the
                                // thread ends only after the menus are restored.
                                base.Invoke(hideDotAndRestoreMenus);
                            }
                            catch
                            {
                            }
                        })) { IsBackground = true }.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Places the marker at a button's centre in pnControl. x adds the panel's left, the
        /// button's left and left margin, and half its width. y adds the button's top, top margin
        /// and half its height, then uses screenBox's top in place of the panel's top; both are 31
        /// in the designer layout. Ignoring margins, ibtUp at (35, 246), 30x30, in a panel at x 800
        /// gives (850, 261), and a 10x10 marker at (840, 251 + 31). Replay calls this through
        /// Invoke, so it runs on the UI thread.
        /// </summary>
        private void SetRedToButtonLocation(ImageButton btn)
        {
            Point location = this.pnControl.Location;
            int x = (int) ((((float) (location.X + btn.Location.X)) + btn.Margin.Left) + (((float) btn.Size.Width) / 2f));
            location = btn.Location;
            int y = (int) ((((float) (location.Y + btn.Margin.Top)) + (((float) btn.Size.Height) / 2f)));
            this.redDot1.Location = new Point(x - this.redDot1.Width, (y - this.redDot1.Height) + this.screenBox.Location.Y);
        }

        /// <summary>
        /// Sets the flag and resets the menus at once. The replay thread notices the flag within
        /// about a millisecond, stops before its next command and restores the same menus itself.
        /// </summary>
        private void stopMacroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._stopRunning = true;
            this.startRecordingToolStripMenuItem.Enabled = true;
            this.stopMacroToolStripMenuItem.Enabled = false;
            this.runMacroToolStripMenuItem.Enabled = true;
            this.stopRecordingToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Clears the previous macro under the lock and restarts the clock, so Time values count
        /// from this click. Stop Recording is the only menu item left enabled.
        /// </summary>
        private void startRecodingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._isRecord = true;
            List<CommandWithTimestamp> cmdList;
            Monitor.Enter(cmdList = this._cmdList);
            try
            {
                this._cmdList.Clear();
            }
            finally
            {
                Monitor.Exit(cmdList);
            }
            // The clock is set after clearing; any press from here on gets a Time relative to this
            // moment.
            this._startRecordTime = DateTime.Now;
            this.runMacroToolStripMenuItem.Enabled = false;
            this.stopMacroToolStripMenuItem.Enabled = false;
            this.startRecordingToolStripMenuItem.Enabled = false;
            this.stopRecordingToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Asks for a macro file. Only on OK does recording end and the list get written, and an
        /// empty list writes no file. If the dialog is cancelled, _isRecord stays true and presses
        /// keep being appended, while the menus still return to the idle state.
        /// </summary>
        private void stopRecodingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.saveFileDialog.FileName = string.Empty;
            this.saveFileDialog.DefaultExt = "m3";
            this.saveFileDialog.Filter = "Macro file(*.m3)|*.m3";
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this._isRecord = false;
                try
                {
                    if (this._cmdList.Count > 0)
                    {
                        // FileMode.Create overwrites an existing file, and the stream is opened
                        // before serialization starts.
                        using (FileStream stream = new FileStream(this.saveFileDialog.FileName, FileMode.Create))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<CommandWithTimestamp>));
                            List<CommandWithTimestamp> cmdList;
                            Monitor.Enter(cmdList = this._cmdList);
                            try
                            {
                                // The lock is held so the list cannot change while XmlSerializer
                                // walks it.
                                serializer.Serialize(stream, this._cmdList);
                            }
                            finally
                            {
                                Monitor.Exit(cmdList);
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure to create or write the file shows this message; recording has
                    // already ended by this point.
                    MyMessageBox.Show(this, ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "msgFail2SaveMacro"), ServicesHelper.GetLanguage(this._plugin.Application, this._plugin, "titleError"), MessageBoxButtons.OK, MyMessageBoxIcon.Exclamation);
                }
            }
            // The menus return to idle whether the save succeeded, failed or was cancelled.
            this.startRecordingToolStripMenuItem.Enabled = true;
            this.stopMacroToolStripMenuItem.Enabled = false;
            this.runMacroToolStripMenuItem.Enabled = true;
            this.stopRecordingToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, and then lets the base form
        /// release itself and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The code above depends on these values: screenBox.ImageBufferCount and
        /// tspbCapture.Maximum are both 120, and screenBox's ScreenWidth and ScreenHeight match
        /// OriginalWidth and OriginalHeight. tsbEnable starts checked and invisible, the Stop Macro
        /// and Stop Recording items start disabled, and redDot1 is added to Controls first so it
        /// sits in front of screenBox. All input handlers, the worker events and the form's Load,
        /// Shown and FormClosing events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmRemoteControl));
            this.tsMain = new ToolStrip();
            this.tsbMacro = new ToolStripDropDownButton();
            this.runMacroToolStripMenuItem = new ToolStripMenuItem();
            this.stopMacroToolStripMenuItem = new ToolStripMenuItem();
            this.startRecordingToolStripMenuItem = new ToolStripMenuItem();
            this.stopRecordingToolStripMenuItem = new ToolStripMenuItem();
            this.tsbScreenShot = new ToolStripDropDownButton();
            this.tsmiSaveAsPNG = new ToolStripMenuItem();
            this.tsmiSaveAsJPEG = new ToolStripMenuItem();
            this.tsmiClipboard = new ToolStripMenuItem();
            this.tsbCapture = new ToolStripButton();
            this.tspbCapture = new ToolStripProgressBar();
            this.tsbEnable = new ToolStripButton();
            this.backgroundWorker = new BackgroundWorker();
            this.saveFileDialog = new SaveFileDialog();
            this.toolTip = new ToolTip(this.components);
            this.ibtRight = new ImageButton();
            this.ibtLeft = new ImageButton();
            this.ibtDown = new ImageButton();
            this.ibtUp = new ImageButton();
            this.ibtLock = new ImageButton();
            this.ibtEsc = new ImageButton();
            this.ibtEnter = new ImageButton();
            this.ibtHome = new ImageButton();
            this.ibtHelp = new ImageButton();
            this.ibtClearHistory = new ImageButton();
            this.ibtSave = new ImageButton();
            this.screenBox = new ScreenBox();
            this.pnControl = new Panel();
            this.pbLogo = new CustomControls.Base.PictureBox();
            this.redDot1 = new RemoteControlPluginComponent.RedDot();
            this.tsMain.SuspendLayout();
            this.pnControl.SuspendLayout();
            base.SuspendLayout();
            this.tsMain.ImageScalingSize = new Size(0x18, 0x18);
            this.tsMain.Items.AddRange(new ToolStripItem[] { this.tsbMacro, this.tsbScreenShot, this.tsbCapture, this.tspbCapture, this.tsbEnable });
            this.tsMain.Location = new Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new Size(900, 0x1f);
            this.tsMain.TabIndex = 2;
            this.tsbMacro.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbMacro.DropDownItems.AddRange(new ToolStripItem[] { this.runMacroToolStripMenuItem, this.stopMacroToolStripMenuItem, this.startRecordingToolStripMenuItem, this.stopRecordingToolStripMenuItem });
            this.tsbMacro.Image = global::RemoteControlPlugin.Properties.Resources.Control_Panel;
            this.tsbMacro.ImageTransparentColor = Color.White;
            this.tsbMacro.Name = "tsbMacro";
            this.tsbMacro.Size = new Size(0x25, 0x1c);
            this.runMacroToolStripMenuItem.Name = "runMacroToolStripMenuItem";
            this.runMacroToolStripMenuItem.Size = new Size(0xa7, 0x16);
            this.runMacroToolStripMenuItem.Text = "Run Macro";
            this.runMacroToolStripMenuItem.Click += new EventHandler(this.runMacroToolStripMenuItem_Click);
            this.stopMacroToolStripMenuItem.Enabled = false;
            this.stopMacroToolStripMenuItem.Name = "stopMacroToolStripMenuItem";
            this.stopMacroToolStripMenuItem.Size = new Size(0xa7, 0x16);
            this.stopMacroToolStripMenuItem.Text = "Stop Macro";
            this.stopMacroToolStripMenuItem.Click += new EventHandler(this.stopMacroToolStripMenuItem_Click);
            this.startRecordingToolStripMenuItem.Name = "startRecordingToolStripMenuItem";
            this.startRecordingToolStripMenuItem.Size = new Size(0xa7, 0x16);
            this.startRecordingToolStripMenuItem.Text = "Start Recording";
            this.startRecordingToolStripMenuItem.Click += new EventHandler(this.startRecodingToolStripMenuItem_Click);
            this.stopRecordingToolStripMenuItem.Enabled = false;
            this.stopRecordingToolStripMenuItem.Name = "stopRecordingToolStripMenuItem";
            this.stopRecordingToolStripMenuItem.Size = new Size(0xa7, 0x16);
            this.stopRecordingToolStripMenuItem.Text = "Stop Recording";
            this.stopRecordingToolStripMenuItem.Click += new EventHandler(this.stopRecodingToolStripMenuItem_Click);
            this.tsbScreenShot.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbScreenShot.DropDownItems.AddRange(new ToolStripItem[] { this.tsmiSaveAsPNG, this.tsmiSaveAsJPEG, this.tsmiClipboard });
            this.tsbScreenShot.Image = global::RemoteControlPlugin.Properties.Resources.ScreenShot;
            this.tsbScreenShot.ImageTransparentColor = Color.White;
            this.tsbScreenShot.Name = "tsbScreenShot";
            this.tsbScreenShot.Size = new Size(0x25, 0x1c);
            this.tsmiSaveAsPNG.Name = "tsmiSaveAsPNG";
            this.tsmiSaveAsPNG.Size = new Size(0xb8, 0x16);
            this.tsmiSaveAsPNG.Text = "Save as PNG";
            this.tsmiSaveAsPNG.Click += new EventHandler(this.tsmiSaveAsPNG_Click);
            this.tsmiSaveAsJPEG.Name = "tsmiSaveAsJPEG";
            this.tsmiSaveAsJPEG.Size = new Size(0xb8, 0x16);
            this.tsmiSaveAsJPEG.Text = "Save as JPEG";
            this.tsmiSaveAsJPEG.Click += new EventHandler(this.tsmiSaveAsJPEG_Click);
            this.tsmiClipboard.Name = "tsmiClipboard";
            this.tsmiClipboard.Size = new Size(0xb8, 0x16);
            this.tsmiClipboard.Text = "Copy to Clipboard";
            this.tsmiClipboard.Click += new EventHandler(this.tsmiClipboard_Click);
            this.tsbCapture.CheckOnClick = true;
            this.tsbCapture.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbCapture.Image = global::RemoteControlPlugin.Properties.Resources.Capture;
            this.tsbCapture.ImageTransparentColor = Color.White;
            this.tsbCapture.Name = "tsbCapture";
            this.tsbCapture.Size = new Size(0x1c, 0x1c);
            this.tsbCapture.CheckedChanged += new EventHandler(this.tsbCapture_CheckedChanged);
            this.tspbCapture.Maximum = 120;
            this.tspbCapture.Name = "tspbCapture";
            this.tspbCapture.Size = new Size(300, 0x1c);
            this.tspbCapture.Style = ProgressBarStyle.Continuous;
            this.tsbEnable.Checked = true;
            this.tsbEnable.CheckOnClick = true;
            this.tsbEnable.CheckState = CheckState.Checked;
            this.tsbEnable.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbEnable.Image = (Image) resources.GetObject("tsbEnable.Image");
            this.tsbEnable.ImageTransparentColor = Color.Magenta;
            this.tsbEnable.Name = "tsbEnable";
            this.tsbEnable.Size = new Size(0x1c, 0x1c);
            this.tsbEnable.Visible = false;
            this.tsbEnable.Click += new EventHandler(this.tsbEnable_Click);
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            this.ibtRight.BackColor = Color.Transparent;
            this.ibtRight.ColorKey = Color.Magenta;
            this.ibtRight.DisabledImage = null;
            this.ibtRight.HoverImage = global::RemoteControlPlugin.Properties.Resources.arrow_right_n;
            this.ibtRight.Location = new Point(0x41, 0x114);
            this.ibtRight.Name = "ibtRight";
            this.ibtRight.NormalImage = global::RemoteControlPlugin.Properties.Resources.arrow_right_n;
            this.ibtRight.PushedImage = global::RemoteControlPlugin.Properties.Resources.arrow_right_p;
            this.ibtRight.Size = new Size(30, 30);
            this.ibtRight.TabIndex = 13;
            this.ibtRight.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtRight.TextUnderline = true;
            this.ibtRight.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtRight, "Right");
            this.ibtRight.UserImage = true;
            this.ibtRight.MouseDown += new MouseEventHandler(this.ibtRight_MouseDown);
            this.ibtRight.MouseUp += new MouseEventHandler(this.ibtRight_MouseUp);
            this.ibtLeft.BackColor = Color.Transparent;
            this.ibtLeft.ColorKey = Color.Magenta;
            this.ibtLeft.DisabledImage = null;
            this.ibtLeft.HoverImage = global::RemoteControlPlugin.Properties.Resources.arrow_left_n;
            this.ibtLeft.Location = new Point(5, 0x114);
            this.ibtLeft.Name = "ibtLeft";
            this.ibtLeft.NormalImage = global::RemoteControlPlugin.Properties.Resources.arrow_left_n;
            this.ibtLeft.PushedImage = global::RemoteControlPlugin.Properties.Resources.arrow_left_p;
            this.ibtLeft.Size = new Size(30, 30);
            this.ibtLeft.TabIndex = 12;
            this.ibtLeft.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtLeft.TextUnderline = true;
            this.ibtLeft.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtLeft, "Left");
            this.ibtLeft.UserImage = true;
            this.ibtLeft.MouseDown += new MouseEventHandler(this.ibtLeft_MouseDown);
            this.ibtLeft.MouseUp += new MouseEventHandler(this.ibtLeft_MouseUp);
            this.ibtDown.BackColor = Color.Transparent;
            this.ibtDown.ColorKey = Color.Magenta;
            this.ibtDown.DisabledImage = null;
            this.ibtDown.HoverImage = global::RemoteControlPlugin.Properties.Resources.arrow_down_n;
            this.ibtDown.Location = new Point(0x23, 0x132);
            this.ibtDown.Name = "ibtDown";
            this.ibtDown.NormalImage = global::RemoteControlPlugin.Properties.Resources.arrow_down_n;
            this.ibtDown.PushedImage = global::RemoteControlPlugin.Properties.Resources.arrow_down_p;
            this.ibtDown.Size = new Size(30, 30);
            this.ibtDown.TabIndex = 11;
            this.ibtDown.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtDown.TextUnderline = true;
            this.ibtDown.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtDown, "Down");
            this.ibtDown.UserImage = true;
            this.ibtDown.MouseDown += new MouseEventHandler(this.ibtDown_MouseDown);
            this.ibtDown.MouseUp += new MouseEventHandler(this.ibtDown_MouseUp);
            this.ibtUp.BackColor = Color.Transparent;
            this.ibtUp.ColorKey = Color.Magenta;
            this.ibtUp.DisabledImage = null;
            this.ibtUp.HoverImage = global::RemoteControlPlugin.Properties.Resources.arrow_top_n;
            this.ibtUp.Location = new Point(0x23, 0xf6);
            this.ibtUp.Name = "ibtUp";
            this.ibtUp.NormalImage = global::RemoteControlPlugin.Properties.Resources.arrow_top_n;
            this.ibtUp.PushedImage = global::RemoteControlPlugin.Properties.Resources.arrow_top_p;
            this.ibtUp.Size = new Size(30, 30);
            this.ibtUp.TabIndex = 10;
            this.ibtUp.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtUp.TextUnderline = true;
            this.ibtUp.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtUp, "Up");
            this.ibtUp.UserImage = true;
            this.ibtUp.MouseDown += new MouseEventHandler(this.ibtUp_MouseDown);
            this.ibtUp.MouseUp += new MouseEventHandler(this.ibtUp_MouseUp);
            this.ibtLock.BackColor = Color.Transparent;
            this.ibtLock.ColorKey = Color.Magenta;
            this.ibtLock.DisabledImage = null;
            this.ibtLock.HoverImage = global::RemoteControlPlugin.Properties.Resources.function_lock_n;
            this.ibtLock.Location = new Point(0x23, 0xb3);
            this.ibtLock.Name = "ibtLock";
            this.ibtLock.NormalImage = global::RemoteControlPlugin.Properties.Resources.function_lock_n;
            this.ibtLock.PushedImage = global::RemoteControlPlugin.Properties.Resources.function_lock_p;
            this.ibtLock.Size = new Size(30, 30);
            this.ibtLock.TabIndex = 8;
            this.ibtLock.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtLock.TextUnderline = true;
            this.ibtLock.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtLock, "Lock");
            this.ibtLock.UserImage = true;
            this.ibtLock.MouseDown += new MouseEventHandler(this.ibtLock_MouseDown);
            this.ibtLock.MouseUp += new MouseEventHandler(this.ibtLock_MouseUp);
            this.ibtEsc.BackColor = Color.Transparent;
            this.ibtEsc.ColorKey = Color.Magenta;
            this.ibtEsc.DisabledImage = null;
            this.ibtEsc.HoverImage = global::RemoteControlPlugin.Properties.Resources.esc_n;
            this.ibtEsc.Location = new Point(20, 0x175);
            this.ibtEsc.Name = "ibtEsc";
            this.ibtEsc.NormalImage = global::RemoteControlPlugin.Properties.Resources.esc_n;
            this.ibtEsc.PushedImage = global::RemoteControlPlugin.Properties.Resources.esc_p;
            this.ibtEsc.Size = new Size(60, 0x19);
            this.ibtEsc.TabIndex = 6;
            this.ibtEsc.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtEsc.TextUnderline = true;
            this.ibtEsc.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtEsc, "Escape");
            this.ibtEsc.UserImage = true;
            this.ibtEsc.MouseDown += new MouseEventHandler(this.ibtEsc_MouseDown);
            this.ibtEsc.MouseUp += new MouseEventHandler(this.ibtEsc_MouseUp);
            this.ibtEnter.BackColor = Color.Transparent;
            this.ibtEnter.ColorKey = Color.Magenta;
            this.ibtEnter.DisabledImage = null;
            this.ibtEnter.HoverImage = global::RemoteControlPlugin.Properties.Resources.enter_n;
            this.ibtEnter.Location = new Point(20, 0x156);
            this.ibtEnter.Name = "ibtEnter";
            this.ibtEnter.NormalImage = global::RemoteControlPlugin.Properties.Resources.enter_n;
            this.ibtEnter.PushedImage = global::RemoteControlPlugin.Properties.Resources.enter_p;
            this.ibtEnter.Size = new Size(60, 0x19);
            this.ibtEnter.TabIndex = 5;
            this.ibtEnter.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtEnter.TextUnderline = true;
            this.ibtEnter.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtEnter, "Enter");
            this.ibtEnter.UserImage = true;
            this.ibtEnter.MouseDown += new MouseEventHandler(this.ibtEnter_MouseDown);
            this.ibtEnter.MouseUp += new MouseEventHandler(this.ibtEnter_MouseUp);
            this.ibtHome.BackColor = Color.Transparent;
            this.ibtHome.ColorKey = Color.Magenta;
            this.ibtHome.DisabledImage = null;
            this.ibtHome.HoverImage = global::RemoteControlPlugin.Properties.Resources.home;
            this.ibtHome.Location = new Point(20, 0xd7);
            this.ibtHome.Name = "ibtHome";
            this.ibtHome.NormalImage = global::RemoteControlPlugin.Properties.Resources.home;
            this.ibtHome.PushedImage = global::RemoteControlPlugin.Properties.Resources.home_p;
            this.ibtHome.Size = new Size(60, 0x19);
            this.ibtHome.TabIndex = 4;
            this.ibtHome.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtHome.TextUnderline = true;
            this.ibtHome.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtHome, "Home");
            this.ibtHome.UserImage = true;
            this.ibtHome.MouseDown += new MouseEventHandler(this.ibtHome_MouseDown);
            this.ibtHome.MouseUp += new MouseEventHandler(this.ibtHome_MouseUp);
            this.ibtHelp.BackColor = Color.Transparent;
            this.ibtHelp.ColorKey = Color.Magenta;
            this.ibtHelp.DisabledImage = null;
            this.ibtHelp.HoverImage = global::RemoteControlPlugin.Properties.Resources.help_n;
            this.ibtHelp.Location = new Point(0x23, 0x8f);
            this.ibtHelp.Name = "ibtHelp";
            this.ibtHelp.NormalImage = global::RemoteControlPlugin.Properties.Resources.help_n;
            this.ibtHelp.PushedImage = global::RemoteControlPlugin.Properties.Resources.help_p;
            this.ibtHelp.Size = new Size(30, 30);
            this.ibtHelp.TabIndex = 3;
            this.ibtHelp.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtHelp.TextUnderline = true;
            this.ibtHelp.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtHelp, "Help");
            this.ibtHelp.UserImage = true;
            this.ibtHelp.MouseDown += new MouseEventHandler(this.ibtHelp_MouseDown);
            this.ibtHelp.MouseUp += new MouseEventHandler(this.ibtHelp_MouseUp);
            this.ibtClearHistory.BackColor = Color.Transparent;
            this.ibtClearHistory.ColorKey = Color.Magenta;
            this.ibtClearHistory.DisabledImage = null;
            this.ibtClearHistory.HoverImage = global::RemoteControlPlugin.Properties.Resources.lock_n;
            this.ibtClearHistory.Location = new Point(0x23, 0x6b);
            this.ibtClearHistory.Name = "ibtClearHistory";
            this.ibtClearHistory.NormalImage = global::RemoteControlPlugin.Properties.Resources.lock_n;
            this.ibtClearHistory.PushedImage = global::RemoteControlPlugin.Properties.Resources.lock_p;
            this.ibtClearHistory.Size = new Size(30, 30);
            this.ibtClearHistory.TabIndex = 2;
            this.ibtClearHistory.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtClearHistory.TextUnderline = true;
            this.ibtClearHistory.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtClearHistory, "Clear History");
            this.ibtClearHistory.UserImage = true;
            this.ibtClearHistory.MouseDown += new MouseEventHandler(this.ibtClearHistory_MouseDown);
            this.ibtClearHistory.MouseUp += new MouseEventHandler(this.ibtClearHistory_MouseUp);
            this.ibtSave.BackColor = Color.Transparent;
            this.ibtSave.ColorKey = Color.Magenta;
            this.ibtSave.DisabledImage = null;
            this.ibtSave.HoverImage = global::RemoteControlPlugin.Properties.Resources.function_file_n;
            this.ibtSave.Location = new Point(0x23, 0x47);
            this.ibtSave.Name = "ibtSave";
            this.ibtSave.NormalImage = global::RemoteControlPlugin.Properties.Resources.function_file_n;
            this.ibtSave.PushedImage = global::RemoteControlPlugin.Properties.Resources.function_file_p;
            this.ibtSave.Size = new Size(30, 30);
            this.ibtSave.TabIndex = 1;
            this.ibtSave.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ibtSave.TextUnderline = true;
            this.ibtSave.TextVisible = false;
            this.toolTip.SetToolTip(this.ibtSave, "Save");
            this.ibtSave.UserImage = true;
            this.ibtSave.MouseDown += new MouseEventHandler(this.ibtSave_MouseDown);
            this.ibtSave.MouseUp += new MouseEventHandler(this.ibtSave_MouseUp);
            this.screenBox.BackColor = Color.Black;
            this.screenBox.BackgroundImage = (Image) resources.GetObject("screenBox.BackgroundImage");
            this.screenBox.BackgroundImageLayout = ImageLayout.Stretch;
            this.screenBox.Dock = DockStyle.Fill;
            this.screenBox.ImageBufferCount = 120;
            this.screenBox.Location = new Point(0, 0x1f);
            this.screenBox.Name = "screenBox";
            this.screenBox.ScreenHeight = 480;
            this.screenBox.ScreenWidth = 800;
            this.screenBox.Size = new Size(800, 500);
            this.screenBox.TabIndex = 0;
            this.screenBox.OnCapture += new EventHandler(this.screenBox_OnCapture);
            this.screenBox.MouseDown += new MouseEventHandler(this.screenBox_MouseDown);
            this.screenBox.MouseUp += new MouseEventHandler(this.screenBox_MouseUp);
            this.pnControl.BackgroundImage = global::RemoteControlPlugin.Properties.Resources.Background;
            this.pnControl.BackgroundImageLayout = ImageLayout.Stretch;
            this.pnControl.Controls.Add(this.pbLogo);
            this.pnControl.Controls.Add(this.ibtRight);
            this.pnControl.Controls.Add(this.ibtLeft);
            this.pnControl.Controls.Add(this.ibtDown);
            this.pnControl.Controls.Add(this.ibtUp);
            this.pnControl.Controls.Add(this.ibtLock);
            this.pnControl.Controls.Add(this.ibtEsc);
            this.pnControl.Controls.Add(this.ibtEnter);
            this.pnControl.Controls.Add(this.ibtHome);
            this.pnControl.Controls.Add(this.ibtHelp);
            this.pnControl.Controls.Add(this.ibtClearHistory);
            this.pnControl.Controls.Add(this.ibtSave);
            this.pnControl.Dock = DockStyle.Right;
            this.pnControl.Location = new Point(800, 0x1f);
            this.pnControl.Name = "pnControl";
            this.pnControl.Size = new Size(100, 500);
            this.pnControl.TabIndex = 1;
            this.pbLogo.BackColor = Color.Transparent;
            this.pbLogo.BackgroundImage = (Image) resources.GetObject("pbLogo.BackgroundImage");
            this.pbLogo.BackgroundImageLayout = ImageLayout.Stretch;
            this.pbLogo.ColorKey = Color.White;
            this.pbLogo.Image = global::RemoteControlPlugin.Properties.Resources.Logo;
            this.pbLogo.Location = new Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new Size(100, 0x1e);
            this.pbLogo.TabIndex = 9;
            this.redDot1.BackColor = Color.Red;
            this.redDot1.Location = new Point(0x1fb, 0x66);
            this.redDot1.Name = "redDot1";
            this.redDot1.Size = new Size(10, 10);
            this.redDot1.TabIndex = 3;
            this.redDot1.Visible = false;
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(900, 0x213);
            base.Controls.Add(this.redDot1);
            base.Controls.Add(this.screenBox);
            base.Controls.Add(this.pnControl);
            base.Controls.Add(this.tsMain);
            this.Font = new Font("Arial", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "FrmRemoteControl";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Remote Control";
            base.FormClosing += new FormClosingEventHandler(this.FrmRemoteControl_FormClosing);
            base.Load += new EventHandler(this.FrmRemoteControl_Load);
            base.Shown += new EventHandler(this.FrmRemoteControl_Shown);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnControl.ResumeLayout(false);
            base.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
