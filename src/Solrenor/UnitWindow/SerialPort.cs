/*
 * Builds the settings page for one serial time-string output, binding its combo boxes to
 * configuration keys. The constructor turns a bit mask into the list of time-string formats the
 * port offers, fills the string combo from it, and registers one UserElement per setting, each
 * pairing a setter and a getter delegate with its config keys and controls. SetSerStrings and
 * GetSerStrings convert between a combo position and a format's stored number, with the trailing
 * "No String" entry stored as 15. When the config holds serial.9bit.1, SetSerialMode and
 * GetSerialMode fold two keys into one five-item format combo. SetSerialString draws the chosen
 * format's description in the rich text box, coloring tokens and notes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using KAV;
using System.Linq;

namespace Solrenor.UnitWindow
{
    partial class SerialPort : SuppressibleOutput
    {
        /// <summary>
        /// Each flag selects one StringInfo in the constructor. The flags are powers of two, so any
        /// combination can be ORed into the mask.
        /// </summary>
        public const uint STRING_RAW = 0x0001;
        public const uint STRING_NGTS = 0x0002;
        public const uint STRING_IRIGJ17 = 0x0004;
        public const uint STRING_A = 0x0008;
        public const uint STRING_B = 0x0010;
        public const uint STRING_C = 0x0020;
        public const uint STRING_D = 0x0040;
        public const uint STRING_E = 0x0080;
        public const uint STRING_F = 0x0100;
        public const uint STRING_G = 0x0200;
        public const uint STRING_H = 0x0400;
        public const uint STRING_ZDA = 0x0800;
        public const uint STRING_RMC = 0x1000;
        public const uint STRING_MONITOR = 0x2000;
        /// <summary>
        /// Combines the eleven flags from RAW through H. ZDA, RMC and MONITOR are left out.
        /// </summary>
        public const uint STRING_BASE = (STRING_RAW | STRING_NGTS | STRING_IRIGJ17 | STRING_A | STRING_B | STRING_C | STRING_D | STRING_E | STRING_F | STRING_G | STRING_H);
        /// <summary>
        /// HiLite colors tokens in angle brackets or double quotes in a description. Coment colors
        /// the text after each apostrophe.
        /// </summary>
        private Color HiLite = Color.FromArgb(170, 00, 00);
        private Color Coment = Color.FromArgb(00, 00, 170);

        /// <summary>
        /// Describes one selectable time string. index is the number stored in serial.string.1 and
        /// is separate from the string's position in the combo.
        /// </summary>
        class StringInfo
        {
            public int index;
            public String name;
            public String description;

            public StringInfo(int index, String name, String description)
            {
                this.index = index;
                this.name = name;
                // Rebuilding through AppendLine ends every '\n'-separated piece with
                // Environment.NewLine, so the result always ends with a line break. For example,
                // "a\nb" becomes "a", newline, "b", newline.
                StringBuilder tax = new StringBuilder();
                foreach (String l in description.Split('\n'))
                {
                    tax.AppendLine(l);
                }
                this.description = tax.ToString();
            }
        };

        /// <summary>
        /// In these descriptions an apostrophe marks where the note text begins. SetSerialString
        /// drops the apostrophe and draws what follows in the Coment color.
        /// </summary>
        StringInfo StringGPS_RAW = new StringInfo(0,
            ResHelpers.R.S("port_string.string_name.gps_raw", "GPS Raw"),
            ResHelpers.R.S("port_string.string_description.gps_raw", "A default GPS message")
            );

        StringInfo StringA = new StringInfo(3,
            ResHelpers.R.S("port_string.string_name.string_a", "String-A"),
            ResHelpers.R.S("port_string.string_description.string_a", "String A: <SOH>DDD:HH:MM:SS:YY<CR><LF>\n\n    DDD = day of year\n    HH:MM:SS = 24hour format time\n    YY = 00 to 99 meaning year 2000 through 2099.\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second.\nThe start bit of the <SOH> is the on-time point.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        StringInfo StringB = new StringInfo(4,
            ResHelpers.R.S("port_string.string_name.string_b", "String-B"),
            ResHelpers.R.S("port_string.string_description.string_b", "String B: <SOH>DDD:HH:MM:SSQ<CR><LF>\n\n    DDD = day of year\n    HH:MM:SS = 24hour format time\n    SS = seconds\n    Q = time quality indicator:\n      <SPACE> = in sync - best quality\n      \".\" = error < 1uS\n      \"*\" = error < 10uS\n      \"#\"  = error < 100uS\n      \"?\" = error > 100uS\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second.\nThe start bit of the <SOH> is the on-time point.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        StringInfo StringC = new StringInfo(5,
            ResHelpers.R.S("port_string.string_name.string_c", "String-C"),
            ResHelpers.R.S("port_string.string_description.string_c", "String C: <CR><LF>Q_YY_DDD_HH:MM:SS.000<SPACE><SPACE><SPACE>\n\n    Q = time quality indicator:\n      <SPACE> = clock in sync\n      \"?\" = clock out of sync\n    YY = 00 to 99 meaning year 2000 through 2099,\n    HH:MM:SS is the current time.\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second.\nThe start bit of the <CR> is the on-time point.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        StringInfo StringD = new StringInfo(6,
            ResHelpers.R.S("port_string.string_name.string_d", "String-D"),
            ResHelpers.R.S("port_string.string_description.string_d", "String D: <SOH>DDD:HH:MM:SSQ<CR><LF>\n\n    DDD = day of year\n    HH:MM:SS = 24hour format time\n    SS = seconds\n    Q = time quality indicator:\n      <SPACE> = in sync - best quality\n      \".\" = error < 1uS\n      \"*\" = error < 10uS\n      \"#\" = error < 100uS\n      \"?\" = error > 100uS\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second.\nThe start bit of the <CR> is the on-time point.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        StringInfo StringE = new StringInfo(7,
            ResHelpers.R.S("port_string.string_name.string_e", "String-E"),
            ResHelpers.R.S("port_string.string_description.string_e", "String E: <SOH>YYYY:DDD:HH:MM:SSQ<CR><LF>\n\n    YYYY = 4 digit current year\n    DDD = day of year\n    HH:MM:SS = 24hour format time\n    SS = seconds\n    Q = time quality indicator:\n      <SPACE> = in sync - best quality\n      \".\" = error < 1uS\n      \"*\" = error < 10uS\n      \"#\"  = error < 100uS\n      \"?\" = error > 100uS\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second.\nThe start bit of the <SOH> is the on-time point.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        StringInfo StringF = new StringInfo(8,
            ResHelpers.R.S("port_string.string_name.string_f", "String-F"),
            ResHelpers.R.S("port_string.string_description.string_f", "String F: <BEL><CR><LF>1100<CR><LF>44hhmmss<CR><LF>54ddd\n  <CR><LF>45hhmmss<CRLF>55ddd<CR><LF><BEL>\n\n    hhmmss = 24hour format time\n    ddd = day of the year\n    <CR><LF>44 means Local Time follows\n    <CR><LF>45 means UTC time follows.\n\n'Transmission is every second.\nThe start bit of the last <BEL> is the on time point.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        /// <summary>
        /// Stored numbers do not follow flag order: G uses 11, Clock Monitor uses 12 and H uses 13.
        /// </summary>
        StringInfo StringG = new StringInfo(11,
            ResHelpers.R.S("port_string.string_name.string_g", "String-G"),
            ResHelpers.R.S("port_string.string_description.string_g", "String G: <STX>SWhhmmssddmmyy<LF><CR><ETX>\n\n    <STX> = Start of text\n    S = status\n    W = day of week\n    hhmmss = 24hour format time\n    ddmmyy = current day, month and year\n    <LF> = line feed\n    <CR> = carriage return\n    <ETX> = end of text.\n\n'Transmission is every second.\nThe on time point is when the <ETX> character occurs.\nDefault operation is 9600BD, 8 bit, 1 stop bit, no parity.")
            );

        StringInfo StringH = new StringInfo(13,
            ResHelpers.R.S("port_string.string_name.string_h", "String-H"),
            ResHelpers.R.S("port_string.string_description.string_h", "String H: <STX>D:dd.mm.yy;T:w;U:hh.mm.ss;uvxy<ETX>\n    dd.mm.yy = current day, month and year\n    w = day of week (1-7, 1 = Monday) \n    hh.mm.ss = 24hour format time\n    u = \"#\" if out of sync or <SPACE> if in sync\n    v = \"*\" if out of sync or <SPACE> if in sync\n    x = \"U\" if UTC, \"S\" if DST or <SPACE> if standard time\n    z = \"!\" if DST change pending, \"A\" if leap second pending or <SPACE>\n\n'Transmission is every second, at the beginning of the second.\nDefault operation is 9600BD, 8 bit, no parity.\n")
            );

        /// <summary>
        /// Shares number 13 and the name key with StringH and differs only in its description. The
        /// constructor adds it in place of StringH when the port name starts with "P4".
        /// </summary>
        StringInfo StringH_TCG = new StringInfo(13,
            ResHelpers.R.S("port_string.string_name.string_h", "String-H"),
            ResHelpers.R.S("port_string.string_description.string_h_tcg", "String H: <STX>D:dd.mm.yy;T:w;U:hh.mm.ss;uvxy<ETX>\n    dd.mm.yy = current day, month and year\n    w = day of week (1-7, 1 = Monday) \n    hh.mm.ss = 24hour format time\n    u = \"#\" if never been in sync or <SPACE> if has been in sync\n    v = \"*\" if out of sync now or <SPACE> if in sync now\n    x = \"U\" if UTC, \"S\" if DST or <SPACE> if standard time\n    z = \"!\" if DST change pending, \"A\" if leap second pending or <SPACE>\n\n'Transmission is every second, at the beginning of the second.\nDefault operation is 9600BD, 8 bit, no parity.\n")
            );

        StringInfo StringNGTS = new StringInfo(1,
            ResHelpers.R.S("port_string.string_name.string_ngts", "NGTS"),
            ResHelpers.R.S("port_string.string_description.string_ngts", "NGTS: TYYNNDDWHHMMU<CR><LF>\n\n    T is a constant\n    YY = 2 digit year\n    NN = 2 digit month\n    DD = 2 digit day of month\n    W = day of week (1 = Monday, 7 = Sunday)\n    HHMM = current time\n    U = time status (1 = UTC time, 0 = Local Time).\n    <CR> = carriage return\n    <LF> = line feed\n\n'The string describes what the time will be at the end of the next minute and is transmitted every minute, during the last few seconds of the minute.\nDefault operation is 9600BD, 8 bit, no parity.")
            );

        StringInfo StringIRIG_J_17 = new StringInfo(2,
            ResHelpers.R.S("port_string.string_name.string_ij17", "IRIG J-17"),
            ResHelpers.R.S("port_string.string_description.string_ij17", "IRIG J-17: <SOH>DDD:HH:MM:SS<CR><LF>\n\n    DDD = day of year\n    HH:MM:SS = 24hour format time.\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second.\nThe start bit of the <SOH> is the on-time point.\nDefault operation is 9600BD, 7 bit, odd parity.\nThis string is further described in IRIG standard 212-00.")
            );

        StringInfo StringNMEA_ZDA = new StringInfo(9,
            ResHelpers.R.S("port_string.string_name.string_zda", "NMEA ZDA"),
            ResHelpers.R.S("port_string.string_description.string_zda", "NMEA ZDA: $GPZDA,hhmmss.ss,dd,mm,yyyy,xx,yy*CC<CR><LF>\n\n    hhmmss.ss = UTC time in 24hour format\n    dd,mm,yyyy = UTC date in day, month, year format\n    xx,yy = current local time zone offset from UTC in hours and minutes\n    CC = ASCII BCD checksum, XOR of all characters between but not including \"$\" and \"*\".\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second, at the beginning of the second.\nDefault operation is 9600BD, 8 bit, no parity.\nThis string is further described by the NMEA-0183 standard.")
            );

        StringInfo StringNMEA_RMC = new StringInfo(10,
            ResHelpers.R.S("port_string.string_name.string_rmc", "NMEA RMC"),
            ResHelpers.R.S("port_string.string_description.string_rmc", "NMEA RMC: $GPRMC,hhmmss.ss,a,ddmm.mmmm,n, dddmm.mmmm,w,z.z,y.y,ddmmyy,d.d,v*CC<CR><LF>\n\n    hhmmss.ss = time in 24hour format\n    a = status (A = valid, V = invalid)\n    ddmm.mmmm,n = latitude: dd = degrees, mm.mmmm = minutes, n = direction (N = north, S = south)\n    dddmm.mmmm,w = longitude: dd = degrees, mm.mmmm = minutes, n = direction (W = west, E = east)\n    z.z = speed over ground (set to 0.0)\n    y.y = track made good (set to 0.0)\n    ddmmyy = 24 hour UTC date\n    d.d,v = magnetic variation (set to 0.0,E),     CC = ASCII BCD checksum, XOR of all characters between but not including \"$\" and \"*\".\n    <CR> = carriage return\n    <LF> = line feed\n\n'Transmission is every second, at the beginning of the second.\nDefault operation is 9600BD, 8 bit, no parity.\nThis string is further described by the NMEA-0183 standard.")
            );

        StringInfo StringClockMonitor = new StringInfo(12,
            ResHelpers.R.S("port_string.string_name.string_monitor", "Clock Monitor"),
            ResHelpers.R.S("port_string.string_description.string_monitor", "Clock Monitor\nThe output of this string may be requested by a service agent\nin order to better assist with technical support.")
            );

        /// <summary>
        /// Holds the formats this port offers, in the order the constructor checks the mask bits. A
        /// format's position here equals its position in cbSerialStrings, and "No String" sits at
        /// position strings.Count.
        /// </summary>
        List<StringInfo> strings = new List<StringInfo>();

        /// <summary>
        /// InitializeComponent must run first, because every later step reads or changes controls
        /// that it creates.
        /// </summary>
        public SerialPort(String name, bool hasRate, uint stringMask, KAV.KavSet config, UserTabControl.HasChanged changed)
            : base(config, changed, 15, false)
        {
            InitializeComponent();

            portName = name;
            MyName = name;
            outputKind = OutputKind.STRING;

            // Bits are tested in fixed order, so the combo follows this order, not the stored
            // numbers. For example, mask 0x0808 (STRING_A | STRING_ZDA) gives strings [String-A
            // (3), NMEA ZDA (9)] and combo items String-A, NMEA ZDA, No String.
            if ((stringMask & STRING_RAW) != 0)
                strings.Add(StringGPS_RAW);
            if ((stringMask & STRING_NGTS) != 0)
                strings.Add(StringNGTS);
            if ((stringMask & STRING_IRIGJ17) != 0)
                strings.Add(StringIRIG_J_17);
            if ((stringMask & STRING_A) != 0)
                strings.Add(StringA);
            if ((stringMask & STRING_B) != 0)
                strings.Add(StringB);
            if ((stringMask & STRING_C) != 0)
                strings.Add(StringC);
            if ((stringMask & STRING_D) != 0)
                strings.Add(StringD);
            if ((stringMask & STRING_E) != 0)
                strings.Add(StringE);
            if ((stringMask & STRING_F) != 0)
                strings.Add(StringF);
            if ((stringMask & STRING_G) != 0)
                strings.Add(StringG);
            // The same STRING_H bit picks between two descriptions by port name. Either choice is
            // stored as 13.
            if ((stringMask & STRING_H) != 0)
                strings.Add((name.StartsWith("P4")) ? StringH_TCG : StringH);
            if ((stringMask & STRING_ZDA) != 0)
                strings.Add(StringNMEA_ZDA);
            if ((stringMask & STRING_RMC) != 0)
                strings.Add(StringNMEA_RMC);
            if ((stringMask & STRING_MONITOR) != 0)
                strings.Add(StringClockMonitor);

            // Names are added in list order so that combo positions line up with strings. The
            // extra item appended next becomes the last position, which SetSerStrings and
            // GetSerStrings treat as "No String".
            cbSerialStrings.Items.AddRange(strings.Select(x => x.name).ToArray());
            cbSerialStrings.Items.Add(ResHelpers.R.S("port_string.string_name.no_string", "No String"));

            // Without a rate setting the baud and parity controls are only hidden. Neither element
            // is registered, so this page never sets or fetches serial.baud_rate.1 or
            // serial.parity.1.
            if (hasRate)
            {

                MyStaticElements.Add("cbBaud",
                    new UserElement(
                        new UserTabControl.NewDispatcher(SetComboBox),
                        new UserTabControl.NewFetcher(GetComboBox),
                        new String[] { "serial.baud_rate.1" },
                        new Control[] { cbBaud, lBaud }
                    )
                );

                // The 9-bit key's presence switches the parity combo to a five-item data format
                // list handled by SetSerialMode and GetSerialMode, which write both keys.
                if (config.ContainsKey("serial.9bit.1"))
                {
                    MyStaticElements.Add("cbParitySerail",
                    new UserElement(
                        new UserTabControl.NewDispatcher(SetSerialMode),
                        new UserTabControl.NewFetcher(GetSerialMode),
                        new String[] { "serial.parity.1", "serial.9bit.1" },
                        new Control[] { cbParitySerail }
                    )
                );

                    // Clearing replaces the designer's resource items. Positions 0–2 match parity
                    // values 0–2 with 9-bit off. Positions 3 and 4 mean parity 1 and 2 with 9-bit
                    // on.
                    cbParitySerail.Items.Clear();
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.format.8n1", "8-N-1"));
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.format.7o1", "7-O-1"));
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.format.7e1", "7-E-1"));
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.format.8o1", "8-O-1"));
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.format.8e1", "8-E-1"));

                    lParity.Text = ResHelpers.R.S("port_string.label.format", "Format");
                }
                else
                {
                    // The three designer items are replaced by None, Odd and Even, whose positions
                    // are stored directly as the parity value through SetComboBox.
                    cbParitySerail.Items.Clear();
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.parity.none", "None"));
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.parity.odd", "Odd"));
                    cbParitySerail.Items.Add(ResHelpers.R.S("port_string.parity.even", "Even"));

                    lParity.Text = ResHelpers.R.S("port_string.label.parity", "Parity");

                    MyStaticElements.Add("cbParitySerail",
                    new UserElement(
                        new UserTabControl.NewDispatcher(SetComboBox),
                        new UserTabControl.NewFetcher(GetComboBox),
                        new String[] { "serial.parity.1" },
                        new Control[] { cbParitySerail, lParity }
                    )
                );
                }
            }
            else
            {
                // Hiding is enough here because no element is registered for these controls.
                lParity.Visible = false;
                lBaud.Visible = false;
                cbBaud.Visible = false;
                cbParitySerail.Visible = false;
            }

            MyStaticElements.Add("cbTimeSelection",
                new UserElement(
                    new UserTabControl.NewDispatcher(SetComboBool),
                    new UserTabControl.NewFetcher(GetComboBool),
                    new String[] { "serial.string.use_utc_time.1" },
                    new Control[] { cbTimeSelection }
                )
            );

            // SetSerStrings and GetSerStrings take Controls.First() as the combo, so
            // cbSerialStrings must stay first in this array.
            MyStaticElements.Add("cbSerialStrings",
                new UserElement(
                    new UserTabControl.NewDispatcher(SetSerStrings),
                    new UserTabControl.NewFetcher(GetSerStrings),
                    new String[] { "serial.string.1" },
                    new Control[] { cbSerialStrings, rtbSerialStrings }
                )
            );

            // Ties the suppression choice to output.suppressible_outputs through the base class's
            // SetSuppressWhen and GetSuppressWhen.
            MyStaticElements.Add("cbSuppressWhen",
                new UserElement(
                    new UserTabControl.NewDispatcher(SetSuppressWhen),
                    new UserTabControl.NewFetcher(GetSuppressWhen),
                    new String[] { "output.suppressible_outputs" },
                    new Control[] { cbSuppressWhen, lSuppressWhen }
                )
            );
        }

        /// <summary>
        /// Stores the caller's update callback in WindowUpdater.
        /// </summary>
        internal override void SetCallbackParentWindow(UserTabControl.ParentWindowUpdate callthis)
        {
            WindowUpdater = callthis;
        }

        /// <summary>
        /// The page is hidden only when host.options.bpa exists, is non-null, is valid and is true.
        /// In every other case the base class decides.
        /// </summary>
        public override bool CanShow()
        {
            KavElement kav;

            if (toolConfig.TryGetValue("host.options.bpa", out kav)
                && kav != null 
                && kav.IsValid
                && kav.Bool )
            {
                return false;
            }
            return base.CanShow();
        }


        /// <summary>
        /// Writes only on FetchAll or when the combo text differs from the OldValue recorded by
        /// SetSerialMode. With OldValue still null, nothing is written unless FetchAll is set.
        /// </summary>
        internal void GetSerialMode(UserElement me, KavSet data, bool FetchAll)
        {

            if (FetchAll || (me.OldValue != null && me.OldValue != cbParitySerail.Text))
            {
                int value = cbParitySerail.SelectedIndex;

                // More than three items means the five-item format list. For example, position 4
                // (8-E-1) writes parity 2 with 9-bit true, and position 1 (7-O-1) writes parity 1
                // with 9-bit false.
                if (cbParitySerail.Items.Count > 3)
                {
                    if (value > 2)
                    {
                        data.Set("serial.parity.1", value - 2);
                        data.Set("serial.9bit.1", true);
                    }
                    else
                    {
                        data.Set("serial.parity.1", value);
                        data.Set("serial.9bit.1", false);
                    }
                }
                else
                {
                    // In the three-item list the position is the parity value, and serial.9bit.1
                    // is not written.
                    data.Set("serial.parity.1", value);
                }
            }
        }

        /// <summary>
        /// Reverses GetSerialMode by taking the parity value and adding 2 when 9-bit is true. For
        /// example, parity 2 with 9-bit true selects position 4. A missing parity key counts as 0.
        /// </summary>
        void SetSerialMode(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement work;
            int value = 0;

            if (NewData.TryGetValue("serial.parity.1", out work))
            {
                value = work.Int32;
            }

            if (NewData.TryGetValue("serial.9bit.1", out work) && work.Bool)
            {
                value += 2;
            }

            // value must be a valid item position, or Items[value] throws. When not UpdateOnly,
            // the text is recorded as the baseline that GetSerialMode compares against.
            if (!UpdateOnly) { me.OldValue = cbParitySerail.Items[value].ToString(); }
            cbParitySerail.SelectedIndex = value;
            // Passes the key names with the old and current text to MyChangeFunct.
            MyChangeFunct(me.GetVariableNames, me.OldValue, cbParitySerail.Text);
        }

        /// <summary>
        /// Turns a stored format number into a combo position by searching strings. For example,
        /// with [String-A (3), NMEA ZDA (9)], stored 9 selects position 1, while 15 or any unknown
        /// number finds -1 and falls to the last position, "No String".
        /// </summary>
        void SetSerStrings(UserElement me, KavSet NewData, bool UpdateOnly)
        {
            KavElement work;
            ComboBox me0 = (ComboBox)me.Controls.First();
            int max = me0.Items.Count - 1;

            if (NewData.TryGetValue(me.VariableNames.First(), out work))
            {
                // Any exception inside the block is swallowed and leaves the current selection
                // unchanged.
                try
                {
                    int index = strings.FindIndex(x => x.index == work.Int32);

                    if (index < 0 || index > max) index = max;
                    if (!UpdateOnly) me.OldValue = me0.Items[index].ToString();
                    me0.SelectedIndex = index;
                    MyChangeFunct(me.GetVariableNames, me.OldValue, me0.Text);
                }
                catch { }
            }
            // Runs even when the key is absent, so the description always matches the current
            // selection.
            SetSerialString(me0.SelectedIndex);
        }

        /// <summary>
        /// Moves the caret to the end before appending so that only the new text takes TextColor.
        /// It then restores ForeColor for whatever is appended next.
        /// </summary>
        private void SerStringsAppend(String text, Color TextColor, Color ForeColor)
        {
            rtbSerialStrings.SelectionStart = rtbSerialStrings.TextLength;
            rtbSerialStrings.SelectionLength = 0;
            rtbSerialStrings.SelectionColor = TextColor;
            rtbSerialStrings.AppendText(text);
            rtbSerialStrings.SelectionColor = ForeColor;
        }

        /// <summary>
        /// Sets the color at the current caret without moving it first, so it depends on the caret
        /// already being at the end, as the previous append leaves it.
        /// </summary>
        private void SerStringsAppend(String text, Color ForeColor)
        {
            rtbSerialStrings.SelectionColor = ForeColor;
            rtbSerialStrings.AppendText(text);
        }

        void SetSerialDefaults(int index)
        {
            //nop
        }

        /// <summary>
        /// Redraws the description for a combo position. Any position outside strings, including
        /// "No String" or -1, leaves the box empty.
        /// </summary>
        void SetSerialString(int index)
        {
            String x = "";
            if (index >= 0 && index < strings.Count) x = strings[index].description;

            rtbSerialStrings.Clear();
            Color com = rtbSerialStrings.ForeColor;

            // The first apostrophe-separated segment uses the box's fore color and later segments
            // use Coment. The apostrophes themselves are dropped.
            foreach (String c in x.Split('\''))
            {
                int ndx;
                int start = 0;
                do
                {
                    // Finds the next '<' or '"'. Because the test is ndx > 0, an opener at
                    // position 0 of a segment is not treated as a token, and the rest of the
                    // segment is drawn plainly.
                    ndx = c.IndexOfAny(@"<""".ToCharArray(), start);

                    if (ndx > 0)
                    {
                        SerStringsAppend(c.Substring(start, ndx - start), com);

                        start = ndx;
                        int space = c.IndexOf(' ', start);

                        // The token ends at the next '>' or at the closing quote. The search for
                        // the quote starts one past the opener so it doesn't find the opener
                        // itself.
                        if (c[ndx] == '<') { ndx = c.IndexOf('>', start); }
                        else { ndx = c.IndexOf('"', start + 1); }

                        // A space before the closer means the opener is not a token, as in "error
                        // < 1uS". Text through that space is drawn plainly, and setting ndx =
                        // space keeps the loop running.
                        if (space != -1 && space < ndx)
                        {
                            SerStringsAppend(c.Substring(start, space - start + 1), com);
                            start = space + 1;
                            ndx = space;
                        }
                        else if (ndx > 0)
                        {
                            // In "<SOH>DDD", '<' at 0 of the token and '>' at 4 highlight exactly
                            // "<SOH>", and scanning resumes at "DDD".
                            SerStringsAppend(c.Substring(start, ndx - start + 1), HiLite, com);
                            start = ndx + 1;
                        }
                        else
                        {
                            // With no closer and no earlier space, everything from the opener to
                            // the segment's end is highlighted. The loop then ends because ndx is
                            // -1.
                            SerStringsAppend(c.Substring(start), HiLite, com);
                        }
                    }
                    else
                    {
                        SerStringsAppend(c.Substring(start), com);
                    }
                }
                while (ndx > 0);
                com = Coment;
            }
        }

        /// <summary>
        /// Writes the stored number for the selected format, or 15 for "No String". For example,
        /// with two formats, position 2 writes 15.
        /// </summary>
        internal void GetSerStrings(UserElement me, KavSet data, bool FetchAll)
        {
            ComboBox me0 = (ComboBox)me.Controls.First();

            // With nothing selected, nothing is written unless FetchAll is set, in which case 0 is
            // set under the combo's Name.
            if (me0.SelectedIndex == -1)
            {
                if (FetchAll)
                {
                    data.Set(me0.Name, 0);
                }
                return;
            }

            // Same change test as GetSerialMode: write on FetchAll, or when OldValue is set and
            // differs from the combo text.
            if (FetchAll || (me.OldValue != null && me.OldValue != me0.Text))
            {
                int value = me0.SelectedIndex;

                if (value < strings.Count)
                    value = strings[value].index;
                else
                    value = 15;

                data.Set(me.VariableNames.First(), value);
            }
        }

        /// <summary>
        /// Runs the base change handling first, then redraws the description for the new selection.
        /// </summary>
        private void cbSerialStrings_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            base.cbSelectedIndexChanged(sender, e);

            SetSerialString(cb.SelectedIndex);
            SetSerialDefaults(cb.SelectedIndex);
        }

        /// <summary>
        /// Only forwards to the base handler. The designer wires the baud, parity and time combos
        /// here.
        /// </summary>
        internal override void cbSelectedIndexChanged(object sender, EventArgs e)
        {
            base.cbSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Hands suppression changes to the base class's cbSuppressWhenChanged.
        /// </summary>
        private void cbSuppressWhen_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSuppressWhenChanged(sender, e);
        }
    }
}
