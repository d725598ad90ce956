/*
 * Maps a folder and file name onto a path under Unity's persistent data directory and does small
 * synchronous file operations there: existence, read as bytes or UTF-8 text, write, delete and
 * write age. Every operation goes through FilePath, so a null or empty folder means the data
 * directory itself. Reads and the age check report a missing file as null or TimeSpan.MaxValue
 * instead of throwing. Only SaveFile catches exceptions.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏自己的文件 (下载的图片和配置, 截图, 标记文件) 存在可写的数据目录下
/// </summary>
public static class Utility
{
    public static string streamingAssetsPath
    {
        get { return Application.persistentDataPath; }
    }

    private static string FilePath(string folder, string name)
    {
        // A leading slash is trimmed because Path.Combine returns its second argument alone when
        // that argument is rooted, which would drop the data directory. With the trim, "/pics" and
        // "pics" both land in the same folder under the data directory.
        string dir = string.IsNullOrEmpty(folder) ? streamingAssetsPath : Path.Combine(streamingAssetsPath, folder.TrimStart('/'));
        return Path.Combine(dir, name);
    }

    public static bool Exist(string folder, string name)
    {
        return File.Exists(FilePath(folder, name));
    }

    public static byte[] ReadFile(string folder, string name)
    {
        string path = FilePath(folder, name);
        // Null, not an empty array, marks a missing file, so callers can tell it apart from an
        // empty file.
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }

    public static string ReadFileAsTxt(string folder, string name)
    {
        byte[] data = ReadFile(folder, name);
        if (data == null)
        {
            return null;
        }
        return System.Text.Encoding.UTF8.GetString(data);
    }

    public static bool SaveFile(string folder, string name, byte[] data)
    {
        try
        {
            string path = FilePath(folder, name);
            // Missing parent folders are created first, and an existing file is overwritten. Any
            // failure is logged with the file name and reported as false.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception e)
        {
            ssLogger.LogError("Utility.SaveFile " + name + ": " + e.Message);
            return false;
        }
    }

    public static void DeleteFile(string folder, string name)
    {
        string path = FilePath(folder, name);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    // 文件写入后过了多久; 没有这个文件时是最大值
    public static TimeSpan GetFileWriteAge(string folder, string name)
    {
        string path = FilePath(folder, name);
        // A missing file gets TimeSpan.MaxValue, so any "older than N" check treats it as stale.
        // Both times are local time.
        if (!File.Exists(path))
        {
            return TimeSpan.MaxValue;
        }
        return DateTime.Now - File.GetLastWriteTime(path);
    }

    // 崩溃时写下的 tomb 文件所在目录
    public static string GetAndroidTombPath()
    {
        // This only builds the path. The folder is not created here.
        return Path.Combine(streamingAssetsPath, "tombs");
    }

    // 网页 (公告, 活动) 交给系统打开
    public static void LaunchWebView(string url, int centerX, int centerY)
    {
        Application.OpenURL(url);
    }
}
