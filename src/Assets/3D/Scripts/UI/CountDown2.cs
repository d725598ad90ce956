/*
 * Shows an animated 3-2-1 countdown on a sprite and then destroys its own GameObject. Start picks
 * one of two named coroutines by m_Is3S and runs it through CoroutineManager. ClearCoroutine
 * cancels either one by the same string keys. Each step swaps the sprite, resizes it to the
 * sprite's native size with MakePixelPerfect, and pulses its scale up to 1.5 and back to one. The
 * plain variant disables the BoxCollider first and ends on a GO frame. The m_Is3S variant stops
 * after 1 and calls ssGame.Instance.PauseImmediatelly(false) before the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class CountDown2 : MonoBehaviour
{
	public UISprite sprite;
	public bool m_Is3S;

	// Use this for initialization
	private void Start()
	{
		// This path returns early, so the BoxCollider is left as it is.
		if (m_Is3S)
		{
			CoroutineManager.StartCoroutine(CountDownWithoutGo(), "CountDownWithoutGo");
			return;
		}
		gameObject.GetComponent<BoxCollider>().enabled = false;
		CoroutineManager.StartCoroutine(CountDown(), "CountDown");
	}

	/// <summary>
	/// Removes both keys because Start registers only one of them, chosen by m_Is3S.
	/// </summary>
	public void ClearCoroutine()
	{
		CoroutineManager.RemoveCoroutine("CountDown");
		CoroutineManager.RemoveCoroutine("CountDownWithoutGo");
	}

	private IEnumerator CountDown()
	{
		sprite.spriteName = "Num_3";
		sprite.MakePixelPerfect();
		// With ignoreTimeScale false, the NGUI tween advances with scaled time, so it follows
		// Time.timeScale.
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		sprite.spriteName = "Num_2";
		sprite.MakePixelPerfect();
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		sprite.spriteName = "Num_1";
		sprite.MakePixelPerfect();
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		sprite.spriteName = "Num_GO";
		sprite.MakePixelPerfect();
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		Destroy(gameObject);
	}

	private IEnumerator CountDownWithoutGo()
	{
		sprite.spriteName = "Num_3";
		sprite.MakePixelPerfect();
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		sprite.spriteName = "Num_2";
		sprite.MakePixelPerfect();
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		sprite.spriteName = "Num_1";
		sprite.MakePixelPerfect();
		TweenScale.Begin(gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f)).ignoreTimeScale = false;
		yield return 0.1f;
		TweenScale.Begin(gameObject, 0.1f, Vector3.one).ignoreTimeScale = false;
		yield return 0.8f;
		// Unpausing happens after the 1 step and before the object is removed.
		ssGame.Instance.PauseImmediatelly(false);
		Destroy(gameObject);
	}
}
