/*
 * Flashes a hex file into an LPC213x device through the FlashMagic ARM .NET library on a
 * background thread. FMInitialise stores the file, port and verify choice, then starts
 * FlashMagicStateMachine. That method walks Connect, Erase, Program and optionally Verify,
 * stopping at End, or at Failed on the first step that returns false or throws. Progress and
 * completion events are posted through _asyncOperation to the synchronization context captured
 * when the handler was constructed, so a handler built on the UI thread raises them there. After
 * FlashComplete, GetLastError returns an empty string on success and a message otherwise.
 */
using System;
using System.ComponentModel;
using System.Threading;
using FlashMagicARMNET;

namespace SMSRTUConfig.HelperModules
{
    public class FlashMagicHandler
    {
        /// <summary>
        /// Stage of the flashing thread. Each library call also gets the current stage as its
        /// callback parameter, and ProgressHandler forwards it as the State of FlashProgress.
        /// </summary>
        public enum FMStateMachine
        {
            Idle,
            Connect,
            Erase,
            Program,
            Verify,
            Disconnect,
            Failed,
            End
        }

        public delegate void ThreadCompleteDelegate();

        public delegate void ProgressUpdateDelegate(FMStateMachine State, UInt32 Value);

        public event ProgressUpdateDelegate FlashProgress;

        /// <summary>
        /// Raised once when the thread finishes, with no arguments, on success and on failure
        /// alike.
        /// </summary>
        public event ThreadCompleteDelegate FlashComplete;

        /// <summary>
        /// Created in the constructor from AsyncOperationManager, which captures the current
        /// synchronization context; both events go through its Post.
        /// </summary>
        public AsyncOperation _asyncOperation;

        private Thread _fmThread;
        private int _comPort;
        private FMStateMachine _state;
        private String _hexFile = String.Empty;
        private String _errorMsg = String.Empty;
        /// <summary>
        /// When false, a successful Program stage moves straight to End.
        /// </summary>
        private Boolean _verifyRequired = true;

        private FlashMagicARMNET.FlashMagic _fm;
        private double _oscillatorSpeed = 10.0;
        private Devices _deviceNumber = Devices.LPC213x_500;
        /// <summary>
        /// Text that FMConnect compares against the signature the device reports.
        /// </summary>
        private String _deviceSignature = "33685267";

        public FlashMagicHandler()
        {
            _fm = new FlashMagicARMNET.FlashMagic();

            _asyncOperation = AsyncOperationManager.CreateOperation(null);
        }

        /// <summary>
        /// Resets the error text and starts a new worker thread at Connect. It returns at once, and
        /// the result is reported through FlashComplete.
        /// </summary>
        public void FMInitialise(String hexFile, int comPort, Boolean verify)
        {
            _hexFile = hexFile;
            _comPort = comPort;
            _verifyRequired = verify;
            _errorMsg = String.Empty;

            _state = FMStateMachine.Connect;

            _fmThread = new Thread(FlashMagicStateMachine);
            _fmThread.Start();
        }

        public String GetLastError()
        {
            return _errorMsg;
        }

        private void FlashMagicStateMachine()
        {
            // Runs until a stage sets Failed or End. Each stage method returns true on success; on
            // false it leaves its message in _errorMsg.
            while (_state != FMStateMachine.Failed &&
                    _state != FMStateMachine.End)
            {
                try
                {

                    switch (_state)
                    {
                        case FMStateMachine.Connect:
                            if (FMConnect() == true)
                            {
                                _state = FMStateMachine.Erase;
                            }
                            else
                            {
                                _state = FMStateMachine.Failed;
                            }
                            break;

                        case FMStateMachine.Erase:
                            if (FMErase() == true)
                            {
                                _state = FMStateMachine.Program;
                            }
                            else
                            {
                                _state = FMStateMachine.Failed;
                            }
                            break;

                        case FMStateMachine.Program:
                            if (FMProgram() == true)
                            {
                                if (_verifyRequired == true)
                                {
                                    _state = FMStateMachine.Verify;
                                }
                                else
                                {
                                    _state = FMStateMachine.End;
                                }
                            }
                            else
                            {
                                _state = FMStateMachine.Failed;
                            }
                            break;

                        case FMStateMachine.Verify:
                            if (FMVerify() == true)
                            {
                                _state = FMStateMachine.End;
                            }
                            else
                            {
                                _state = FMStateMachine.Failed;
                            }
                            break;

                        // Idle does nothing, so the loop keeps polling every 100 ms until _state
                        // changes.
                        case FMStateMachine.Idle:

                            break;
                    }
                }
                catch (Exception e)
                {
                    // Any exception that escapes a stage method ends the run as Failed, with the
                    // full exception text.
                    _errorMsg = "Unhandled Exception: " + e.ToString();
                    _state = FMStateMachine.Failed;
                }

                if (_state != FMStateMachine.Failed &&
                    _state != FMStateMachine.End)
                {
                    // The pause comes only between stages, never after the last one.
                    Thread.Sleep(100);
                }
            }

            // Disconnect runs after every run, failed or not, before completion is posted.
            FMDisconnect();
            RaiseEvent(FlashComplete, null);
        }

