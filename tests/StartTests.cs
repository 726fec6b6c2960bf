/*
 * Starts the program through TestApp and checks which tabs each log-in reveals. Before any log-in
 * the tab control is hidden and empty while the log-in button shows. A rejected admin log-in adds
 * nothing, and the accepted one shows seven tabs in a fixed order. A reader log-in shows three,
 * and a Shift double-click on the About label must leave them unchanged; Shift is faked by writing
 * into the X11 driver's key table through reflection and is cleared afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [Collection("Forms")]
    public class StartTests
    {
        [Fact]
        public void Start_ShowsOnlyTheLogIn_AndTheAdminLogInAddsTheAdminTabs()
        {
            using (TestApp app = new TestApp())
            {
                TabControl tabs = app.Get<TabControl>("tabControl1");
                Assert.False(tabs.Visible);
                Assert.Empty(tabs.TabPages);
                Assert.True(app.Get<Button>("buttonLogin").Visible);

                // A wrong password, so the tab list must still be empty.
                app.LogIn("admin", "admin");
                Assert.Empty(tabs.TabPages);

                app.LogIn("admin", "<ADMIN_PASSWORD>");
                Assert.True(tabs.Visible);
                Assert.Equal(new[] { "tabConnectionSettings", "tabStatus", "tabTypeRoomConfig", "tabService", "tabUpdate", "tabParameterAccess", "tabAbout" },
                    tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
                Assert.False(app.Get<TextBox>("textBoxPassw").Enabled);
            }
        }

        [Fact]
        public void ReaderLogIn_AddsTheReaderTabs_AndAShiftDoubleClickOnAboutAddsNoOthers()
        {
            using (TestApp app = new TestApp())
            {
                TabControl tabs = app.Get<TabControl>("tabControl1");
                string[] readerTabs = { "tabConnectionSettings", "tabStatus", "tabAbout" };
                app.LogIn("reader", "<READER_PASSWORD>");
                Assert.Equal(readerTabs, tabs.TabPages.Cast<TabPage>().Select(t => t.Name));

                // Shift held, as X11 reports it to the program.
                object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The keyboard object sits in a static field of the X11 backend; setting the high
                // bit of the Shift entry in its key state table is checked by the ModifierKeys
                // assertion below.
                byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
                keys[(int)Keys.ShiftKey] = 0x80;
                try
                {
                    Assert.Equal(Keys.Shift, Control.ModifierKeys);
                    Label label = app.Get<Label>("label52");
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty });
                }
                finally
                {
                    // Cleared in finally because the table belongs to a static driver that every
                    // later form test shares.
                    keys[(int)Keys.ShiftKey] = 0;
                }
                Assert.Equal(readerTabs, tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
            }
        }
    }
}
