using System.Linq;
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

                app.LogIn("admin", "admin");
                Assert.Empty(tabs.TabPages);

                app.LogIn("admin", "<ADMIN_PASSWORD>");
                Assert.True(tabs.Visible);
                Assert.Equal(new[] { "tabConnectionSettings", "tabStatus", "tabTypeRoomConfig", "tabService", "tabUpdate", "tabParameterAccess", "tabAbout" },
                    tabs.TabPages.Cast<TabPage>().Select(t => t.Name));
                Assert.False(app.Get<TextBox>("textBoxPassw").Enabled);
            }
        }
    }
}
