/*
 * Drives the main camera with animations tied to this object, using either a USSequencer prefab
 * chosen by an eAnimation value or a group of clips from the camera's own Animation component
 * played in turn. Start groups the camera's clip names by eAnimation. PlaySequencer parents the
 * camera here and starts a sequence or the group's current clip. Update advances through the group
 * each frame, or tears down a finished sequence, and clears the parent of CameraManager's
 * transform at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class CharacterSequencer : MonoBehaviour {

    public GameObject[] animationSequencer;
    int currentAniIndex = 0;
    int aniCount = 0;

    Shared.eAnimation currentEnum = eAnimation.MAX;
    USSequencer m_sequencer;
    Animation m_animation;
    bool isSequencer;

    Dictionary<eAnimation, List<string>> m_animations = new Dictionary<eAnimation,List<string>>();
    
	// Use this for initialization
	void Start () {
        // When the main camera has no Animation component, the clip table stays empty and
        // PlaySequencer can only play sequencer prefabs.
        if(Camera.main != null && Camera.main.animation != null)
        {
            Dictionary<string, eAnimation> animationByClip = new Dictionary<string, eAnimation>();
            m_animation = Camera.main.animation;
            eAnimation ea;
            foreach (AnimationState state in m_animation)
            {
                //캐릭터별 애니만 보유
                if (gameObject.name.ToLower().Contains("arang"))
                {
                    if (state.name[0].Equals('b'))
                        continue;
                }
                else
                {
                    if (state.name[0].Equals('g'))
                        continue;
                }
                // Clips without _SOCIAL_ or _CEREMONY_ in their names are grouped under
                // eAnimation.MAX.
                ea = ToAnimationState(state.name);
                animationByClip.Add(state.name, ea);
            }

            var enumtor = animationByClip.GetEnumerator();
            while(enumtor.MoveNext())
            {
                if (m_animations.ContainsKey(enumtor.Current.Value))
                {
                    if(!m_animations[enumtor.Current.Value].Contains(enumtor.Current.Key))
                        m_animations[enumtor.Current.Value].Add(enumtor.Current.Key);
                }
                else
                {
                    List<string> clipNames = new List<string>();
                    clipNames.Add(enumtor.Current.Key);
                    m_animations.Add(enumtor.Current.Value, clipNames);
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        // A finished sequence is torn down first; clip groups only advance when no sequence was
        // the last thing started, since isSequencer stays true until a clip is played.
        if (CameraManager.instance == null)
        {
            return;
        }
        //재생 중인 시퀀서 종료 시
        if (m_sequencer != null && !m_sequencer.IsPlaying)
        {
            CameraManager.instance.transform.parent = null;
            m_animation.Stop();
            GameObject.Destroy(m_sequencer.gameObject);
            m_sequencer = null;
        }
        //일반 애니메이션 종료 시
        else if (m_animation && !m_animation.isPlaying && !isSequencer)
        {
            if (currentEnum == eAnimation.MAX)
            {
                m_animation.Stop();
                CameraManager.instance.transform.parent = null;
                return;
            }
            // Moves to the next clip of the group; past the last one, playback resets to MAX.
            // Example: a group of 3 clips plays indices 0, 1 and 2, then stops.
            currentAniIndex++;
            if (currentAniIndex >= aniCount)
            {
                currentAniIndex = 0;
                currentEnum = eAnimation.LOBBY_IDLE_1;
                aniCount = 0;
                currentEnum = eAnimation.MAX;
                m_animation.Stop();
                CameraManager.instance.transform.parent = null;
            }
            else
            {
                PlaySequencer(currentEnum);
            }
        }
	}

    /// <summary>
    /// Enum Num 순서대로 애니메이션 재생
    /// </summary>
    /// <param name="ani"></param>
    public void PlaySequencer(eAnimation ani)
    {
        // The camera is parented even when ani has neither a prefab nor a clip group, in which
        // case nothing plays and it stays attached.
        Camera.main.transform.parent = transform;
        
        //이전 시퀀스 재생 중이면
        if (m_sequencer != null)
        {
            m_sequencer.Stop();
            GameObject.Destroy(m_sequencer.gameObject);
            m_sequencer = null;
        }
        //새로 재생
        if ((int)ani < animationSequencer.Length && animationSequencer[(int)ani] != null)
        {
            GameObject sequencerObject = Instantiate(animationSequencer[(int)ani]) as GameObject;
            m_sequencer = sequencerObject.GetComponent<USSequencer>();
            for (int i = 0; i < m_sequencer.TimelineContainerCount; i++)
            {
                USTimelineContainer container = m_sequencer.TimelineContainers[i];
                if (container.Index != -1)
                {
                    container.AffectedObject = Camera.main.transform;
                }
            }
            isSequencer = true;
            m_sequencer.Play();
        }
        else if (m_animations.Count > 0 && m_animations.ContainsKey(ani))
        {
            if (currentEnum != ani)
                currentAniIndex = 0;
            currentEnum = ani;
            aniCount = m_animations[ani].Count;
            // currentAniIndex is only reset when the group changes, so calling this again in the middle of a group
            // continues from the current clip.
            if (currentAniIndex < aniCount)
            {
                isSequencer = false;
                // Rewinding and WrapMode.Once make the clip stop at its end, so isPlaying turns
                // false and Update moves on.
                m_animation.Rewind();
                m_animation.wrapMode = WrapMode.Once;
                m_animation.Play(m_animations[ani][currentAniIndex]);
            }
        }
    }

    public void CurrentAnimationStop()
    {
        // Stops only the clip animation; a running sequencer is left playing.
        if (m_animation != null)
        {
            m_animation.Stop();
            CameraManager.instance.transform.parent = null;
        }
    }

    /// <summary>
    /// 플레이 중인 애니메이션 출력이 끝나는데 걸리는 시간 반환
    /// </summary>
    /// <returns></returns>
    public float GetCurrentAnimationTime()
    {
        // Returns the full length of the first playing state, not the remaining time, falling back
        // to the default clip's length, or 0 without an Animation.
        if(m_animation != null)
        {
            foreach (AnimationState state in m_animation)
            {
                if (m_animation.IsPlaying(state.name))
                    return state.length;
            }
            if (m_animation.clip != null)
                return m_animation.clip.length;
        }
        return 0.0f;
    }

    /// <summary>
    /// Animation clip 이름을 Enum으로 변환
    /// </summary>
    /// <param name="aniName"></param>
    /// <returns></returns>
    Shared.eAnimation ToAnimationState(string aniName)
    {
        if (aniName.Contains("_SOCIAL_") || aniName.Contains("_CEREMONY_"))
        {
            // Drops the first five characters and parses the rest as an eAnimation member name;
            // Enum.Parse throws if it does not match one.
            return (Shared.eAnimation)System.Enum.Parse(typeof(Shared.eAnimation), aniName.Substring(5));
        }
        return Shared.eAnimation.MAX;
    }
}
