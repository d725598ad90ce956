using UnityEngine;

/// <summary>
/// 下载的头像、广告图片是 BMP（以 "BM" 开头）时解析成 Texture2D；解码交给 StbImageSharp
/// </summary>
public static class BmpParser
{
    public static Texture2D ParseBmpDataToTexture2D(byte[] data)
    {
        if (data == null || data.Length < 2 || data[0] != 0x42 || data[1] != 0x4D)
        {
            return null;
        }
        return ImageDecoding.ToTexture(data);
    }
}