        /// <summary>
        /// The delegate is read when the event is raised, and the null check happens inside the
        /// posted callback, so with no subscribers nothing is invoked. args is null for
        /// FlashComplete and holds the stage and value for FlashProgress.
        /// </summary>
        private void RaiseEvent(Delegate eventDelegate, object[] args)
        {
            _asyncOperation.Post(delegate(object argobj)
            {
                if (eventDelegate != null)
                    eventDelegate.DynamicInvoke(argobj as object[]);
            }, args);
        }

        /// <summary>
        /// Called by the library during erase, program and verify. CallbackParam is the stage
        /// passed to that call, so each progress event says which stage it belongs to.
        /// </summary>
        private Int32 ProgressHandler(OperationStatus Status, UInt32 Value, UInt32 Value2, object CallbackParam)
        {
            RaiseEvent(FlashProgress, new object[] { CallbackParam, Value });
            return 1;
        }

        private Boolean FMConnect()
        {
            COMOptions options;
            options = new COMOptions();

            // The baud rate and its maximum are both 38400; the port and device come from
            // FMInitialise and the fields above.
            options.baudrate = 38400;
            options.halfduplex = 0;
            options.highspeed = 0;
            options.hwconfig = HardwareConfigurations.Config1;
            options.interfacetype = Interfaces.Standard;
            options.hwt1 = 240;
            options.hwt2 = 120;
            options.maxbaudrate = 38400;
            options.osc = _oscillatorSpeed;
            options.port = _comPort;
            options.selecteddevice = _deviceNumber;
            options.usinginterface = 0;

            try
            {
                _fm.Connect(options);

                String sig = _fm.ReadSignature();

                // Any difference from _deviceSignature throws, so a wrong part fails at Connect
                // before anything is erased.
                if (String.Compare(sig, _deviceSignature) != 0)
                {
                    throw new Exception(String.Format("Device signature mismatch. Got {0}", sig));
                }

                return true;
            }
            catch (Exception e)
            {
                // Maps library messages to hints by substring. A message containing "autobaud"
                // gets the jumper hint. The mismatch thrown above, or any other message with
                // "signature", is kept as is. Everything else gets the connection hint.
                if (e.Message.Contains("autobaud"))
                {
                    _errorMsg = "Connection Failed: Check that the ISP jumpers are on";
                }
                else if (e.Message.Contains("signature"))
                {
                    _errorMsg = e.Message;
                }
                else
                {
                    _errorMsg = "Connection Failed: Check that the IPC is connected and powered";
                }
            }
            return false;
        }

        private Boolean FMErase()
        {
            try
            {
                // Timeouts are raised for the erase and set back to defaults once it returns.
                _fm.SetTimeouts(4, 8);
                // Erases only the sectors the hex file uses, reporting progress under the Erase
                // stage.
                _fm.Erase(EraseTypes.EraseAllUsedSectors, 0, 0, ProgressHandler, FMStateMachine.Erase, _hexFile);
                _fm.SetDefaultTimeouts();
                
                return true;
            }
            catch (Exception e)
            {
                _errorMsg = e.ToString();
                return false;
            }
        }

        private Boolean FMProgram()
        {
            try
            {
                // Writes with the library's own verify turned off; checking is left to the
                // separate Verify stage, which runs only when _verifyRequired is true.
                _fm.Program(_hexFile, 0, 1, 0xFF, 0, null, null, 0,
                                 ProgrammingFinishingOptions.DoNotModifyVector,
                                 ProgrammingOptions.DoNotVerify,
                                 ProgressHandler, FMStateMachine.Program);
                return true;
            }
            catch (Exception e)
            {
                _errorMsg = e.ToString();
                return false;
            }
        }

        private Boolean FMVerify()
        {
            try
            {
                _fm.Verify(_hexFile, 1, ProgressHandler, FMStateMachine.Verify);
                return true;
            }
            catch (Exception e)
            {
                _errorMsg = e.ToString();
                return false;
            }
        }

        /// <summary>
        /// Errors on disconnect are ignored, so they never replace the message of an earlier
        /// failure.
        /// </summary>
        private void FMDisconnect()
        {
            try
            {
                _fm.Disconnect();
            }
            catch (Exception)
            {
            }
        }
    }
}
