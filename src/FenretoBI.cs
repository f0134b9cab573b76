/*
 * Plays the logo as a sprite flip-book in fixed steps and raises isEnd when it finishes; StartLogo
 * polls isEnd before fading the logo out through SetAlpha.
 */
using UnityEngine;

/// <summary>
/// 로고 애니메이션을 수행합니다.
/// </summary>
public class FenretoBI : MonoBehaviour {

	public UISprite m_sprite;
	public UISprite Sprite_BiText;
	public string[] m_spriteNames;
	public float[] m_playTime;
	public bool isEnd;	// 애니메이션 종료

	private float totalTime = 0;
	private int curIndex;
	public int maxIndex = 25;	//보여지는 마지막 인덱스


	private void Start() {
		m_sprite.spriteName = m_spriteNames[0];
	}

	private void FixedUpdate() {
		if (isEnd) {
			return;
		}

		totalTime += Time.deltaTime;

		if (curIndex >= maxIndex) {
			totalTime = 0;
			isEnd = true;
			return;
		}

		// One frame per 0.066 s, about 15 frames a second, so after 0.5 s the index is 7. Indexes
		// past the array end hold the last sprite, and play stops on the step after the index
		// reaches maxIndex.
		curIndex = ((int)(totalTime / 0.066f));
		if (curIndex < m_spriteNames.Length) {
			m_sprite.spriteName = m_spriteNames[curIndex];
		} else {
			m_sprite.spriteName = m_spriteNames[m_spriteNames.Length - 1];
		}
	}

	/// <summary>
	/// BI Alpha를 조절합니다.
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	public void SetAlpha(float alpha) {
		m_sprite.alpha = alpha;
		Sprite_BiText.alpha = alpha;
	}
}
