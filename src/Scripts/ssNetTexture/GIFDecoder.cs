/*
 * Turns image bytes into a Texture2D. Decode accepts only data that starts with a GIF signature.
 * The shared ImageDecoding.ToTexture, also used by BmpParser, returns null when decoding throws or
 * when the PNG fails to load.
 */
using System.IO;
using UnityEngine;
using StbImageSharp;
using StbImageWriteSharp;

/// <summary>
/// 下载的头像、广告图片是 GIF 时解出第一帧；不是 GIF 返回 null（再由调用方按 BMP 或 PNG/JPG 处理）
/// 解码交给 StbImageSharp，解出的像素转成 PNG 由 Texture2D.LoadImage 载入
/// </summary>
public static class GIFDecoder
{
    public static Texture2D Decode(byte[] data)
    {
        // Six bytes cover the signature and version; only the first four are compared, so both
        // GIF87a and GIF89a headers pass.
        if (data == null || data.Length < 6 || data[0] != 'G' || data[1] != 'I' || data[2] != 'F' || data[3] != '8')
        {
            return null;
        }
        return ImageDecoding.ToTexture(data);
    }
}

/// <summary>
/// 图片字节解码成 Texture2D：StbImageSharp 解码，StbImageWriteSharp 写成 PNG，再由 Texture2D.LoadImage 载入
/// </summary>
internal static class ImageDecoding
{
    public static Texture2D ToTexture(byte[] data)
    {
        ImageResult image;
        try
        {
            // Requesting four channels makes image.Data RGBA whatever the source has, which
            // matches the format that WritePng is given.
            image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
        }
        catch (System.Exception e)
        {
            ssLogger.LogError("decode image failed: " + e.Message);
            return null;
        }

        byte[] png;
        using (MemoryStream stream = new MemoryStream())
        {
            new ImageWriter().WritePng(image.Data, image.Width, image.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            png = stream.ToArray();
        }

        Texture2D tex = new Texture2D(image.Width, image.Height, TextureFormat.RGB24, false);
        if (!tex.LoadImage(png))
        {
            return null;
        }
        return tex;
    }
}
