/*
 * Replays an explosion on every enable: restores full opacity, restarts the sprite animation, and
 * starts the fade after three frames' worth of time, for example 0.1 s at 30 frames per second.
 */
using UnityEngine;

public class BoomEffect : MonoBehaviour
{
	UISpriteAnimation anim;
	TweenAlpha alpha;
	private UISprite sprite;

	void Awake()
	{
		anim = GetComponent<UISpriteAnimation>();
		alpha = GetComponent<TweenAlpha>();
		sprite = GetComponent<UISprite>();
	}

	void OnEnable()
	{
		sprite.color = new Color(1, 1, 1, 1);
		anim.ResetToBeginning();
		anim.Play();
		alpha.ResetToBeginning();
		alpha.delay = 3f / anim.framesPerSecond;
		alpha.PlayForward();
	}
}
