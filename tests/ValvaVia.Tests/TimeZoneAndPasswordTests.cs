/*
 * Tests TZ_entry, built either from a TimeZoneInfo or from two TimeOnOff rules. Also tests two
 * password dialogs, driven through their named controls: RCMPasswordChange rates the typed
 * password as the text changes. frmPasswordChange holds a minimum length from a KavSet and writes
 * the accepted password into it.
 */
using System;
using System.Windows.Forms;
using KAV;
using Solrenor.Windows;
using Xunit;

namespace ValvaVia.Tests
{
    public class TZEntryTests
    {
        [Fact]
        public void OffsetAndDaylightSavingComeFromTheZone()
        {
            // Mono rewrites the transition rules of a zone it is given, so only the offsets and
            // whether DST is observed are taken from a TimeZoneInfo here.
            var start = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 1, 0, 0), 3, 5, DayOfWeek.Sunday);
            var end = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, 2, 30, 0), 10, 2, DayOfWeek.Saturday);
            var rule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(new DateTime(2000, 1, 1), DateTime.MaxValue.Date, TimeSpan.FromHours(1), start, end);
            var tz = new TZ_entry(TimeZoneInfo.CreateCustomTimeZone("Test", TimeSpan.FromMinutes(90), "Test zone", "Test", "Test DST", new[] { rule }));
            // Offsets come out in minutes: a 90-minute base offset reads 90 and the one-hour rule
            // delta reads 60.
            Assert.Equal(90, tz.UtcOsffset);
            Assert.Equal(60, tz.DaylightDelta);
            Assert.True(tz.DstObserved);

            var plain = new TZ_entry(TimeZoneInfo.CreateCustomTimeZone("Plain", TimeSpan.FromHours(-5), "Plain", "Plain"));
            // -5 hours becomes -300 minutes; with no adjustment rules, DST is not observed.
            Assert.Equal(-300, plain.UtcOsffset);
            Assert.False(plain.DstObserved);
            Assert.Equal("No Daylight Saving Time", plain.Summary);
        }

        [Fact]
        public void StartAndEndRulesReadAsWeekDayMonthAndTime()
        {
            var on = new Solrenor.Controls.TimeOnOff { Month = 3, Instance = 5, DayOfWeek = 1, Hour = 1 };
            var off = new Solrenor.Controls.TimeOnOff { Month = 10, Instance = 2, DayOfWeek = 7, Hour = 2, Minute = 30 };
            var tz = new TZ_entry(on, off, 60, 60);
            string[] lines = tz.Summary.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Instance 5 reads as "last", day 1 as Sunday, day 7 as Saturday and month 3 as March.
            Assert.StartsWith("ON: last Sunday of March at ", lines[0]);
            Assert.StartsWith("OFF: 2nd Saturday of October at ", lines[1]);
            // The rule passed in is kept as the same object.
            Assert.Same(on, tz.StartTime);
            // Default rules leave both lines empty after their labels.
            Assert.Equal("ON: " + Environment.NewLine + "OFF: ", new TZ_entry(new Solrenor.Controls.TimeOnOff(), new Solrenor.Controls.TimeOnOff(), 0, 0).Summary);
        }
    }

    public class PasswordChangeTests
    {
        static T Find<T>(Form f, string name) where T : Control
        {
            // Takes the first match anywhere under the form; a missing name throws
            // IndexOutOfRangeException from the empty result.
            return (T)f.Controls.Find(name, true)[0];
        }

        [Fact]
        public void RCMPasswordChangeRatesAndRefusesPasswords()
        {
            using (var f = new RCMPasswordChange(true))
            {
                var status = Find<Label>(f, "lbPasswordStatus");
                var ok = Find<Button>(f, "btnOk");
                Assert.Equal("Password is empty", status.Text);
                Assert.False(ok.Enabled);
                // Setting Text raises TextChanged, so the status updates at once without the form
                // being shown.
                Find<TextBox>(f, "tbPassword").Text = "abc";
                Assert.Equal("Passwords do not match", status.Text);
                Find<TextBox>(f, "tbConfirm").Text = "abc";
                Assert.Equal("Password is very weak", status.Text);
                // A very weak but matching password still enables OK: strength is rated here, not
                // required.
                Assert.True(ok.Enabled);
                // The chained assignment sets tbConfirm first and tbPassword last, so the final
                // rating is of a matching pair.
                Find<TextBox>(f, "tbPassword").Text = Find<TextBox>(f, "tbConfirm").Text = "abcdef12!";
                Assert.Equal("Password is very strong", status.Text);
            }
            using (var f = new RCMPasswordChange(false))
            {
                // With false, OK starts enabled even though the password is empty.
                Assert.True(Find<Button>(f, "btnOk").Enabled);
            }
        }

        [Fact]
        public void TheUsersPasswordDialogHoldsThePolicyAndStoresThePassword()
        {
            var set = new KavSet();
            set.Set("system.security_policy.password.min_length", 8u);
            set.Set("user.own.name", "bob");
            using (var f = new CommonForms.frmPasswordChange(set, false, true))
            {
                var ok = Find<Button>(f, "btnOk");
                // Five characters is under the minimum of 8; "longer12" has exactly 8.
                Find<TextBox>(f, "tbPassword").Text = Find<TextBox>(f, "tbConfirm").Text = "short";
                Assert.False(ok.Enabled);
                Find<TextBox>(f, "tbPassword").Text = Find<TextBox>(f, "tbConfirm").Text = "longer12";
                Assert.True(ok.Enabled);
                // Shown first because PerformClick does nothing on a button that cannot be
                // selected, and a button must be visible to be selected.
                f.Show();
                ok.PerformClick();
                Assert.Equal("longer12", set["password.priv.new"].String);
            }
        }
    }
}
