/*
 * Returns a capture rectangle. With an instance, Size and Offset, laid out on a 960×640 base, are
 * centred and scaled into a space whose longer side is capped at 1024. Without one, the rectangle
 * is the full screen. The last instance to wake is the one used.
 */
using UnityEngine;

public class ScreenCaptureCenterRect : MonoBehaviour {
	
	private const int kBaseScreenWidth = 960;
	private const int kBaseScreenHeight = 640;

	public Vector2 Size;
	public Vector2 Offset;
	
	static ScreenCaptureCenterRect sInstance;
	
	public static Rect GetCaptureRect() {
		
		if (sInstance) return sInstance.GetNormalRect();
		
		return new Rect(0, 0, Screen.width, Screen.height);
	}
	
	public ScreenCaptureCenterRect Instance {
		get {
			return sInstance;
		}
	}
	
	void Awake() {
		sInstance = this;
	}
	
	Rect GetNormalRect() {
		
		float	screenWidth, screenHeight;
		if (Screen.width > Screen.height)
		{
			screenWidth = Mathf.Min(Screen.width, 1024);
			screenHeight = screenWidth * Screen.height / Screen.width;
		}
		else
		{
			screenHeight = Mathf.Min(Screen.height, 1024);
			screenWidth = screenHeight * Screen.width / Screen.height;
		}
		// 前提是Ｕｉ是按照９６０，６４０进行处理的
		float scaleX = screenWidth/kBaseScreenWidth;
		float scaleY = screenHeight/kBaseScreenHeight;
		
		// 相当于防御类型的，拍照稍微偏离中间可以偏的距离
		float x = ((kBaseScreenWidth - Size.x)/2 + Offset.x) * scaleX;
		float y = ((kBaseScreenHeight - Size.y)/2 + Offset.y) * scaleY;
		
		float width = Size.x * scaleX;
		float height = Size.y * scaleY;
		
		return new Rect(x, y, width, height);
	}
}
