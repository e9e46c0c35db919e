/*
 * Writes an ASPX page into the running site's root folder, requests it, then posts a text file
 * through an uploader nested in a user control. It reads back the label that the page fills from
 * the uploader's FileSelected event. The shared "site" fixture supplies the folder name and the
 * base URL, and the page must be written before it is requested.
 */
using System.IO;
using System.Text;
using Xunit;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    /// <summary>
    /// 006's UploaderFile as a page uses it: inside a naming container (a user control), on a page of the site.
    /// </summary>
    [Collection("site")]
    public class UploaderFileTests
    {
        /// <summary>
        /// The controls are added in OnInit so they are in the tree before the posted form is
        /// processed. "saved apart" is True only when two back-to-back calls to UploadSelectedFile
        /// return different values.
        /// </summary>
        private const string Page = @"<%@ Page Language=""C#"" %>
<script runat=""server"">
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        var box = new UserControl { ID = ""box1"" };
        form1.Controls.Add(box);
        var up = new ZENMEFEN.Tools.Web.Component.UploaderFile { ID = ""upIn"" };
        box.Controls.Add(up);
        up.PhysicalSavePathOnServer = Server.MapPath(""~/"");
        up.FileSelected += (s, a) => result.Text = ""selected "" + up.SelectedFileName() + "" valid "" + up.IsValidFile()
            + "" saved apart "" + (up.UploadSelectedFile() != up.UploadSelectedFile());
    }
</script>
<html><body><form id=""form1"" runat=""server"" enctype=""multipart/form-data"">
<asp:Label ID=""result"" runat=""server"" /><asp:Button ID=""BtnSend"" runat=""server"" Text=""send"" />
</form></body></html>";

        private readonly SiteFixture _site;

        public UploaderFileTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void AFileChosenInsideAUserControlIsSeen()
        {
            File.WriteAllText(Path.Combine(Path.GetTempPath(), _site.DatabaseName, "root", "UploaderFileTest.aspx"), Page);
            var client = new SiteClient(_site.BaseUrl).Get("UploaderFileTest.aspx");
            // The rendered input name carries the user control's box1$ prefix, and the post below
            // reuses exactly this field name.
            Assert.Contains("name=\"box1$box1_upIn_File\"", client.Html);

            // Clicking BtnSend posts the file under that field, which should raise FileSelected on
            // the server.
            client.PostFile("BtnSend", "box1$box1_upIn_File", "notes.txt", "text/plain", Encoding.UTF8.GetBytes("a note"));

            // two saves in the same second keep two files
            Assert.Equal("selected notes.txt valid True saved apart True", client.TextOf("result"));
        }
    }
}
