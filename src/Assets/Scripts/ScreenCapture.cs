/*
 * Captures a rectangle of the rendered scene to a JPEG file and then calls a callback.
 * StartScreenShoot picks the rect, and StartScreenShootBase stores the callback and path in fields
 * and sizes the target. When the screen is wider or taller than 1024, it also clones every enabled
 * camera to render into a temporary RenderTexture. The ProcessScreenCapture coroutine then reads
 * the pixels, encodes across frames, writes the file and destroys the clones. All of this state
 * lives in instance fields, so a capture started before the previous one finishes overwrites them.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class ScreenCapture : MonoBehaviour
{
    public delegate void ScreenCaptureSuccessCallBack();

    public const int kRenderTextureWidth = 1024;

    public const int kRenderTextureHeight = 1024;

    private static ScreenCapture sInstance;

    private ScreenCaptureSuccessCallBack mCallback;

    private RenderTexture mRt;

    private Camera[] mCameraList;

    private string mFilePath;

    private int mTargetWidth;

    private int mTargetHeight;

    /// <summary>
    /// Creates a GameObject carrying this component on first access, giving the capture coroutine a
    /// MonoBehaviour host.
    /// </summary>
    public static ScreenCapture Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject kScreenCaptureGo = new GameObject("ScreenCapture");
                sInstance = kScreenCaptureGo.AddComponent<ScreenCapture>();
            }
            return sInstance;
        }
    }

    void StartScreenShootBase(ScreenCaptureSuccessCallBack callback, string filePath, Rect snapRect)
    {
        mCallback = callback;
        mFilePath = filePath;
        //计算渲染大小
        {
            // Caps the longer screen side at 1024 and scales the other side by the screen aspect
            // with integer division, so 1920x1080 gives 1024x576 and 800x600 stays 800x600.
            if (Screen.width > Screen.height)
            {
                mTargetWidth = Mathf.Min(Screen.width, kRenderTextureWidth);
                mTargetHeight = mTargetWidth * Screen.height / Screen.width;
            }
            else
            {
                mTargetHeight = Mathf.Min(Screen.height, kRenderTextureHeight);
                mTargetWidth = mTargetHeight * Screen.width / Screen.height;
            }
        }
        // 如果截屏区域必须要大于1024*1024
        bool bCompleteScreenShoot = false;
        // Offscreen rendering is used only when the screen exceeds 1024 in either dimension;
        // otherwise pixels are read straight from the screen, whose size then equals the target
        // size.
        if (bCompleteScreenShoot || Screen.width > kRenderTextureWidth || Screen.height > kRenderTextureHeight)
        {
            if (mRt == null)
            {
                mRt = RenderTexture.GetTemporary(mTargetWidth, mTargetHeight, 16, RenderTextureFormat.RGB565);
            }
            // Hacekd Camera
            Camera[] kAllCameras = Camera.allCameras;
            int iCount = kAllCameras.Length;
            // The array mirrors the indices of Camera.allCameras, so slots for null or disabled
            // cameras stay null and are skipped during cleanup.
            mCameraList = new Camera[iCount];
            for (int i = 0; i != iCount; ++i)
            {
                if (kAllCameras[i] != null && kAllCameras[i].enabled)
                {
                    GameObject kScreenCaptureGo = new GameObject("offlineCamera" + i);
                    Camera kCamera = kScreenCaptureGo.AddComponent<Camera>();
                    mCameraList[i] = kCamera;
                    // Each clone copies its source camera's settings and then sends its output
                    // into mRt.
                    kCamera.CopyFrom(kAllCameras[i]);
                    kCamera.targetTexture = mRt;
                }
            }
        }
        StartCoroutine(ProcessScreenCapture(snapRect));
    }

    public void StartScreenShoot(ScreenCaptureSuccessCallBack callback, string filePath, Rect snapRect)
    {
        StartScreenShootBase(callback, filePath, snapRect);
    }

    public void StartScreenShoot(ScreenCaptureSuccessCallBack callback, string filePath)
    {
        Rect kSnapRect = ScreenCaptureCenterRect.GetCaptureRect();
        StartScreenShootBase(callback, filePath, kSnapRect);
    }

    IEnumerator ProcessScreenCapture(Rect rc)
    {
        // The delay and the end-of-frame wait give the cloned cameras frames to render before
        // ReadPixels runs on a finished frame.
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForEndOfFrame();
		float time = Time.realtimeSinceStartup;
        // Setup Texture
        RenderTexture kOldTarget = RenderTexture.active;
        Rect kClampRc = new Rect();
        // Clamping to the target size and truncating to whole pixels cuts off any part of the rect
        // outside the image instead of reading out of range.
        kClampRc.xMin = (int)Mathf.Clamp(rc.xMin, 0, mTargetWidth);
        kClampRc.xMax = (int)Mathf.Clamp(rc.xMax, 0, mTargetWidth);
        if (mRt!=null)
        {
            RenderTexture.active = mRt;
            // Only Direct3D with a render texture uses y as given; every other case mirrors it
            // against the target height, so with height 576 and y from 100 to 300 the read covers
            // 276 to 476.
            if (SystemInfo.graphicsDeviceVersion.Contains("Direct3D"))
            {
                kClampRc.yMin = (int)Mathf.Clamp(rc.yMin, 0, mTargetHeight);
                kClampRc.yMax = (int)Mathf.Clamp(rc.yMax, 0, mTargetHeight);
            }
            else
            {
                kClampRc.yMin = mTargetHeight - ((int)Mathf.Clamp(rc.yMax, 0, mTargetHeight));
                kClampRc.yMax = mTargetHeight - ((int)Mathf.Clamp(rc.yMin, 0, mTargetHeight));
            }
        }
        else
        {
            kClampRc.yMin = mTargetHeight - ((int)Mathf.Clamp(rc.yMax, 0, mTargetHeight));
            kClampRc.yMax = mTargetHeight - ((int)Mathf.Clamp(rc.yMin, 0, mTargetHeight));
        }
        Texture2D tex = new Texture2D((int)kClampRc.width, (int)kClampRc.height, TextureFormat.RGB24, false);
        tex.ReadPixels(kClampRc, 0, 0);
        tex.Apply();
        ssLogger.Log("Read Pixel Time : " + (Time.realtimeSinceStartup - time));
        if (mRt != null)
        {
            // The previous render target is restored before the temporary texture is released, and
            // mRt is cleared so the next capture gets a new one.
            RenderTexture.active = kOldTarget;
            RenderTexture.ReleaseTemporary(mRt);
            mRt = null;
        }
        time = Time.realtimeSinceStartup;
        MenuLoading.Create(Localization.instance.Get("CreatingScreenShoot"));
        // Quality is 75, and the encoder is polled once per frame until isDone, which spreads
        // encoding across frames.
        JPGEncoder kEncoder = new JPGEncoder(tex, 75);
        while (!kEncoder.isDone)
        {
            yield return 0;
        }
        ssLogger.Log("Encode Time : " + (Time.realtimeSinceStartup - time));
        time = Time.realtimeSinceStartup;
        byte[] buffer = kEncoder.GetBytes();
        FileStream file = new FileStream(mFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        file.Write(buffer, 0, buffer.Length);
        file.Flush();
        file.Close();
        kEncoder = null;
        Destroy(tex);
        // The cloned cameras are detached from the texture, disabled and destroyed only after the
        // file is written.
        if ((mCameraList != null))
        {
            int iCount = mCameraList.Length;
            for (int i = 0; i != iCount; ++i)
            {
                if (mCameraList[i] != null)
                {
                    mCameraList[i].targetTexture = null;
                    mCameraList[i].enabled = false;
                    Destroy(mCameraList[i].gameObject);
                    mCameraList[i] = null;
                }
            }
        }
        ssLogger.Log("Output File Name = " + mFilePath + " Save File Time = " + (Time.realtimeSinceStartup - time));
        MenuLoading.ReleaseObject();
        // The callback runs last, after the loading menu is released, and it may be null.
        if (mCallback != null)
        {
            mCallback();
        }
    }
}
