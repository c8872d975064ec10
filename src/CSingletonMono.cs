using UnityEngine;

/// <summary>
/// MonoBehaviour 싱글톤. Instance is the component of type T in the scene, or null when there is
/// none; newInstance makes the component on a new GameObject that is kept between scenes.
/// </summary>
public class CSingletonMono<T> where T : MonoBehaviour
{
	private static T m_pInstance = null;

	public static T Instance
	{
		get
		{
			// 파괴된 컴포넌트도 null이므로 다시 찾는다.
			if (m_pInstance == null)
			{
				m_pInstance = Object.FindObjectOfType<T>();
			}
			return m_pInstance;
		}
	}

	public static T newInstance
	{
		get
		{
			GameObject go = new GameObject(typeof(T).Name);
			Object.DontDestroyOnLoad(go);
			m_pInstance = go.AddComponent<T>();
			return m_pInstance;
		}
	}
}
