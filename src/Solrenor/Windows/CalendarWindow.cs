/*
 * Date-picker dialog that lets the user choose a single day on or after 1 January 1970. The caller
 * reads the choice through GetDate once OK has closed the dialog with DialogResult.OK.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace Solrenor.Windows
{
    public partial class CalendarWindow : Form
    {
        public CalendarWindow()
        {
            InitializeComponent();
            // Allowing only one selected day means SelectionStart alone identifies the choice.
            monthCalendar1.MaxSelectionCount = 1;
            monthCalendar1.MinDate = new DateTime(1970, 1, 1);
        }

        internal DateTime GetDate()
        {
            int year = monthCalendar1.SelectionStart.Year;
            int month = monthCalendar1.SelectionStart.Month;
            int day = monthCalendar1.SelectionStart.Day;
            int hour = monthCalendar1.SelectionStart.Hour;
            int minute = monthCalendar1.SelectionStart.Minute;
            int second = monthCalendar1.SelectionStart.Second;

            // Rebuilds the selection field by field so the result always has
            // DateTimeKind.Unspecified.
            return new DateTime(year, month, day, hour, minute, second, DateTimeKind.Unspecified);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}
