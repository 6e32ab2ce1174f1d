// Stand-in for the public BarcodeImaging class, which no registry serves: FullScanPage hands the
// reading on to ZXing.Net.
#pragma warning disable 1591

using System.Collections;
using System.Drawing;
using ZXing;

public static class BarcodeImaging
{
    /// <summary>
    /// Adds to codes each barcode text found on the image that codes does not hold yet; ZXing
    /// scans the whole image, so the number of scan lines is not needed.
    /// </summary>
    public static void FullScanPage(ref ArrayList codes, Bitmap image, int scans)
    {
        BarcodeReader reader = new BarcodeReader();
        reader.Options.TryHarder = true;
        Result[] results = reader.DecodeMultiple(image) ?? new Result[0];
        foreach (Result result in results)
        {
            if (!codes.Contains(result.Text)) codes.Add(result.Text);
        }
    }
}
