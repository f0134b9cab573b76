using UnityEngine;

/// <summary>
/// 씬에 하나만 있는 컴포넌트. 없으면 찾아보고, 그래도 없으면 자기 이름의 오브젝트를 만들어 붙인다.
/// 씬이 바뀌어도 유지된다.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
					Object.DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}

	// 씬에 놓인 컴포넌트가 먼저 깨어나면 그것을 인스턴스로 쓴다
	protected virtual void Awake()
	{
		if (instance == null)
			instance = this as T;
	}
}
