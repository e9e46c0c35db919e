/*
 * Checks the login page both anonymous and as a signed-in admin, posts the login button that the
 * page does not render in order to reach the error page, and fetches the captcha image. Each test
 * uses a fresh SiteClient against the shared site.
 */
using System.Collections.Generic;
using Xunit;

namespace ZENMEFEN.WorkFlows.Web.Site.Tests
{
    [Collection("site")]
    public class LoginPageTests
    {
        /// <summary>
        /// Compared against raw HTML, so the &lt;br /&gt; tags are part of the expected text.
        /// </summary>
        private const string SerialMessage = "شما مجاز به استفاده از سیستم نمیباشید<br />لطفا شماره سریال را چک کنید<br />سریال سازگار :1";
        private readonly SiteFixture _site;

        public LoginPageTests(SiteFixture site)
        {
            _site = site;
        }

        [Theory]
        [InlineData(null)]
        [InlineData("admin")]
        public void LoginPageShowsTheSerialMessageAndNoLoginButtonEvenForASignedInSession(string user)
        {
            // A null user opens the page anonymously; "admin" opens it with a signed-in session,
            // and the page must still show the same message.
            var client = new SiteClient(_site.BaseUrl, user).Get("Login.aspx");

            Assert.EndsWith("/Login.aspx", client.Url.AbsolutePath);
            Assert.Contains(SerialMessage, client.Html);
            Assert.DoesNotContain("name=\"login1$BtnLogin\"", client.Html);
            // The user name box is still rendered even though the login button is not.
            Assert.Contains("login1$RTxt_UserName", client.Html);
            Assert.Equal("سریال 1", client.TextOf("bottomlogo1_appSerial"));
        }

        [Fact]
        public void PostingTheHiddenLoginButtonIsRefusedAndErrShowsTheException()
        {
            var client = new SiteClient(_site.BaseUrl).Get("Login.aspx");

            // The button is not rendered, so ASP.NET's event validation rejects the postback with
            // an ArgumentException, which the site shows on Err.aspx.
            client.PostBack("login1$BtnLogin", new Dictionary<string, string>
            {
                { "login1$RTxt_UserName", "admin" },
                { "login1$RTxt_Pass", "123456" }
            });

            Assert.EndsWith("/Err.aspx", client.Url.AbsolutePath);
            Assert.Equal("ArgumentException", client.TextOf("Lbl_ErrorTypeName"));
            Assert.StartsWith("Invalid postback or callback argument.", client.TextOf("Lbl_ErrorMessageEng"));
            // ValidateEvent is the method that threw, as the error page reports it.
            Assert.Equal("ValidateEvent", client.TextOf("Lbl_ErrorName"));
            // After the error, the same client can still load the login page.
            client.Get("Login.aspx");
            Assert.Contains(SerialMessage, client.Html);
        }

        [Fact]
        public void CaptchaIsAJpegImage()
        {
            var client = new SiteClient(_site.BaseUrl).Get("CAI.aspx");

            Assert.Equal("image/jpeg", client.ContentType);
            Assert.True(client.Body.Length > 1000);
            // A JPEG file starts with the bytes FF D8 FF and ends with the end-of-image marker FF
            // D9.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, new[] { client.Body[0], client.Body[1], client.Body[2] });
            Assert.Equal(new byte[] { 0xFF, 0xD9 }, new[] { client.Body[client.Body.Length - 2], client.Body[client.Body.Length - 1] });
        }
    }
}
