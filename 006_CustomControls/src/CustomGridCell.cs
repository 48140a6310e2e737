/*
 * Models one cell of a custom grid: a value, text, date and check state whose meaning depends on
 * Style, plus its position, size, colors and input options such as masks, limits and list items.
 * The Text setter normalizes input for the current style (list membership, IPv4 with optional
 * port, MAC, IPv6 with optional port, date or time, or truncated plain text), and ToString renders
 * the cell back per style. A Parent-style cell lays out its children side by side through
 * ChildCellCollection, by fixed pixel widths or by percentages of the parent's width, and the
 * position, size and color setters push changes down so nested cells follow. Setting Style resets
 * text, value and check state, so Text and Value must be assigned after Style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Globalization;

namespace CustomControls
{
    public class CustomGridCell
    {
        /// <summary>
        /// Numeric value for NumericInput cells, kept within _minValue.._maxValue by the Value,
        /// MinValue and MaxValue setters.
        /// </summary>
        decimal _value;
        bool _checked;
        /// <summary>
        /// Starts at the enum's default member; the Style setter returns early when given the style
        /// already held, so no reset happens then.
        /// </summary>
        CellStyles _style;
        int _left;
        int _top;
        int _width;
        int _height;
        /// <summary>
        /// Private copy of the choices for List style; null means there is no list.
        /// </summary>
        string[] _listItems;
        int _decimalPlaces;
        ChildCellCollection _childCells;
        char _passwordChar;
        CustomGridCellSpecialColor[] _specialColors;
        bool _hexaDecimal;
        bool _allowNA;
        /// <summary>
        /// Can only be set true while _allowNA is true; ToString still checks both flags.
        /// </summary>
        bool _isNA;
        bool _showPort;
        bool _canNotClick;

        /// <summary>
        /// Text shown for most styles; the IP, MAC, IPv6, list, date and time setters write
        /// normalized forms into it.
        /// </summary>
        string _text = string.Empty;
        bool _enabled = true;
        /// <summary>
        /// Default numeric limits; Value, MinValue and MaxValue keep _value inside them.
        /// </summary>
        decimal _minValue = -9999999;
        decimal _maxValue = 9999999;

        string _mask = string.Empty;
        char _promptChar = ' ';
        string _valueMask = string.Empty;
        string _ipMask = string.Empty;
        MaskFormat _format = MaskFormat.IncludeLiterals;
        Color _backColor = Color.White;
        Color _foreColor = Color.Black;
        DateTime _minDate = DateTime.MinValue;
        DateTime _maxDate = DateTime.MaxValue;
        /// <summary>
        /// Initialized to the construction time and only clamped once a date setter runs.
        /// </summary>
        DateTime _date = DateTime.Now;
        /// <summary>
        /// Applies only to the plain-text branch of the Text setter and to the MaxTextLength
        /// setter.
        /// </summary>
        int _maxTextLength = 65535;

        /// <summary>
        /// Magnitude at or above which ToString switches NumericInput values to scientific form;
        /// with this default, 1000000 renders as "1.0e+006".
        /// </summary>
        decimal _maxNormalDigitalValue = 1000000;

        /// <summary>
        /// No validation: a zero or negative limit makes the range test in ToString fail for every
        /// value, so all values come out in scientific form.
        /// </summary>
        public decimal MaxNormalDigitalValue
        {
            get
            {
                return _maxNormalDigitalValue;
            }
            set
            {
                _maxNormalDigitalValue = value;
            }
        }
        
        /// <summary>
        /// Every cell owns an empty child collection whether or not it is Parent style, so the
        /// size, position and color setters can always iterate or resize it; with no children those
        /// calls do nothing.
        /// </summary>
        public CustomGridCell()
        {
            _childCells = new ChildCellCollection(this);
        }

        /// <summary>
        /// Assigns recursively: each child's ForeColor setter walks that child's own children in
        /// turn.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
                foreach (CustomGridCell cell in _childCells)
                {
                    cell.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Pushed down the whole child tree the same way as ForeColor.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                foreach (CustomGridCell cell in _childCells)
                {
                    cell.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Stored and returned as given; nothing in this class reads the entries.
        /// </summary>
        public CustomGridCellSpecialColor[] SpecialColors
        {
            get
            {
                return _specialColors;
            }
            set
            {
                _specialColors = value;
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // List style: the value is kept only if it equals one of the items (ordinal,
                // case-sensitive string equality); otherwise the first item is used, and with no
                // items the text is left unchanged.
                if (this._style == CellStyles.List)
                {
                    if (this._listItems != null && this._listItems.Length > 0)
                    {
                        foreach (string str in this._listItems)
                        {
                            if (str == value)
                            {
                                this._text = value;
                                return;
                            }
                        }
                        this._text = this._listItems[0];
                    }
                }
                else if (this._style == CellStyles.IPInput)
                {
                    if (value != null)
                    {
                        string[] ips = value.Split(":".ToCharArray());
                        if (ips != null)
                        {
                            if (ips.Length > 0)
                            {
                                IPAddress address = null;
                                if (IPAddress.TryParse(ips[0], out address))
                                {
                                    // The parsed address is written back in IPAddress's own text
                                    // form rather than the caller's text.
                                    this._text = address.ToString();
                                }
                                else
                                {
                                    this._text = "0.0.0.0";
                                }
                                if (this._showPort)
                                {
                                    if (ips.Length > 1)
                                    {
                                        int port;
                                        if (int.TryParse(ips[1], out port))
                                        {
                                            this._text = this._text + ":" + port.ToString();
                                        }
                                        else
                                        {
                                            this._text = this._text + ":1";
                                        }
                                    }
                                    else
                                    {
                                        this._text += ":1";
                                    }
                                }
                            }
                            else
                            {
                                if (this._showPort)
                                {
                                    this._text = "0.0.0.0:1";
                                }
                                else
                                {
                                    this._text = "0.0.0.0";
                                }
                            }
                        }
                    }
                    else
                    {
                        // Null input falls back to the all-zero address, with port 1 when ShowPort
                        // is on.
                        if (this._showPort)
                        {
                            this._text = "0.0.0.0:1";
                        }
                        else
                        {
                            this._text = "0.0.0.0";
                        }
                    }
                }
                else if (this._style == CellStyles.MACInput)
                {
                    if (value != null)
                    {
                        if (value.Length > 0)
                        {
                            // Always yields six groups: up to six dash-separated parts are taken,
                            // missing parts stay null and each part goes through FormatMAC, so
                            // "aa-bb-c" becomes "AA-BB-00-00-00-00". Because the split stops at
                            // six parts, extra dashes stay inside the sixth part, which then fails
                            // FormatMAC's length check.
                            string[] s = new string[6];
                            string[] strs = value.ToString().Split("-".ToCharArray(), 6);
                            for (int i = 0; i < 6; i++)
                            {
                                if (i < strs.Length)
                                {
                                    s[i] = strs[i];
                                }
                            }
                            this._text = this.FormatMAC(s[0]) + "-" +
                                    this.FormatMAC(s[1]) + "-" +
                                    this.FormatMAC(s[2]) + "-" +
                                    this.FormatMAC(s[3]) + "-" +
                                    this.FormatMAC(s[4]) + "-" +
                                    this.FormatMAC(s[5]);
                        }
                        else
                        {
                            this._text = "00-00-00-00-00-00";
                        }
                    }
                    else
                    {
                        this._text = "00-00-00-00-00-00";
                    }
                }
                else if (this._style == CellStyles.IPV6Input)
                {
                    if (value != null)
                    {
                        // IPv6 uses '-' as the port separator because the address itself contains
                        // colons; "fe80::1-443" splits into "fe80::1" and "443".
                        string[] ips = value.Split("-".ToCharArray());
                        if (ips != null)
                        {
                            if (ips.Length > 0)
                            {
                                //Ipv6
                                IPAddress address = null;
                                // Unlike the IPv4 branch, the caller's address text is kept as
                                // typed rather than reformatted; IPAddress.TryParse also accepts
                                // IPv4 text here.
                                if (IPAddress.TryParse(ips[0], out address))
                                {
                                    this._text = ips[0];
                                }
                                else
                                {
                                    this._text = "::";
                                }
                                //port
                                if (this._showPort)
                                {
                                    // As in the IPv4 branch, a missing or non-integer port becomes
                                    // 1, here written as "-1".
                                    if (ips.Length > 1)
                                    {
                                        int port;
                                        if (int.TryParse(ips[1], out port))
                                        {
                                            this._text = this._text + "-" + port.ToString();
                                        }
                                        else
                                        {
                                            this._text = this._text + "-1";
                                        }
                                    }
                                    else
                                    {
                                        this._text += "-1";
                                    }
                                }
                            }
                            else
                            {
                                if (this._showPort)
                                {
                                    this._text = "::-1";
                                }
                                else
                                {
                                    this._text = "::";
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this._showPort)
                        {
                            this._text = "::-1";
                        }
                        else
                        {
                            this._text = "::";
                        }
                    }

                }
                else if (_style == CellStyles.Date ||
                    _style == CellStyles.Time)
                {
                    // Parsing uses the current culture and unparseable text falls back to the
                    // current time; the result goes through the DateTime setter, so it is clamped
                    // and the text re-rendered in long date or long time form.
                    DateTime tempDate = DateTime.Now;
                    if (!DateTime.TryParse(value, out tempDate))
                    {
                        tempDate = DateTime.Now;
                    }
                    this.DateTime = tempDate;
                }
                else
                {
                    // Every other style keeps the text as given: null becomes empty and anything
                    // longer than _maxTextLength is cut, so a limit of 5 turns "abcdefg" into
                    // "abcde".
                    if (value == null)
                    {
                        _text = string.Empty;
                    }
                    else
                    {
                        if (value.Length > _maxTextLength)
                        {
                            _text = value.Substring(0, _maxTextLength);
                        }
                        else
                            _text = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clamped on every set; the lower limit is applied last, so if MinValue exceeds MaxValue
        /// the result is MinValue (value 5, min 10, max 0 gives 0, then 10).
        /// </summary>
        public decimal Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                if (_value > _maxValue)
                    _value = _maxValue;
                if (_value < _minValue)
                    _value = _minValue;
            }
        }
        /// <summary>
        /// Clamped into MinDate..MaxDate; only Date and Time styles re-render the text, other
        /// styles keep theirs.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return this._date;
            }
            set
            {
                this._date = value;
                if (_date > this._maxDate)
                    _date = _maxDate;
                if (_date < _minDate)
                    _date = _minDate;
                // The text is built from the clamped _date, so the text and DateTime agree.
                if (this.Style == CellStyles.Date)
                {
                    this._text = _date.ToLongDateString();
                }
                else if (this.Style == CellStyles.Time)
                {
                    this._text = _date.ToLongTimeString();
                }
            }
        }
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                _checked = value;
            }
        }
        /// <summary>
        /// Assigning the current style does nothing. Any other style resets the cell: the text
        /// takes that style's default (zero IP with optional port, zero MAC, the first list item,
        /// or now as long date or time), Value drops to MinValue and Checked clears. IPV6Input has
        /// no case here and starts with empty text; List with no items keeps the previous text.
        /// </summary>
        public CellStyles Style
        {
            get
            {
                return this._style;
            }
            set
            {
                if (this._style == value)
                {
                    return;
                }
                switch (value)
                {
                    case CellStyles.IPInput:
                        if (this._showPort)
                        {
                            _text = "0.0.0.0:1";
                        }
                        else
                        {
                            _text = "0.0.0.0";
                        }
                        break;
                    case CellStyles.MACInput:
                        _text = "00-00-00-00-00-00";
                        break;
                    case CellStyles.List:
                        if (_listItems != null)
                        {
                            if (_listItems.Length > 0)
                                _text = _listItems[0];
                        }
                        break;
                    case CellStyles.Date:
                        _date = DateTime.Now;
                        _text = _date.ToLongDateString();
                        break;
                    case CellStyles.Time:
                        _date = DateTime.Now;
                        _text = _date.ToLongTimeString();
                        break;
                    default:
                        this._text = string.Empty;
                        break;
                }
                _value = this._minValue;
                this._checked = false;
                this._style = value;
            }
        }
        /// <summary>
        /// Only a Parent-style cell re-lays its children when moved horizontally.
        /// </summary>
        public int Left
        {
            get
            {
                return this._left;
            }
            set
            {
                this._left = value;
                if (this._style == CellStyles.Parent)
                {
                    this.ChildCell.ResizeChildren();
                }
            }
        }
        /// <summary>
        /// Children share the parent's top edge, so the value is copied down the whole tree.
        /// </summary>
        public int Top
        {
            get
            {
                return this._top;
            }
            set
            {
                this._top = value;
                foreach (CustomGridCell cell in this._childCells)
                {
                    cell.Top = value;
                }
            }
        }
        /// <summary>
        /// Re-lays the children whatever the style; ResizeChildren returns at once when there are
        /// none, and each child's new Width in turn re-lays that child's own children.
        /// </summary>
        public int Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
                this.ChildCell.ResizeChildren();
            }
        }
        /// <summary>
        /// Copied down the whole child tree like Top.
        /// </summary>
        public int Height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
                foreach (CustomGridCell cell in this._childCells)
                {
                    cell.Height = value;
                }
            }
        }
        /// <summary>
        /// Stores a copy, so later changes to the caller's array have no effect. The current text
        /// is kept if it is among the new items, otherwise replaced by the first; an empty array
        /// leaves the text alone and null clears both. This runs whatever the current style is.
        /// </summary>
        public string[] ListItems
        {
            get
            {
                return this._listItems;
            }
            set
            {
                if (value != null)
                {
                    this._listItems = new string[value.Length];
                    Array.Copy(value, this._listItems, value.Length);
                    if (value.Length > 0)
                    {
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (value[i] == _text)
                            {
                                return;
                            }
                        }
                        _text = value[0];
                    }
                }
                else
                {
                    _listItems = null;
                    _text = string.Empty;
                }
            }
        }
        /// <summary>
        /// Returns 0 when there is no list and -1 when the text is not among the items.
        /// </summary>
        public int ListIndex
        {
            get
            {
                if (this._listItems == null)
                {
                    return 0;
                }
                return Array.IndexOf<string>(this._listItems, this._text);
            }
            set
            {
                // Only acts in List style with items, where an out-of-range index throws; in any
                // other case the assignment is ignored. Goes through Text so the list rule
                // applies.
                if (this.Style == CellStyles.List && this._listItems != null)
                {
                    if (value >= 0 && value < this._listItems.Length)
                    {
                        this.Text = _listItems[value];
                    }
                    else
                    {
                        throw new Exception("Invalid index.");
                    }
                }
            }
        }
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }
        /// <summary>
        /// Read only by NumericInput ToString, both as the fixed-point digit count and for the
        /// small-value cut-off.
        /// </summary>
        public int DecimalPlaces
        {
            get
            {
                return this._decimalPlaces;
            }
            set
            {
                this._decimalPlaces = value;
            }
        }
        /// <summary>
        /// Assigning a collection re-points its Parent to this cell so layout uses this cell's
        /// bounds; the collection's existing widths and percents are kept.
        /// </summary>
        public ChildCellCollection ChildCell
        {
            get
            {
                return this._childCells;
            }
            set
            {
                this._childCells = value;
                this._childCells.Parent = this;
            }
        }
        /// <summary>
        /// Lowers the current value if it now exceeds the limit; MinValue is not consulted.
        /// </summary>
        public decimal MaxValue
        {
            get
            {
                return this._maxValue;
            }
            set
            {
                this._maxValue = value;
                if (this._value > value)
                {
                    this._value = value;
                }
            }
        }
        /// <summary>
        /// Raises the current value if it is now below the limit; MaxValue is not consulted.
        /// </summary>
        public decimal MinValue
        {
            get
            {
                return this._minValue;
            }
            set
            {
                this._minValue = value;
                if (this._value < value)
                {
                    this._value = value;
                }
            }
        }

        /// <summary>
        /// Moves the current date down to the new limit when needed and re-renders the text for
        /// Date or Time style; a date already within range is left alone.
        /// </summary>
        public DateTime MaxDate
        {
            get
            {
                return this._maxDate;
            }
            set
            {
                this._maxDate = value;
                if (_date > value)
                {
                    _date = value;
                    if (this.Style == CellStyles.Date)
                    {
                        this._text = value.ToLongDateString();
                    }
                    else if (this.Style == CellStyles.Time)
                    {
                        this._text = value.ToLongTimeString();
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of MaxDate: raises the date to the new lower limit and re-renders the text for
        /// Date or Time style.
        /// </summary>
        public DateTime MinDate
        {
            get
            {
                return this._minDate;
            }
            set
            {
                this._minDate = value;
                if (_date < value)
                {
                    _date = value;
                    if (this.Style == CellStyles.Date)
                    {
                        this._text = value.ToLongDateString();
                    }
                    else if (this.Style == CellStyles.Time)
                    {
                        this._text = value.ToLongTimeString();
                    }
                }
            }
        }

        /// <summary>
        /// Stored and returned only; nothing in this class reads Mask, PromptChar, MaskFormat or
        /// PasswordChar.
        /// </summary>
        public String Mask
        {
            get
            {
                return this._mask;
            }
            set
            {
                this._mask = value;
            }
        }
        public char PromptChar
        {
            get
            {
                return this._promptChar;
            }
            set
            {
                this._promptChar = value;
            }
        }
        public MaskFormat MaskFormat
        {
            get
            {
                return this._format;
            }
            set
            {
                this._format = value;
            }
        }
        /// <summary>
        /// Template for NumericInput output: every '0' in it is replaced by the formatted number,
        /// so "0 V" with 1.50 gives "1.50 V", and a mask with two zeros repeats the number. A mask
        /// without '0' is ignored.
        /// </summary>
        public String ValueMask
        {
            get
            {
                return this._valueMask;
            }
            set
            {
                this._valueMask = value;
            }
        }
        /// <summary>
        /// Same substitution as ValueMask, applied to the IPInput text in ToString.
        /// </summary>
        public String IPMask
        {
            get
            {
                return this._ipMask;
            }
            set
            {
                this._ipMask = value;
            }
        }
        public char PasswordChar
        {
            get
            {
                return this._passwordChar;
            }
            set
            {
                this._passwordChar = value;
            }
        }
        /// <summary>
        /// When set, NumericInput ToString takes the hexadecimal branch and skips ValueMask.
        /// </summary>
        public bool Hexadecimal
        {
            get
            {
                return this._hexaDecimal;
            }
            set
            {
                this._hexaDecimal = value;
            }
        }
        public bool AllowNAValue
        {
            get
            {
                return _allowNA;
            }
            set
            {
                this._allowNA = value;
            }
        }
        /// <summary>
        /// Can only become true while AllowNAValue is true; clearing AllowNAValue later leaves this
        /// flag set, but ToString then ignores it.
        /// </summary>
        public bool IsNAValue
        {
            get
            {
                return this._isNA;
            }
            set
            {
                if (_allowNA)
                {
                    this._isNA = value;
                }
                else
                {
                    this._isNA = false;
                }
            }
        }
        public bool ShowPort
        {
            get
            {
                return _showPort;
            }
            set
            {
                _showPort = value;
                if (_style == CellStyles.IPInput)
                {
                    if (value && !_text.Contains(":"))
                    {
                        _text += ":1";
                    }
                }
            }
        }

        /// <summary>
        /// Also shortens the current text right away, whatever the style.
        /// </summary>
        public int MaxTextLength
        {
            get
            {
                return _maxTextLength;
            }
            set
            {
                _maxTextLength = value;
                if (_text.Length > value)
                {
                    _text = _text.Substring(0, value);
                }
            }
        }

        public bool CanNotClick
        {
            get
            {
                return _canNotClick;
            }
            set
            {
                _canNotClick = value;
            }
        }

        /// <summary>
        /// Date maps to "DateTime"; styles with no case here, such as Time and IPV6Input, report
        /// "Normal".
        /// </summary>
        public string GetStyleString()
        {
            switch (_style)
            {
                case CellStyles.Normal:
                    return "Normal";
                case CellStyles.NumericInput:
                    return "NumericInput";
                case CellStyles.TextInput:
                    return "TextInput";
                case CellStyles.IPInput:
                    return "IPInput";
                case CellStyles.MACInput:
                    return "MACInput";
                case CellStyles.CheckBox:
                    return "CheckBox";
                case CellStyles.RadioButton:
                    return "RadioButton";
                case CellStyles.List:
                    return "List";
                case CellStyles.Date:
                    return "DateTime";
                case CellStyles.Parent:
                    return "Parent";
                default:
                    return "Normal";
            }
        }
        //override string ToString
        public override string ToString()
        {
            switch (_style)
            {
                case CellStyles.NumericInput:
                    {
                        string s;
                        // "N/A" is used only when both AllowNAValue and IsNAValue are true.
                        if (_allowNA && _isNA)
                        {
                            s = "N/A";
                        }
                        else if (_hexaDecimal)
                        {
                            s = "0x" + _value.ToString("X");
                        }
                        else
                        {
                            // Values whose magnitude reaches MaxNormalDigitalValue go to
                            // scientific form with one decimal.
                            if (_value < _maxNormalDigitalValue && _value > (-_maxNormalDigitalValue))
                            {
                                // Non-zero values smaller in magnitude than 10^-(DecimalPlaces+1)
                                // are also shown in scientific form: with 2 decimal places the
                                // cut-off is 0.001, so 0.0005 gives "5.0e-004". More than 10
                                // decimal places forces scientific form as well.
                                if (_value < (decimal)Math.Pow(10, -_decimalPlaces - 1) && 
                                    _value > -(decimal)Math.Pow(10, -_decimalPlaces - 1) &&
                                    _value != 0)
                                {
                                    s = _value.ToString("e1");
                                }
                                else if (_decimalPlaces > 10)
                                {
                                    s = _value.ToString("e1");
                                }
                                else
                                {
                                    // Otherwise fixed-point with DecimalPlaces digits in the
                                    // current culture, so 12.346 with 2 places gives "12.35".
                                    s = _value.ToString("F" + _decimalPlaces.ToString());
                                }
                            }
                            else
                            {
                                s = _value.ToString("e1");
                            }
                            if (_valueMask != string.Empty)
                            {
                                if (_valueMask.IndexOf('0')!=-1)
                                {
                                    s = _valueMask.Replace("0", s);
                                }
                            }
                        }
                        return s;
                    }
                case CellStyles.IPInput:
                    {
                        string s = _text;
                        if (_ipMask != string.Empty)
                        {
                            if (_ipMask.IndexOf('0') != -1)
                            {
                                s = _ipMask.Replace("0", s);
                            }
                        }
                        return s;
                    }
                // CheckBox and RadioButton render as "TRUE" or "FALSE".
                case CellStyles.CheckBox:
                    return _checked.ToString().ToUpper();
                case CellStyles.RadioButton:
                    return _checked.ToString().ToUpper();
                // A Parent cell renders its children joined by '|'; nested parents flatten into
                // the same sequence with no grouping.
                case CellStyles.Parent:
                    return _childCells.ToString();
                // Every other style, including MAC, IPv6, list, date and time, returns the stored
                // text.
                default:
                    return _text;
            }
        }

        /// <summary>
        /// Same rules as ToString(), but numbers are formatted through formatProvider; the digit
        /// count in the "F" format is written with en-US so the format string itself stays like
        /// "F2". Text and check-box output ignore the provider, and Parent children are rendered
        /// with the parameterless ToString.
        /// </summary>
        public string ToString(IFormatProvider formatProvider)
        {
            switch (_style)
            {
                case CellStyles.NumericInput:
                    {
                        string s;
                        if (_allowNA && _isNA)
                        {
                            s = "N/A";
                        }
                        else if (_hexaDecimal)
                        {
                            s = "0x" + _value.ToString("X", formatProvider);
                        }
                        else
                        {
                            if (_value < _maxNormalDigitalValue && _value > (-_maxNormalDigitalValue))
                            {
                                if (_value < (decimal)Math.Pow(10, -_decimalPlaces - 1) &&
                                    _value > -(decimal)Math.Pow(10, -_decimalPlaces - 1) &&
                                    _value != 0)
                                {
                                    s = _value.ToString("e1", formatProvider);
                                }
                                else if (_decimalPlaces > 10)
                                {
                                    s = _value.ToString("e1", formatProvider);
                                }
                                else
                                {
                                    s = _value.ToString("F" + _decimalPlaces.ToString(new CultureInfo("en-us")), formatProvider);
                                }
                            }
                            else
                            {
                                s = _value.ToString("e1", formatProvider);
                            }
                            if (_valueMask != string.Empty)
                            {
                                if (_valueMask.IndexOf('0') != -1)
                                {
                                    s = _valueMask.Replace("0", s);
                                }
                            }
                        }
                        return s;
                    }
                case CellStyles.IPInput:
                    {
                        string s = _text;
                        if (_ipMask != string.Empty)
                        {
                            if (_ipMask.IndexOf('0') != -1)
                            {
                                s = _ipMask.Replace("0", s);
                            }
                        }
                        return s;
                    }
                case CellStyles.CheckBox:
                    return _checked.ToString().ToUpper();
                case CellStyles.RadioButton:
                    return _checked.ToString().ToUpper();
                case CellStyles.Parent:
                    return _childCells.ToString();
                default:
                    return _text;
            }
        }

        /// <summary>
        /// Accepts exactly two hex digits and returns them upper-cased; null, any other length or a
        /// non-hex character gives "00", so "a" and "G1" both become "00".
        /// </summary>
        private string FormatMAC(string mac)
        {
            if (mac == null)
            {
                return "00";
            }
            if (mac.Length != 2)
            {
                return "00";
            }
            string tem = mac.ToUpper();
            // The range check runs on the upper-cased characters, so a lowercase 'a' to 'f' is
            // accepted as well.
            if ((tem[0] < '0') || (((tem[0] > '9') && (tem[0] < 'A')) || (tem[0] > 'F')))
            {
                return "00";
            }
            if ((tem[1] < '0') || (((tem[1] > '9') && (tem[1] < 'A')) || (tem[1] > 'F')))
            {
                return "00";
            }
            return tem;
        }
    }

    /// <summary>
    /// Holds the child cells of one parent and lays them out left to right within the parent's Left
    /// and Width, either by fixed pixel widths (FixWidth) or by percentages rescaled to sum 100.
    /// The collection is also its own enumerator: GetEnumerator resets a shared index and returns
    /// this, which foreach accepts by pattern, so two enumerations of the same collection at once
    /// would share one position.
    /// </summary>
    public class ChildCellCollection
        : System.Collections.IEnumerator
    {
        List<CustomGridCell> _cells;
        CustomGridCell _parent;
        /// <summary>
        /// Enumeration position; -1 means before the first cell.
        /// </summary>
        int _index;
        /// <summary>
        /// One entry per cell, rescaled to sum 100 by the WidthPercents setter; null until set and
        /// again after Clear.
        /// </summary>
        float[] _widthPercents;
        /// <summary>
        /// Pixel widths for fixed mode, indexed by cell position; in ResizeChildren the last cell
        /// ignores its entry and takes the remaining width.
        /// </summary>
        int[] _widths;
        HorizontalAlignment[] _textAligns;
        bool _fixWidth;
        /// <summary>
        /// When true, every cell but the last is one pixel narrower than its slot.
        /// </summary>
        bool _showGridLine = true;
        
        /// <summary>
        /// Starts empty with the position before the first cell; parent must be non-null because
        /// Add and ResizeChildren read its bounds.
        /// </summary>
        public ChildCellCollection(CustomGridCell parent)
        {
            this._cells = new List<CustomGridCell>();
            this._parent = parent;
            this._index = -1;
        }

        /// <summary>
        /// Replaces a cell without copying the parent's position, size or colors and without
        /// re-layout, unlike Add.
        /// </summary>
        public CustomGridCell this[int index]
        {
            get
            {
                return this._cells[index];
            }
            set
            {
                this._cells[index] = value;
            }
        }

        public int Count
        {
            get
            {
                return this._cells.Count;
            }
        }

        /// <summary>
        /// The cell whose Left and Width bound the layout; CustomGridCell.ChildCell's setter keeps
        /// it in step.
        /// </summary>
        public CustomGridCell Parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }

        public void Add(CustomGridCell cell)
        {
            //cell is within the parent cell
            cell.Top = _parent.Top;
            cell.Height = _parent.Height;
            cell.BackColor = _parent.BackColor;
            cell.ForeColor = _parent.ForeColor;
            this._cells.Add(cell);

            // Fixed mode: when Widths has an entry for the new position, the widths of the earlier
            // cells and the parent's Left are added to the cell's Left, and it takes its own
            // width, one pixel less with grid lines. Example: parent Left 10, Widths {30, 20, 50};
            // adding the second cell adds 40 to its Left and sets Width 19. No re-layout runs
            // here.
            if (_fixWidth)
            {
                if (_widths != null && Count <= _widths.Length)
                {
                    for (int i = 0; i < Count - 1; i++)
                    {
                        cell.Left += _widths[i];
                    }
                    cell.Left += _parent.Left;
                    if (_showGridLine)
                        cell.Width = _widths[Count - 1] - 1;
                    else
                        cell.Width = _widths[Count - 1];
                }
                else
                {
                    // With no entry for it, the cell goes at the parent's Left when Widths is
                    // unset, or after all listed widths, and gets zero width.
                    if (_widths == null)
                        cell.Left = _parent.Left;
                    else
                    {
                        for (int i = 0; i < _widths.Length; i++)
                        {
                            cell.Left += _widths[i];
                        }
                        cell.Left += _parent.Left;
                    }
                    cell.Width = 0;
                }
            }
            else
            {
                // Percent mode: the first cell takes 100 percent; each later cell shares the
                // previous last cell's share with it half and half, so {100} becomes {50, 50},
                // then {50, 25, 25}. The WidthPercents setter then rescales and re-lays all cells.
                if (Count == 1)
                {
                    this.WidthPercents = new float[] { 100 };
                }
                else
                {
                    float[] newWidthPercents = new float[Count];
                    if (_widthPercents.Length > 0)
                    {
                        Array.Copy(this._widthPercents, newWidthPercents,
                            Math.Min(this._widthPercents.Length, newWidthPercents.Length));
                        float lastWidthPercent = this._widthPercents[
                            this._widthPercents.Length - 1] / 2;
                        newWidthPercents[newWidthPercents.Length - 2] =
                            newWidthPercents[newWidthPercents.Length - 1] =
                            lastWidthPercent;
                    }
                    else
                        for (int i = 0; i < newWidthPercents.Length; i++)
                        {
                            newWidthPercents[i] = 100.0f / this.Count;
                        }
                    this.WidthPercents = newWidthPercents;
                }
            }
        }

        /// <summary>
        /// Drops the cells and the percents but keeps Widths, FixWidth and ShowGridLine; no
        /// re-layout is needed since no cells remain.
        /// </summary>
        public void Clear()
        {
            this._cells.Clear();
            this._widthPercents = null;
        }

        public void Remove(CustomGridCell cell)
        {
            this._cells.Remove(cell);
            // Reassigning the old percents drops the last entry and rescales the rest to 100. This
            // goes by position, not by which cell was removed. When no percents were set, they
            // stay unset.
            if (this._widthPercents != null)
                this.WidthPercents = this._widthPercents;
            this.ResizeChildren();
        }
        /// <summary>
        /// Same as Remove but by position; the percents are likewise trimmed from the end.
        /// </summary>
        public void RemoveAt(int index)
        {
            this._cells.RemoveAt(index);
            if (this._widthPercents != null)
                this.WidthPercents = this._widthPercents;
            this.ResizeChildren();
        }
        public int IndexOf(CustomGridCell cell)
        {
            return this._cells.IndexOf(cell);
        }

        /// <summary>
        /// Needs at least one entry per cell or it throws; extra entries are ignored. The first
        /// Count entries are rescaled to sum 100, so {1, 1, 2} for three cells becomes {25, 25,
        /// 50}, and the cells are re-laid at once.
        /// </summary>
        public float[] WidthPercents
        {
            get
            {
                return this._widthPercents;
            }
            set
            {
                if (value.Length < this.Count)
                {
                    throw new Exception("Invalid width percents");
                }
                this._widthPercents = new float[this.Count];
                float tempTotalPercents = 0;
                for (int i = 0; i < this.Count; i++)
                {
                    tempTotalPercents += value[i];
                }
                for (int i = 0; i < this.Count; i++)
                {
                    this._widthPercents[i] = value[i] / tempTotalPercents * 100;
                }
                this.ResizeChildren();
            }
        }
        /// <summary>
        /// Stores the caller's array itself, not a copy, so later edits to it take effect at the
        /// next re-layout; null is ignored and keeps the previous widths.
        /// </summary>
        public int[] Widths
        {
            get
            {
                return this._widths;
            }
            set
            {
                if (value != null)
                {
                    _widths = value;
                    this.ResizeChildren();
                }
            }
        }

        /// <summary>
        /// Stored and returned only; nothing in this class reads the alignments.
        /// </summary>
        public HorizontalAlignment[] TextAligns
        {
            get
            {
                return _textAligns;
            }
            set
            {
                _textAligns = value;
            }
        }

        /// <summary>
        /// Re-lays the cells only when the value actually changes.
        /// </summary>
        public bool ShowGridLine
        {
            get
            {
                return _showGridLine;
            }
            set
            {
                if (_showGridLine != value)
                {
                    _showGridLine = value;
                    this.ResizeChildren();
                }
            }
        }

        /// <summary>
        /// Recomputes Left and Width of every child from the parent's current Left and Width. Left
        /// is set before Width for each child, so when the child's Width setter re-lays its own
        /// children it already uses the new Left.
        /// </summary>
        public void ResizeChildren()
        {
            if (_cells.Count == 0)
            {
                return;
            }

            int cellWidth = 0;
            int currentX = _parent.Left;
            CustomGridCell cell;
            // Fixed mode: each cell but the last gets its Widths entry, or 0 when Widths is unset
            // or too short, placed one after another from the parent's Left.
            if (_fixWidth)
            {
                for (int i = 0; i < Count - 1; i++)
                {
                    if (_widths != null)
                    {
                        if (i < _widths.Length)
                        {
                            cellWidth = _widths[i];
                        }
                        else
                        {
                            cellWidth = 0;
                        }
                    }
                    else
                    {
                        cellWidth = 0;
                    }
                    cell = _cells[i];
                    cell.Left = currentX;
                    currentX += cellWidth;
                    if (_showGridLine)
                        cell.Width = cellWidth - 1;
                    else
                        cell.Width = cellWidth;
                }
                // The last cell fills the rest of the parent without the grid-line pixel. Example:
                // parent Left 10, Width 100, Widths {30, 20}, three cells with grid lines give
                // Left/Width 10/29, 40/19 and 60/50.
                cell = _cells[_cells.Count - 1];
                cell.Left = currentX;
                cell.Width = _parent.Width - currentX + _parent.Left;
                return;
            }
            for (int i = 0; i < this.Count - 1; i++)
            {
                // Percent mode: each width is truncated to whole pixels and the last cell absorbs
                // the remainder. Example: Width 101 with {50, 25, 25} gives 50 (from 50.5), 25
                // (from 25.25) and 26, before the grid-line pixel.
                cellWidth = (int)((double)this._parent.Width * this._widthPercents[i] / 100);
                cell = this._cells[i];
                cell.Left = currentX;
                currentX += cellWidth;
                if (_showGridLine)
                    cell.Width = cellWidth - 1;
                else
                    cell.Width = cellWidth;
            }
            cell = this._cells[_cells.Count - 1];
            cell.Left = currentX;
            cell.Width = this._parent.Width - currentX + _parent.Left;
        }

        /// <summary>
        /// Switches between fixed and percent layout and re-lays at once; percent layout with more
        /// than one cell needs WidthPercents to be set.
        /// </summary>
        public bool FixWidth
        {
            get
            {
                return _fixWidth;
            }
            set
            {
                if (_fixWidth != value)
                {
                    _fixWidth = value;
                    this.ResizeChildren();
                }
            }
        }
        
        /// <summary>
        /// Resets the shared position and returns the collection itself.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            this._index = -1;
            return this;
        }

        public object Current
        {
            get
            {
                return this._cells[_index];
            }
        }
        /// <summary>
        /// Advances until the last cell, then sets the position back to -1 and returns false, so
        /// the next foreach starts cleanly even without Reset.
        /// </summary>
        public bool MoveNext()
        {
            if (_index < this._cells.Count - 1 && this._cells.Count > 0)
            {
                _index++;
                return true;
            }
            _index = -1;
            return false;
        }
        public void Reset()
        {
            this._index = -1;
        }

        public override string ToString()
        {
            if (_cells.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _cells.Count - 1; i++)
                {
                    sb.Append(_cells[i].ToString());
                    sb.Append("|");
                }
                sb.Append(_cells[_cells.Count - 1].ToString());
                return sb.ToString();
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Holds a start index, a length and a color; CustomGridCell only stores an array of these in
    /// SpecialColors, and neither class reads them.
    /// </summary>
    public class CustomGridCellSpecialColor
    {
        int _startIndex;
        int _length;
        Color _color;
        public CustomGridCellSpecialColor() { }

        public int StartIndex
        {
            get
            {
                return _startIndex;
            }
            set
            {
                _startIndex = value;
            }
        }

        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }
    }
}
