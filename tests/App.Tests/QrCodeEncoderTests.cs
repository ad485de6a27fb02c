using System.Drawing;
using App;
using Xunit;

public class QrCodeEncoderTests
{
    // Renders the matrix with a quiet zone and reads it back.
    static string Decode(bool[,] modules)
    {
        int n = modules.GetLength(0), scale = 6, quiet = 4;
        using (var bmp = new Bitmap((n + 2 * quiet) * scale, (n + 2 * quiet) * scale))
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            for (int x = 0; x < n; x++)
                for (int y = 0; y < n; y++)
                    if (modules[x, y]) g.FillRectangle(Brushes.Black, (x + quiet) * scale, (y + quiet) * scale, scale, scale);
            return QrReader.Decode(bmp);
        }
    }

    [Theory]
    [InlineData(14, 21)]   // the most version 1 holds
    [InlineData(15, 25)]   // one byte more needs version 2
    [InlineData(150, 49)]  // version 8: two block groups and the version bits
    [InlineData(213, 57)]  // the most version 10 holds, with a 16-bit length
    public void EncodedTextReadsBackAtTheSmallestVersion(int length, int size)
    {
        string text = ("http://10.0.0.2:47610/" + new string('k', 300)).Substring(0, length);
        bool[,] modules = QrCodeEncoder.Encode(text);
        Assert.Equal(size, modules.GetLength(0));
        Assert.Equal(text, Decode(modules));
    }

    [Fact]
    public void TextBeyondVersion10IsRefused()
    {
        Assert.Null(QrCodeEncoder.Encode(new string('a', 214)));
    }
}
