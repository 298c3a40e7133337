using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Web;
using Microsoft.SharePoint.WebControls;

namespace Login.Layouts.Captcha
{
    /// <summary>
    /// Draws a small sum as an image and keeps its total in Session["answer"],
    /// which the registration and Add Users forms compare with the total the user typed.
    /// </summary>
    public partial class Captcha : LayoutsPageBase
    {
        private static readonly Random random = new Random();

        // libgdiplus, behind System.Drawing on Mono, is not safe to draw with from several threads at once.
        private static readonly object drawing = new object();

        protected void Page_Load(object sender, EventArgs e)
        {
            int first, second;
            lock (random)
            {
                first = random.Next(1, 10);
                second = random.Next(1, 10);
            }
            Session["answer"] = (first + second).ToString();

            using (MemoryStream png = new MemoryStream())
            {
                lock (drawing)
                {
                    using (Bitmap image = Draw(first, second)) image.Save(png, ImageFormat.Png);
                }
                Response.Clear();
                Response.ContentType = "image/png";
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                Response.BinaryWrite(png.ToArray());
                Response.End();
            }
        }

        /// <summary>The image of "first + second =".</summary>
        public static Bitmap Draw(int first, int second)
        {
            lock (drawing)
            {
                Bitmap image = new Bitmap(110, 30);
                using (Graphics graphics = Graphics.FromImage(image))
                using (Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
                {
                    graphics.Clear(Color.WhiteSmoke);
                    graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                    graphics.DrawString(first + " + " + second + " =", font, Brushes.DarkBlue, 4, 4);
                }
                return image;
            }
        }

        protected override bool AllowAnonymousAccess
        {
            get { return true; }
        }
    }
}
