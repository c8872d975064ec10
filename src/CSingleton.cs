/// <summary>
/// 일반 클래스 싱글톤: the instance is made on the first Instance call and kept from then on.
/// </summary>
public class CSingleton<T> where T : class, new()
{
	private static T m_pInstance = null;

	public static T Instance
	{
		get
		{
			if (m_pInstance == null)
			{
				m_pInstance = new T();
			}
			return m_pInstance;
		}
	}
}
