// Stand-in for the QR code writer in its older namespace (com.google.zxing): the members the
// callers use, handing the encoding to ZXing.Net.
namespace com.google.zxing
{
    public sealed class BarcodeFormat
    {
        /// <summary>
        /// This stub defines only QR_CODE and wraps ZXing.Net's own enum value, while the real
        /// com.google.zxing BarcodeFormat also offers other barcode formats.
        /// </summary>
        public static readonly BarcodeFormat QR_CODE = new BarcodeFormat(ZXing.BarcodeFormat.QR_CODE);

        internal ZXing.BarcodeFormat Format { get; }

        private BarcodeFormat(ZXing.BarcodeFormat format)
        {
            Format = format;
        }

        public override string ToString()
        {
            return Format.ToString();
        }
    }

    public sealed class MultiFormatWriter
    {
        /// <summary>Encodes contents into a width x height matrix: 0 is a dark cell, -1 a light one.</summary>
        public common.ByteMatrix encode(string contents, BarcodeFormat format, int width, int height)
        {
            ZXing.Common.BitMatrix bits = new ZXing.MultiFormatWriter().encode(contents, format.Format, width, height);
            common.ByteMatrix matrix = new common.ByteMatrix(bits.Width, bits.Height);
            for (int y = 0; y < bits.Height; y++)
            {
                for (int x = 0; x < bits.Width; x++)
                {
                    matrix.set_Renamed(x, y, bits[x, y] ? (sbyte)0 : (sbyte)-1);
                }
            }
            return matrix;
        }
    }
}

namespace com.google.zxing.common
{
    public sealed class ByteMatrix
    {
        private readonly sbyte[,] m_cells;

        public ByteMatrix(int width, int height)
        {
            m_cells = new sbyte[height, width];
        }

        public int Width
        {
            get { return m_cells.GetLength(1); }
        }

        public int Height
        {
            get { return m_cells.GetLength(0); }
        }

        public sbyte get_Renamed(int x, int y)
        {
            return m_cells[y, x];
        }

        public void set_Renamed(int x, int y, sbyte value)
        {
            m_cells[y, x] = value;
        }
    }
}
