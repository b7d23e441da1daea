/*
 * Feeds help text through HelpDictionary.FromStream into a HelpAccessor and checks lookups keyed
 * Context=control and the tooltips ApplyHelp sets.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using ValvaVia;
using Xunit;

namespace ValvaVia.Tests
{
    public class HelpDictionaryTests
    {
        static HelpDictionary.HelpAccessor Read(string text)
        {
            return new HelpDictionary.HelpAccessor(HelpDictionary.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(text))));
        }

        [Fact]
        public void EntriesTakeTheirContextAndSpanLines()
        {
            // Entries before any *Context line fall under UnitWindow; each line of an entry loses
            // its leading spaces and ends with NewLine, and one line may hold two entries.
            var help = Read("====\n<bApply>Sends the changes</bApply>\n*Discovery\n<bOffline>Open an offline\n   clock</bOffline> <bQuit>Quit</bQuit>\n");
            Assert.Equal("Sends the changes" + System.Environment.NewLine, help.GetHelpForControl("UnitWindow=bApply"));
            Assert.Equal("Open an offline" + System.Environment.NewLine + "clock" + System.Environment.NewLine, help.GetHelpForControl("Discovery=bOffline"));
            Assert.NotNull(help.GetHelpForControl("Discovery=bQuit"));
            // A name looked up under the wrong context gives null.
            Assert.Null(help.GetHelpForControl("UnitWindow=bOffline"));
        }

        [Fact]
        public void AnAngleBracketInATextIsPartOfTheText()
        {
            // The > and < inside b stay in its text, and the entries on either side still load.
            var help = Read("*Discovery\n<a>one</a>\n<b>two > three < four</b>\n<c>four</c>\n");
            Assert.NotNull(help.GetHelpForControl("Discovery=a"));
            Assert.Equal("two > three < four" + System.Environment.NewLine, help.GetHelpForControl("Discovery=b"));
            Assert.NotNull(help.GetHelpForControl("Discovery=c"));
        }

        [Fact]
        public void ApplyHelpSetsTheToolTipsOfNestedControls()
        {
            var help = Read("*Discovery\n<bOffline>Open an offline clock</bOffline>\n");
            using (var panel = new Panel())
            using (var tip = new ToolTip())
            {
                var button = new Button { Name = "bOffline" };
                panel.Controls.Add(button);
                // The button sits inside the panel and only the panel is passed, yet the button
                // gets its tooltip.
                help.ApplyHelp(tip, "Discovery", new Control[] { panel });
                Assert.Equal("Open an offline clock" + System.Environment.NewLine, tip.GetToolTip(button));
            }
        }
    }
}
