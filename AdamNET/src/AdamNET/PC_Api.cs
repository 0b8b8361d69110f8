using System.Drawing;
using System.Drawing.Imaging;

namespace AdamNET.PC_Api
{
    /// <summary>Captures a part of the screen and saves it as a bitmap file (Tools - Print Screen).</summary>
    public class ScreenShot
    {
        public Bitmap GetScreen(int x, int y, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(x, y, 0, 0, new Size(width, height));
            }
            return bmp;
        }

        public void GetScreenShot(string fileName, Bitmap image)
        {
            image.Save(fileName, ImageFormat.Bmp);
        }
    }
}
