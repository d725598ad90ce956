/*
 * Converts a Texture2D into a flipped RGB byte buffer on the calling thread, then encodes that
 * buffer as JPG on a background thread. Callers poll isDone and then read GetBytes, which returns
 * null until encoding has finished.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using StbImageWriteSharp;

/// <summary>
/// 把截屏的 Texture2D 编码成 JPG（ScreenCapture）：构造时取出像素，在后台线程编码，
/// isDone 之后 GetBytes 取得文件内容。编码交给 StbImageWriteSharp
/// </summary>
public class JPGEncoder
{
    private byte[] rgb;
    private int width;
    private int height;
    private int quality;
    private byte[] bytes;
    /// <summary>
    /// Marked volatile so the main thread sees the value the encoding thread writes.
    /// </summary>
    private volatile bool done = false;

    public bool isDone
    {
        get { return done; }
    }

    public JPGEncoder(Texture2D texture, float quality)
    {
        width = texture.width;
        height = texture.height;
        // Quality is clamped to 1..100 and then rounded; for example, 0.4 becomes 1 and 250
        // becomes 100.
        this.quality = Mathf.RoundToInt(Mathf.Clamp(quality, 1f, 100f));

        // 贴图的行从下往上，JPG 从上往下
        Color[] pixels = texture.GetPixels();
        rgb = new byte[width * height * 3];
        for (int y = 0; y < height; ++y)
        {
            // Example: with height 4, output row 0 reads texture row 3 and output row 3 reads
            // texture row 0.
            int src = (height - 1 - y) * width;
            int dst = y * width * 3;
            for (int x = 0; x < width; ++x)
            {
                Color c = pixels[src + x];
                rgb[dst + x * 3] = (byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
                rgb[dst + x * 3 + 1] = (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
                rgb[dst + x * 3 + 2] = (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
            }
        }

        Thread thread = new Thread(Encode);
        thread.IsBackground = true;
        thread.Start();
    }

    private void Encode()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            new ImageWriter().WriteJpg(rgb, width, height, ColorComponents.RedGreenBlue, stream, quality);
            bytes = stream.ToArray();
        }
        // The pixel buffer is released once encoded. done is set last, so bytes is already filled
        // when isDone reads true.
        rgb = null;
        done = true;
    }

    public byte[] GetBytes()
    {
        return done ? bytes : null;
    }
}
