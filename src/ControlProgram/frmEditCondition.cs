/*
 * Runs a borderless step-by-step dialog in which the user builds one control-program condition
 * from checkboxes, a shared combo box and numeric text boxes, and converts between that condition,
 * its display sentence and a CPCondition. The value _curState is set only by UpdateVisibility, and
 * it decides which controls are visible; the checkbox, combo and OK handlers switch on it and
 * ignore events in states they do not handle. As the user picks, lblResult builds up the sentence
 * and a StoredSelections instance collects the type, point, comparison and numbers. OK finishes
 * the sentence into _result from any typed values, after which GetResult returns the text and
 * GetCondition builds a CPCondition from the stored selections. ConditionToText goes the other
 * way, rebuilding the sentence from a stored CPCondition using point names and analogue scaling
 * from DisplayOverview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VellazaSerialComms;

namespace SMSRTUConfig.ControlProgram
{
    public partial class frmEditCondition : Form
    {
        /// <summary>
        /// class to store everything we need to describe an IO point
        /// </summary>
        class IOPoint
        {
            /// <summary>
            /// Kind of point an entry stands for. The constructor fills the When list with DI, PC
            /// and AI entries only; AT is set on StoredSelections when the user ticks At and never
            /// appears in the combo.
            /// </summary>
            public enum IOTYPE { DI, AI, PC, AT};

            String _name;
            IOTYPE _ioType;
            /// <summary>
            /// Index passed to the overview lookups: for DI and PC it is the loop index in the
            /// digital range, for AI the index in the analogue range, so the same number can appear
            /// twice with different types.
            /// </summary>
            int _ioPoint;
            public IOPoint(String name, IOTYPE ioType, int ioPoint)
            {
                _name = name;
                _ioType = ioType;
                _ioPoint = ioPoint;
            }
            public String name
            {
                get
                {
                    return _name;
                }
            }
            public IOTYPE ioType
            {
                get
                {
                    return _ioType;
                }
            }
            public int ioPoint
            {
                get
                {
                    return _ioPoint;
                }
            }

            /// <summary>
            /// The combo box shows items through ToString, so the point's name is what the user
            /// sees and what cbSelection_SelectedIndexChanged appends to the sentence.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Holds the choices made so far in one pass through the dialog; UpdateVisibility(CLEARALL)
        /// replaces it with a new instance, so Clear and SetResult start again from the constructor
        /// defaults.
        /// </summary>
        class StoredSelections
        {
            /// <summary>
            /// The order of _anlCondList differs from this enum, so
            /// cbSelection_SelectedIndexChanged maps each combo index to a value explicitly; the
            /// Pct values mark thresholds entered as percentages.
            /// </summary>
            public enum IOCOND { Above, Between, Below, Outside,
                                AbovePct, BetweenPct, BelowPct, OutsidePct};
            public IOPoint.IOTYPE pointType;
            public int            pointId;
            public IOCOND pointCond;
            /// <summary>
            /// 1 for on, 0 for off, set from the text of the ticked state checkbox.
            /// </summary>
            public int       DigCond;
            /// <summary>
            /// AnCond1 and AnCond2 hold the first and second typed numbers: analogue thresholds in
            /// scaled units or percent, the pulse count in AnCond1, or hour and minute for a
            /// specified time.
            /// </summary>
            public int       AnCond1;
            public int       AnCond2;
            /// <summary>
            /// AtDays and AtPeriod are positions in _atDaysList and _atPeriodList; the constructor
            /// leaves both at the int default 0.
            /// </summary>
            public int       AtDays;
            public int       AtPeriod;

            /// <summary>
            /// These defaults describe DI point 0 going off, which is what GetCondition yields if
            /// nothing has been picked.
            /// </summary>
            public StoredSelections()
            {
                pointType = IOPoint.IOTYPE.DI;
                pointId = 0;
                pointCond = IOCOND.Above;
                DigCond = 0;
                AnCond1 = 0;
                AnCond2 = 0;
            }
            /// <summary>
            /// Turns the stored choices into a CPCondition, choosing the condition type from the
            /// point type and comparison. Analogue thresholds are converted back to raw units with
            /// the point's scaling from ioOverview. The flag passed to ScaleToRaw is false for
            /// plain thresholds and true for the Pct forms. Pulse counts and times are stored
            /// without scaling.
            /// </summary>
            public CPCondition GetCondition(DisplayOverview ioOverview)
            {

                CPCondition condition = new CPCondition();
                switch (pointType)
                {
                    case IOPoint.IOTYPE.DI:
                        condition.Condition = CPCondition.CONDITIONTYPE.IFDI;
                        condition.PointNumber = (byte) pointId;
                        condition.DITrigger = (byte) DigCond;
                        break;
                    case IOPoint.IOTYPE.AI:
                        // The point's scaling is fetched once and reused for both thresholds of
                        // the range conditions.
                        HelperModules.AnalogProps analogProps = ioOverview.GetAIScalingInfo((byte)pointId);
                        // Single-threshold comparisons leave the second trigger at zero.
                        condition.AITrigger2 = 0;
                        switch (pointCond)
                        {
                            case IOCOND.Above:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFAN;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, false, analogProps);
                                break;
                            case IOCOND.Below:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFAL;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, false, analogProps);
                               break;
                            case IOCOND.Between:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFANL;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, false, analogProps);
                                condition.AITrigger2 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond2, false, analogProps);
                                break;
                            case IOCOND.Outside:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFAX;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, false, analogProps);
                                condition.AITrigger2 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond2, false, analogProps);
                                break;
                            case IOCOND.AbovePct:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFANP;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, true, analogProps);
                                break;
                            case IOCOND.BelowPct:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFALP;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, true, analogProps);
                                break;
                            case IOCOND.BetweenPct:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFANLP;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, true, analogProps);
                                condition.AITrigger2 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond2, true, analogProps);
                                break;
                            case IOCOND.OutsidePct:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFAXP;
                                condition.AITrigger1 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond1, true, analogProps);
                                condition.AITrigger2 = HelperModules.AnalogScaling.ScaleToRaw((UInt16)AnCond2, true, analogProps);
                                break;
                        }
                        condition.PointNumber = (byte)pointId;
                        break;
                    case IOPoint.IOTYPE.PC:
                        // _pcCondList offers only Above (index 0) and Below (index 1). Below maps
                        // to IFPC1 and every other value to IFPC2, which ConditionToText shows as
                        // "is below" and "goes above".
                        switch (pointCond)
                        {
                            case IOCOND.Below:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFPC1;
                                break;
                            case IOCOND.Above:
                            case IOCOND.Between: // anything other than Below defaults to Above
                            default:
                                condition.Condition = CPCondition.CONDITIONTYPE.IFPC2;
                                break;
                        }
                        condition.PointNumber = (byte)pointId;
                        // The typed pulse count goes into PCTrigger unscaled; the text box allows
                        // at most 9 digits, which fits in both Int32 and UInt32.
                        condition.PCTrigger = (UInt32)AnCond1;
                        break;
                    case IOPoint.IOTYPE.AT:
                        condition.Condition = CPCondition.CONDITIONTYPE.IFAT;
                        // AtPeriod carries the period index, cast straight to CONDITIONTIME, so the
                        // order of _atPeriodList must match that enum; AtDays carries the day index
                        // and travels in DITrigger.
                        condition.AtTime = (CPCondition.CONDITIONTIME)AtPeriod;
                        condition.DITrigger = (byte)AtDays;
                        // Hour and minute are packed into minutes since midnight, so 14:30 becomes
                        // 14*60+30 = 870, and ConditionToText splits it back with /60 and %60. For
                        // a named period both fields are still 0 from the fresh selections, so
                        // this is 0.
                        condition.AITrigger1 = (UInt16)(AnCond1 * 60 + AnCond2);
                        break;
                }
                return condition;

            }
        }

        /// <summary>
        /// state of the machine drives user interaction
        /// </summary>
        enum eState { CLEARALL, TYPE, TYPE_END, IO_POINT, IO_POINT_END,
            /// <summary>
            /// Most steps pair with an _END value that hides the step's controls before the next
            /// step shows its own; PREVIOUS only displays a sentence passed to SetResult, and
            /// CLEARALL resets everything.
            /// </summary>
            STATE_DIG, STATE_DIG_END, STATE_ANL_COND, STATE_ANL_COND_END,
            STATE_ANL_1, STATE_ANL_1PCT, STATE_ANL_2, STATE_ANL_2PCT, TIME, TIME_END, SPEC_TIME, DATE, DATE_END,
            STATE_PC_COND, STATE_PC_COND_END, PREVIOUS};

        /// <summary>
        /// gather the condition we are going to display as text
        /// </summary>
        string _result = "";

        /// <summary>
        /// the class passed to our constructor maintains an overview
        /// of all the I/O points, any point that is not defined as
        /// unused appears in the following whenlist
        /// </summary>
        ArrayList _whenIOList = new ArrayList();

        /// <summary>
        /// other lists
        /// </summary>
        static ArrayList _atPeriodList = new ArrayList {"on the hour", "5 past the hour", "quarter past the hour",
            "half past the hour", "quarter to the hour", "5 to the hour", "midnight", "specified time" };
        /// <summary>
        /// AtDays stores a position in this list, which is written to DITrigger and used again by
        /// ConditionToText to look up the text, so inserting or reordering entries changes what
        /// saved conditions mean.
        /// </summary>
        static ArrayList _atDaysList = new ArrayList { "weekdays", "weekends", "everyday", "1st of month", "Monday",
            "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
        /// <summary>
        /// Each percentage entry ends in the 4 characters " (%)", which
        /// cbSelection_SelectedIndexChanged strips before adding the text to the sentence; indexes
        /// 0 to 7 are matched by that handler's switch.
        /// </summary>
        static ArrayList _anlCondList = new ArrayList { "goes below (%)", "goes below", "goes above (%)",
            "goes above", "falls between (%)", "falls between", "falls outside (%)", "falls outside" };
        /// <summary>
        /// Index 0 is stored as Above and index 1 as Below.
        /// </summary>
        static ArrayList _pcCondList = new ArrayList { "goes above", "is below" };

        /// <summary>
        /// Replaced on every CLEARALL; event handlers write into it and GetCondition reads it, so
        /// it is set from the first UpdateVisibility call in the constructor onward.
        /// </summary>
        StoredSelections _userSelections;
        /// <summary>
        /// Source of point names and analogue scaling, used to build the When list and by
        /// GetCondition.
        /// </summary>
        DisplayOverview _ioOverview;
        /// <summary>
        /// Changed only in UpdateVisibility, which sets it before touching any control so that
        /// events raised by those control changes see the new state.
        /// </summary>
        eState _curState = eState.CLEARALL;
        public frmEditCondition(DisplayOverview ioOverview)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            _ioOverview = ioOverview;

            // align all interactive controls on the same row
            lblResult.Top = cbSelection.Top;
            // lblResult is moved to the combo's row so the inputs that UpdateVisibility places to
            // its right line up with the sentence.
            txtAnalogRange1.Top = lblResult.Top;
            txtAnalogRange2.Top = lblResult.Top;
            lblAnalogRange.Top = lblResult.Top;
            lblAnalogRange2.Top = lblResult.Top;
            txtPCRange.Top = lblResult.Top;
            // CLEARALL must run first so that _userSelections exists before any handler can fire;
            // TYPE then shows the When and At boxes.
            UpdateVisibility(eState.CLEARALL);
            UpdateVisibility(eState.TYPE);
            _whenIOList.Clear();
            // Digital inputs are scanned first, so in the combo every named DI and PC point comes
            // before the analogue points, each group in index order.
            for (int i=0; i<Constants.MaxDigital;i++)
            {
                bool isDigital = true;
                // GetDIName reports through isDigital whether the input is a plain digital input
                // or a pulse counter, and that decides the entry type.
                String name = ioOverview.GetDIName(i, ref isDigital);
                // Unused is the standard name for a non-defined I/O point
                if (name != "Unused")
                {
                    IOPoint point = new IOPoint(name, isDigital ? 
                        IOPoint.IOTYPE.DI:IOPoint.IOTYPE.PC, i);
                    _whenIOList.Add(point);
                }
            }
            // list of analogue points to append to the list above
            for(int i=0; i<Constants.MaxAnalog; i++)
            {
                String name = ioOverview.GetAIName(i);
                // Unused is the standard name for a non-defined I/O point
                if (name != "Unused")
                {
                    IOPoint point = new IOPoint(name, IOPoint.IOTYPE.AI, i);
                    _whenIOList.Add(point);
                }                
            }

        }

        /// <summary>
        /// move the focus to the OK button
        /// </summary>
        private void frmEditCondition_Shown(object sender, EventArgs e)
        {
            // Focus goes to OK when the form first appears, not to the first focusable control in
            // tab order.
            btnOK.Focus();
        }

        /// <summary>
        /// retrieve the text we constructed during the exchanges with the user
        /// </summary>
        public string GetResult()
        {
            // Empty after Cancel. After OK it holds the finished sentence, set either in
            // btnDone_Click from typed values or earlier by the STATE_DIG_END or DATE_END step.
            return _result;
        }

        /// <summary>
        /// show a previously constructed condition text
        /// </summary>
        public void SetResult(string text)
        {
            // Clearing first hides every input and resets _userSelections, so the form shows only
            // the given sentence and OK closes with it unchanged.
            UpdateVisibility(eState.CLEARALL);
            _result = text;
            UpdateVisibility(eState.PREVIOUS);
        }

        public CPCondition GetCondition()
        {
            // Built from the current selections; after SetResult with no new picks these are the
            // constructor defaults, not values parsed from the shown text.
            return _userSelections.GetCondition(_ioOverview);
        }

        /// <summary>
        /// Builds the same kind of sentence the dialog assembles, starting from a stored
        /// CPCondition. A point whose name is "Unused" falls back to a type prefix plus its number.
        /// Analogue thresholds are converted from raw to scaled units or percentages with the
        /// point's scaling. Any condition type not handled returns an empty string.
        /// </summary>
        public static string ConditionToText(CPCondition cp, DisplayOverview ioOverview)
        {
            string result = string.Empty;
            HelperModules.AnalogProps analogProps = null;
            string pointName;
            bool isDigital = false;
            switch (cp.Condition)
            {
                case CPCondition.CONDITIONTYPE.IFDI:
                    pointName = ioOverview.GetDIName(cp.PointNumber, ref isDigital);
                    // "Unused" is the standard name given when I/O point not defined
                    if (pointName == "Unused")
                    {
                        pointName = "DI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " goes ";
                    // Any non-zero trigger reads as on, matching the DigCond value of 1 stored for
                    // on.
                    if (cp.DITrigger != 0)
                    {
                        result += "on";
                    }
                    else
                    {
                        result += "off";
                    }

                    break;
                case CPCondition.CONDITIONTYPE.IFAN:
                    // The scaling is fetched before RawToScale, which reverses the ScaleToRaw used
                    // in GetCondition; the true flag in the percentage cases matches the one used
                    // when storing.
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " goes above " +
                        HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, false, analogProps).ToString();

                    break;
                case CPCondition.CONDITIONTYPE.IFANP:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " goes above " +
                        HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, true, analogProps) + "%";
                    break;
                case CPCondition.CONDITIONTYPE.IFAL:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " goes below " +
                        HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, false, analogProps).ToString();
                    break;
                case CPCondition.CONDITIONTYPE.IFALP:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " goes below " +
                        HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, true, analogProps).ToString() + "%";
                    break;
                case CPCondition.CONDITIONTYPE.IFANL:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " falls between " +
                    HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, false, analogProps).ToString()
                    + " and " + HelperModules.AnalogScaling.RawToScale(cp.AITrigger2, false, analogProps).ToString();
                    break;
                case CPCondition.CONDITIONTYPE.IFANLP:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " falls between " +
                    HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, true, analogProps).ToString() + "% and "
                    + HelperModules.AnalogScaling.RawToScale(cp.AITrigger2, true, analogProps).ToString() + "%";
                    break;
                case CPCondition.CONDITIONTYPE.IFAX:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " falls outside " +
                    HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, false, analogProps).ToString()
                    + " and " + HelperModules.AnalogScaling.RawToScale(cp.AITrigger2, false, analogProps).ToString();
                    break;
                case CPCondition.CONDITIONTYPE.IFAXP:
                    analogProps = ioOverview.GetAIScalingInfo(cp.PointNumber);
                    pointName = ioOverview.GetAIName(cp.PointNumber);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "AI" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " falls outside " +
                    HelperModules.AnalogScaling.RawToScale(cp.AITrigger1, true, analogProps).ToString() + "% and "
                    + HelperModules.AnalogScaling.RawToScale(cp.AITrigger2, true, analogProps).ToString() + "%";
                    break;
                case CPCondition.CONDITIONTYPE.IFPC2:
                    // Pulse counters share the digital name table, so their names come from
                    // GetDIName like DI points.
                    pointName = ioOverview.GetDIName(cp.PointNumber, ref isDigital);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "PC" + cp.PointNumber.ToString();
                    }
                    // The count is shown as stored, with no scaling.
                    result = "When " + pointName + " goes above " + cp.PCTrigger.ToString();
                    break;
                case CPCondition.CONDITIONTYPE.IFPC1: // displayed as Below
                    pointName = ioOverview.GetDIName(cp.PointNumber, ref isDigital);
                    // "Unused" is the standard name given when I/O point not defined 
                    if (pointName == "Unused")
                    {
                        pointName = "PC" + cp.PointNumber.ToString();
                    }
                    result = "When " + pointName + " is below " + cp.PCTrigger.ToString();
                    break;
                case CPCondition.CONDITIONTYPE.IFAT:
                    // point 7 is the "specified time" entry
                    if (cp.AtTime == CPCondition.CONDITIONTIME.SPECIFIEDTIME)
                    {
                        // DITrigger indexes _atDaysList directly, so a value at or above the list
                        // length throws here rather than producing text.
                        result = string.Format("On {0} {1:00}:{2:00}", 
                                    _atDaysList[cp.DITrigger],
                                    cp.AITrigger1 / 60,
                                    cp.AITrigger1 % 60);
                    }
                    else
                    {
                        // The period text is taken from _atPeriodList at position cp.PointNumber,
                        // and the day text from _atDaysList at cp.DITrigger.
                        result = "At " + _atPeriodList[cp.PointNumber] + " " + _atDaysList[cp.DITrigger];
                    }
                    break;
                default:
                    return string.Empty;
            }
            return result;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Only the steps where the user typed numbers need work here. In other states _result
            // is used as it stands: the sentence already set by STATE_DIG_END, DATE_END or
            // SetResult, or empty if no step finished.
            switch (_curState)
            {
                case eState.STATE_ANL_1:
                    // The typed text goes straight into the sentence while TryParse fills the
                    // stored number; TryParse stores 0 in the field if the text does not parse.
                    _result = lblResult.Text + " " + txtAnalogRange1.Text;
                    Int32.TryParse(txtAnalogRange1.Text, out _userSelections.AnCond1);
                    break;
                case eState.STATE_ANL_1PCT:
                    _result = lblResult.Text + " " + txtAnalogRange1.Text + "%";
                    Int32.TryParse(txtAnalogRange1.Text, out _userSelections.AnCond1);
                    break;

                case eState.STATE_ANL_2:
                    _result = lblResult.Text + " " + txtAnalogRange1.Text + " and " + txtAnalogRange2.Text;
                    Int32.TryParse(txtAnalogRange1.Text, out _userSelections.AnCond1);
                    Int32.TryParse(txtAnalogRange2.Text, out _userSelections.AnCond2);
                    break;
                case eState.STATE_ANL_2PCT:
                    _result = lblResult.Text + " " + txtAnalogRange1.Text + "% and " + txtAnalogRange2.Text + "%";
                    Int32.TryParse(txtAnalogRange1.Text, out _userSelections.AnCond1);
                    Int32.TryParse(txtAnalogRange2.Text, out _userSelections.AnCond2);
                    break;
                // The pulse counter path stays in its _END state while the count is typed, so the
                // count box is read here.
                case eState.STATE_PC_COND_END:
                    _result = lblResult.Text + " " + txtPCRange.Text;
                    Int32.TryParse(txtPCRange.Text, out _userSelections.AnCond1);
                    break;
                // Hour and minute are clamped, so 27 and 75 become 23 and 59; the key filter stops
                // each box at two characters, so neither can exceed 99 when typed.
                case eState.SPEC_TIME:
                    Int32.TryParse(txtAnalogRange1.Text, out _userSelections.AnCond1);
                    if (_userSelections.AnCond1 > 23) _userSelections.AnCond1 = 23;
                    Int32.TryParse(txtAnalogRange2.Text, out _userSelections.AnCond2);
                    if (_userSelections.AnCond2 > 59) _userSelections.AnCond2 = 59;
                    // Format pads each part to two digits, so hour 7 and minute 5 give "On
                    // weekdays 07:05" after the day text already in lblResult.
                    _result = string.Format("{0} {1:00}:{2:00}",
                                    lblResult.Text,
                                    _userSelections.AnCond1,
                                    _userSelections.AnCond2);
                    break;
            }
            // Setting DialogResult before Close makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // GetResult returns an empty string after Cancel, while _userSelections keeps whatever
            // was picked.
            _result = string.Empty;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
            // Same reset as in the constructor: clear everything, then offer the When or At choice
            // again.
            UpdateVisibility(eState.CLEARALL);
            UpdateVisibility(eState.TYPE);
        }

        /// <summary>
        /// Shows and hides controls for the given step and records it in _curState. Only CLEARALL
        /// and the _END cases hide earlier controls, so callers pass through an _END state before
        /// starting the next step. Inputs are placed 10 pixels right of lblResult's right edge, and
        /// lblResult is AutoSize, so its width follows the sentence built so far.
        /// </summary>
        private void UpdateVisibility(eState state)
        {
            _curState = state;
            switch (state)
            {
                case eState.CLEARALL:
                    // Unticking raises CheckedChanged, which does nothing because _curState was
                    // already set to CLEARALL above.
                    chkWhen.Checked = false;
                    chkWhen.Visible = false;
                    chkAt.Checked = false;
                    chkAt.Visible = false;
                    chkHigh.Checked = false;
                    chkHigh.Visible = false;
                    chkLow.Checked = false;
                    chkLow.Visible = false;
                    cbSelection.Visible = false;
                    lblResult.Visible = false;
                    // TYPE does not change this, so OK is enabled before the first choice and
                    // closing then leaves an empty result.
                    btnOK.Enabled = true;
                    txtAnalogRange1.Visible = false;
                    txtAnalogRange2.Visible = false;
                    lblAnalogRange.Visible = false;
                    lblAnalogRange2.Visible = false;
                    txtPCRange.Visible = false;
                    lblResult.Text = "";
                    _result = "";
                    // A fresh selection object drops all earlier picks, including the period, the
                    // days and the typed numbers.
                    _userSelections = new StoredSelections();
                    break;
                case eState.PREVIOUS:
                    lblInstructions.Text = "";
                    lblResult.Text = _result;
                    lblResult.Visible = true;
                    btnOK.Enabled = true;
                    break;
                case eState.TYPE:
                    lblInstructions.Text = "Select Type of condition";
                    chkWhen.Visible = true;
                    chkAt.Visible = true;
                    break;
                case eState.TYPE_END:
                    chkWhen.Visible = false;
                    chkAt.Visible = false;
                    lblResult.Visible = true;
                    // OK stays disabled through the picking steps until a step that completes the
                    // sentence, or a filled text box, enables it again.
                    btnOK.Enabled = false;
                    break;
                case eState.IO_POINT:
                    lblInstructions.Text = "Select the I/O point for this condition";
                    // lblResult.Right is read after its text has grown, so the combo sits just
                    // past the words already chosen.
                    cbSelection.Left = lblResult.Right + 10;
                    cbSelection.Visible = true;
                    break;
                case eState.IO_POINT_END:
                    cbSelection.Visible = false;
                    break;
                case eState.STATE_DIG:
                    lblInstructions.Text = "Select the state for this condition";
                    chkHigh.Left = lblResult.Right + 10;
                    chkHigh.Visible = true;
                    chkLow.Left = chkHigh.Left;
                    chkLow.Visible = true;
                    break;
                case eState.STATE_DIG_END:
                    lblInstructions.Text = "";
                    chkHigh.Visible = false;
                    chkLow.Visible = false;
                    btnOK.Enabled = true;
                    btnOK.Focus();
                    // The digital path needs no typed value, so the sentence is final here and OK
                    // is focused to accept it.
                    _result = lblResult.Text;
                    break;
                case eState.STATE_PC_COND:
                    lblInstructions.Text = "Select the pulse counter state for this condition";
                    cbSelection.Left = lblResult.Right + 10;
                    cbSelection.Visible = true;
                    break;
                // Unlike the other _END states, this one shows the count box and remains current
                // until OK, which btnDone_Click relies on.
                case eState.STATE_PC_COND_END:
                    cbSelection.Visible = false;
                    lblInstructions.Text = "Enter the pulse count value that triggers this condition";
                    txtPCRange.Left = lblResult.Right + 10;
                    txtPCRange.Visible = true;
                    txtPCRange.Focus();
                    break;
                case eState.STATE_ANL_COND:
                    lblInstructions.Text = "Select the analogue condition";
                    cbSelection.Left = lblResult.Right + 10;
                    cbSelection.Visible = true;
                    break;
                case eState.STATE_ANL_COND_END:
                    cbSelection.Visible = false;
                    break;
                case eState.STATE_ANL_1:
                    lblInstructions.Text = "Enter the analogue value that triggers this condition";
                    txtAnalogRange1.Left = lblResult.Right + 10;
                    txtAnalogRange1.Visible = true;
                    txtAnalogRange1.Focus();
                    break;
                case eState.STATE_ANL_1PCT:
                    lblInstructions.Text = "Enter the analogue percentage that triggers this condition";
                    txtAnalogRange1.Left = lblResult.Right + 10;
                    txtAnalogRange1.Visible = true;
                    txtAnalogRange1.Focus();
                    // lblAnalogRange shows "%", "and", "% and" or ":" depending on the step, so
                    // each step sets its text before placing it.
                    lblAnalogRange.Text = "%";
                    lblAnalogRange.Left = txtAnalogRange1.Right + 10;
                    lblAnalogRange.Visible = true;
                    break;
                case eState.STATE_ANL_2:
                    lblInstructions.Text = "Enter the analogue values that trigger this condition";
                    txtAnalogRange1.Left = lblResult.Right + 10;
                    txtAnalogRange1.Visible = true;
                    txtAnalogRange1.Focus();
                    lblAnalogRange.Text = "and";
                    lblAnalogRange.Left = txtAnalogRange1.Right + 10;
                    lblAnalogRange.Visible = true;
                    // Each control is placed after the Right edge of the one before it, which is
                    // why lblAnalogRange's text is set before txtAnalogRange2 is positioned.
                    txtAnalogRange2.Left = lblAnalogRange.Right + 10;
                    txtAnalogRange2.Visible = true;
                    break;
                case eState.STATE_ANL_2PCT:
                    lblInstructions.Text = "Enter the analogue percentages that trigger this condition";
                    txtAnalogRange1.Left = lblResult.Right + 10;
                    txtAnalogRange1.Visible = true;
                    txtAnalogRange1.Focus();
                    lblAnalogRange.Text = "% and";
                    lblAnalogRange.Left = txtAnalogRange1.Right + 10;
                    lblAnalogRange.Visible = true;
                    txtAnalogRange2.Left = lblAnalogRange.Right + 10;
                    txtAnalogRange2.Visible = true;
                    lblAnalogRange2.Text = "%";
                    lblAnalogRange2.Left = txtAnalogRange2.Right + 10;
                    lblAnalogRange2.Visible = true;
                    break;
                case eState.TIME:
                    lblInstructions.Text = "Select the period for this condition";
                    cbSelection.Left = lblResult.Right + 10;
                    cbSelection.Visible = true;
                    break;
                case eState.TIME_END:
                    cbSelection.Visible = false;
                    lblResult.Visible = true;
                    break;
                case eState.DATE:
                    lblInstructions.Text = "Select the frequency for this condition";
                    cbSelection.Left = lblResult.Right + 10;
                    cbSelection.Visible = true;
                    break;
                case eState.SPEC_TIME:
                    lblInstructions.Text = "Enter the Hour (24hr clock) and Minute for this condition";
                    cbSelection.Visible = false;
                    txtAnalogRange1.Left = lblResult.Right + 10;
                    txtAnalogRange1.Visible = true;
                    // Only the time step empties the boxes; OK stays disabled until
                    // txtAnalogRange_TextChanged sees both hour and minute filled.
                    txtAnalogRange1.Text = "";
                    txtAnalogRange1.Focus();
                    lblAnalogRange.Text = ":";
                    lblAnalogRange.Left = txtAnalogRange1.Right + 10;
                    lblAnalogRange.Visible = true;
                    txtAnalogRange2.Left = lblAnalogRange.Right + 10;
                    txtAnalogRange2.Visible = true;
                    txtAnalogRange2.Text = "";
                    break;
                case eState.DATE_END:
                    lblInstructions.Text = "";
                    cbSelection.Visible = false;
                    btnOK.Enabled = true;
                    btnOK.Focus();
                    // Named periods finish here with the sentence copied to _result; the
                    // specified-time path goes to SPEC_TIME instead, and btnDone_Click builds
                    // _result there.
                    _result = lblResult.Text;
                    break;
            }
        }

        /// <summary>
        /// Shared by all four checkboxes, and the Text of the clicked box tells which one it was.
        /// Only the TYPE and STATE_DIG steps react, so unticking during CLEARALL and any later tick
        /// are ignored.
        /// </summary>
        private void chkbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox clickedBox = (CheckBox)sender;
            switch (_curState)
            {
                case eState.TYPE:
                    // Moving to TYPE_END first sets _curState, so the item clear below is not
                    // handled as a pick in the TYPE step.
                    UpdateVisibility(eState.TYPE_END);
                    cbSelection.Items.Clear();
                    if (clickedBox.Text == "When")
                    {
                        lblResult.Text = "When";
                        // The When list holds the named DI, PC and AI points gathered in the
                        // constructor; the point type is set later from the chosen entry.
                        cbSelection.Items.AddRange(_whenIOList.ToArray());
                        UpdateVisibility(eState.IO_POINT);
                    }
                    else
                    {
                        lblResult.Text = "At";
                        // At conditions have no point, so the type is fixed here and the combo
                        // offers the periods.
                        _userSelections.pointType = IOPoint.IOTYPE.AT;
                        cbSelection.Items.AddRange(_atPeriodList.ToArray());
                        UpdateVisibility(eState.TIME);
                    }
                    break;
                case eState.STATE_DIG:
                    // lblResult already ends in " goes ", so this yields for example "When Door
                    // goes on".
                    lblResult.Text += clickedBox.Text;
                    // Any text other than "on" counts as off, so the "off" box stores 0.
                    _userSelections.DigCond = (clickedBox.Text == "on")? 1:0;
                    UpdateVisibility(eState.STATE_DIG_END);
                    break;
            }
        }

        private void cbSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing and refilling the item list raises this event with no selection, which is
            // no pick; otherwise the current state decides what the pick means.
            if (cbSelection.SelectedIndex < 0)
                return;
            // The item text is read before any branch clears the list, because clearing drops the
            // selection.
            string selectedValue = cbSelection.Items[cbSelection.SelectedIndex].ToString();
            IOPoint point = null;
            // Starting value only; each case of the analogue switch below sets it.
            eState selectedState = eState.STATE_ANL_1;
            switch (_curState)
            {
                case eState.IO_POINT:
                    UpdateVisibility(eState.IO_POINT_END);
                    lblResult.Text += " " + selectedValue;
                    // The entry is read as an IOPoint before the list is cleared below.
                    point = (IOPoint)cbSelection.SelectedItem;
                    _userSelections.pointType = point.ioType;
                    _userSelections.pointId = point.ioPoint;
                    if (point.ioType == IOPoint.IOTYPE.AI)
                    {
                        cbSelection.Items.Clear();
                        cbSelection.Items.AddRange(_anlCondList.ToArray());
                        UpdateVisibility(eState.STATE_ANL_COND);
                    }
                    else if (point.ioType == IOPoint.IOTYPE.PC)
                    {
                        cbSelection.Items.Clear();
                        cbSelection.Items.AddRange(_pcCondList.ToArray());
                        UpdateVisibility(eState.STATE_PC_COND);
                    }
                    else
                    {
                        lblResult.Text += " goes ";
                        UpdateVisibility(eState.STATE_DIG);
                    }
                    break;

                case eState.STATE_ANL_COND:
                    // Indexes follow _anlCondList: even ones are the percentage forms and odd ones
                    // the plain forms.
                    switch (cbSelection.SelectedIndex)
                    {
                        case 0:

                            _userSelections.pointCond = StoredSelections.IOCOND.BelowPct;
                            // Dropping the last 4 characters removes " (%)", so "goes below (%)"
                            // adds "goes below"; the percent sign is added again when
                            // btnDone_Click finishes the result.
                            lblResult.Text += " " + selectedValue.Substring(0, selectedValue.Length - 4);
                            selectedState = eState.STATE_ANL_1PCT;
                            break;
                        case 1:
                            _userSelections.pointCond = StoredSelections.IOCOND.Below;
                            lblResult.Text += " " + selectedValue;
                            selectedState = eState.STATE_ANL_1;
                            break;
                        case 2:
                            _userSelections.pointCond = StoredSelections.IOCOND.AbovePct;
                            lblResult.Text += " " + selectedValue.Substring(0, selectedValue.Length - 4);
                            selectedState = eState.STATE_ANL_1PCT;
                            break;
                        case 3:
                            _userSelections.pointCond = StoredSelections.IOCOND.Above;
                            lblResult.Text += " " + selectedValue;
                            selectedState = eState.STATE_ANL_1;
                            break;
                        case 4:
                            _userSelections.pointCond = StoredSelections.IOCOND.BetweenPct;
                            lblResult.Text += " " + selectedValue.Substring(0, selectedValue.Length - 4);
                            selectedState = eState.STATE_ANL_2PCT;
                            break;
                        case 5:
                            _userSelections.pointCond = StoredSelections.IOCOND.Between;
                            lblResult.Text += " " + selectedValue;
                            selectedState = eState.STATE_ANL_2;
                            break;
                        case 6:
                            _userSelections.pointCond = StoredSelections.IOCOND.OutsidePct;
                            lblResult.Text += " " + selectedValue.Substring(0, selectedValue.Length - 4);
                            selectedState = eState.STATE_ANL_2PCT;
                            break;
                        case 7:
                            _userSelections.pointCond = StoredSelections.IOCOND.Outside;
                            lblResult.Text += " " + selectedValue;
                            selectedState = eState.STATE_ANL_2;
                            break;
                    }
                    // The _END step hides the combo before the chosen entry step shows its text
                    // boxes.
                    UpdateVisibility(eState.STATE_ANL_COND_END);
                    UpdateVisibility(selectedState);
                    break;

                case eState.STATE_PC_COND:
                    switch (cbSelection.SelectedIndex)
                    {
                        case 0:
                            _userSelections.pointCond = StoredSelections.IOCOND.Above;
                            lblResult.Text +=   " " + selectedValue;
                            break;
                        case 1:
                            _userSelections.pointCond = StoredSelections.IOCOND.Below;
                            lblResult.Text += " " + selectedValue;
                            break;
                    }
                    // This single step hides the combo and shows the count box.
                    UpdateVisibility(eState.STATE_PC_COND_END);
                    break;

                case eState.TIME:
                    // Index 7 is "specified time": the sentence restarts as "On" so that it reads
                    // "On <days> hh:mm" and not "At ...".
                    if (cbSelection.SelectedIndex == 7)
                    {
                        lblResult.Text = "On";
                    }
                    else
                    {
                        lblResult.Text += " " + selectedValue;
                    }
                    // The index is saved before Items.Clear, which drops the selection.
                    _userSelections.AtPeriod = cbSelection.SelectedIndex;
                    cbSelection.Items.Clear();
                    cbSelection.Items.AddRange(_atDaysList.ToArray());
                    UpdateVisibility(eState.TIME_END);
                    // TIME_END and then DATE reuse the same combo for the day list.
                    UpdateVisibility(eState.DATE);

                    break;
                case eState.DATE:
                    lblResult.Text += " " + selectedValue;
                    _userSelections.AtDays = cbSelection.SelectedIndex;
                    // AtPeriod holds the index picked from the period list and AtDays the index
                    // from the day list; index 7 of the period list is "specified time", which is
                    // the only path that asks for an hour and minute.
                    if (_userSelections.AtPeriod == 7)
                    {
                        UpdateVisibility(eState.SPEC_TIME);
                    }
                    else
                    {
                        UpdateVisibility(eState.DATE_END);
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared by both analogue boxes and the pulse count box. Backspace (0x08) always passes.
        /// In the time step a box that already holds two characters refuses more. Otherwise only
        /// digit characters pass, and setting Handled drops any other key.
        /// </summary>
        private void txtAnalogRange_KeyPress(object sender, KeyPressEventArgs e)
        {
            // allow backspace to work
            if (e.KeyChar == 0x08) return;
            if (_curState == eState.SPEC_TIME && (sender as TextBox).Text.Length >= 2)
            {
                e.Handled = true;
                return;
            }            
            if (char.IsDigit(e.KeyChar)) return;
            e.Handled = true;
        }

        /// <summary>
        /// Enables OK only when every visible value box is filled: the first box always, the second
        /// only while shown. A single-threshold step therefore needs one value, and a range or a
        /// time needs two.
        /// </summary>
        private void txtAnalogRange_TextChanged(object sender, EventArgs e)
        {
            bool ok = true;
            if (txtAnalogRange1.Text.Length == 0)
            {
                ok = false;
            }
            if (txtAnalogRange2.Visible && (txtAnalogRange2.Text.Length == 0))
            {
                ok = false;
            }
            btnOK.Enabled = ok;
        }

        /// <summary>
        /// Only the count box decides OK during the pulse counter step.
        /// </summary>
        private void txtPCRange_TextChanged(object sender, EventArgs e)
        {
            bool ok = true;
            if (txtPCRange.Text.Length == 0)
            {
                ok = false;
            }
            btnOK.Enabled = ok;
        }
    }
}
