/// <summary>
/// 주기 업데이트: IsNowUpdateTime is true once fUpdatePeriod seconds have passed since the last
/// time it was true. A period of 0 updates every frame; float.MaxValue never updates.
/// </summary>
public class CPeriodUpdate
{
	private float m_fUpdatePeriod;
	private float m_fLastUpdateTime = 0.0f;

	public CPeriodUpdate(float fUpdatePeriod)
	{
		m_fUpdatePeriod = fUpdatePeriod;
	}

	public bool IsNowUpdateTime(float fTime)
	{
		if (fTime - m_fLastUpdateTime < m_fUpdatePeriod)
		{
			return false;
		}

		m_fLastUpdateTime = fTime;
		return true;
	}
}
