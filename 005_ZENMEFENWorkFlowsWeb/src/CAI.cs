/*
 * Serves a captcha image: each load draws five random letters or digits, keeps them in session
 * under "CaptchaImageText", and streams a 300 by 75 JPEG of them in place of page markup. Random
 * values come from a cryptographic generator.
 */
using System;
using System.Web.UI;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;

namespace ZENMEFEN.WorkFlows.Web
{
    public class CAI : System.Web.UI.Page
    {
        /// <summary>
        /// A single generator instance is shared by every request through this static field.
        /// </summary>
        private static readonly RandomNumberGenerator Rng = RandomNumberGenerator.Create();

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected void Page_Load(object sender, System.EventArgs e)
        {//Gets a string filled with 5 random characters from "GenerateRandomCode()"

            Session["CaptchaImageText"] = GenerateRandomCode();

            //Calls the RandomImage that draws the image

            ZENMEFEN.Tools.Web.RandomImage CI = new ZENMEFEN.Tools.Web.RandomImage(Session["CaptchaImageText"].ToString(), 300, 75);

            // Clearing first drops any buffered output, so the response holds only the image
            // bytes.
            Response.Clear();
            Response.ContentType = "image/jpeg";

            //Writes the image to the Stream for the browser to read

            CI.Image.Save(Response.OutputStream, ImageFormat.Jpeg);
            CI.Dispose();

        }

        private static int NextRandom(int minValue, int maxValue)
        {
            byte[] buffer = new byte[4];
            Rng.GetBytes(buffer);
            uint value = BitConverter.ToUInt32(buffer, 0);
            // Gives a value from minValue up to maxValue − 1: four random bytes form an unsigned
            // number reduced modulo the range, so NextRandom(0, 3) yields 0, 1 or 2.
            return minValue + (int)(value % (uint)(maxValue - minValue));
        }

        private string GenerateRandomCode()
        {//Code for generating 5 random characters

            string s = "";

            for (int i = 0; i < 5; i++)
            {
                // Picks the kind of character for this position: 1 a digit, 2 an uppercase ASCII
                // letter, any other value a lowercase one.
                int rand = NextRandom(0, 3);

                int cod;
                switch (rand)
                {
                    case 1:
                        cod = NextRandom(0, 9);
                        s += cod.ToString();
                        break;
                    case 2:
                        cod = NextRandom(65, 90);
                        s += Convert.ToChar(cod).ToString();
                        break;
                    case 3:
                        cod = NextRandom(97, 122);
                        s += Convert.ToChar(cod).ToString();
                        break;
                    default:
                        cod = NextRandom(97, 122);
                        s += Convert.ToChar(cod).ToString();
                        break;
                }
            }

            return s;
        }

    }
}
