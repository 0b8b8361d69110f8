/*
 * Builds one image list of small coloured squares, once per process and only on first use, which
 * tab pages index by the IDX_IMGTPG_* constants.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Advantech.AmaxForm
{
    /// <summary>
    /// Images shared by the module windows: the tab page icons, one per I/O function, at the
    /// IDX_IMGTPG_* indexes (blank placeholders, one distinct tint each).
    /// </summary>
    public class CmpResource
    {
        /// <summary>
        /// The values are positions in imgListTpg and must follow the order in which the
        /// constructor adds the tints.
        /// </summary>
        public const int IDX_IMGTPG_AI = 0;
        public const int IDX_IMGTPG_AO = 1;
        public const int IDX_IMGTPG_DI = 2;
        public const int IDX_IMGTPG_DO = 3;
        public const int IDX_IMGTPG_CNT = 4;
        public const int IDX_IMGTPG_COMPORT = 5;

        private static CmpResource s_instance;

        public ImageList imgListTpg;

        public static CmpResource Instance
        {
            get
            {
                // Created on first access; the constructor is private, so this is the only
                // instance.
                if (s_instance == null)
                    s_instance = new CmpResource();
                return s_instance;
            }
        }

        private CmpResource()
        {
            imgListTpg = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            // Six tints for the six indexes, AI through COMPORT, in the same order.
            Color[] tints = { Color.SteelBlue, Color.SeaGreen, Color.Goldenrod, Color.IndianRed, Color.MediumPurple, Color.Gray };
            foreach (Color tint in tints)
            {
                var bitmap = new Bitmap(16, 16);
                // The Graphics and brush are disposed here, while the bitmap is kept by the image
                // list. Each square is 10 px wide, inset 3 px, leaving a transparent border.
                using (Graphics g = Graphics.FromImage(bitmap))
                using (var brush = new SolidBrush(tint))
                    g.FillRectangle(brush, 3, 3, 10, 10);
                imgListTpg.Images.Add(bitmap);
            }
        }
    }
}
