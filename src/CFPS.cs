/*
 * Measures frames per second over a fixed interval when an owner calls Update once per frame. It
 * is not a MonoBehaviour, so Unity never calls Update itself. Each completed interval stores the
 * rate in FPS and a copy capped at 60 in LimitFPS. Turning FPSOn off freezes all counters.
 */
using UnityEngine;

public class CFPS 
{
	private		bool			m_bFPSOn					= true;

	private		float			m_fFPS						= 0.0f;
	private		float			m_fLimitFPS					= 0.0f;
	private		float			m_fFPSInterval				= 1.0f;
	private		float			m_fFPSDeltaTime				= 0.0f;
	private		int				m_iFrameCount				= 0;
	private		int				m_iFrameTotalCount			= 0;

	void Start ()
	{
		
	}
	
	public void Update () 
    {
		CalFPS();
	}

	private	void	CalFPS()
	{
		if( m_bFPSOn )
		{
			m_fFPSDeltaTime				+= Time.deltaTime;
			m_iFrameCount++;
			m_iFrameTotalCount++;
			// The rate uses the nominal interval, not the exact elapsed time: 61 frames counted
			// when the accumulated time first passes 1.0 gives FPS 61. Time past the interval is
			// dropped, and FPSInterval must be positive.
			if( m_fFPSDeltaTime > m_fFPSInterval )
			{
				m_fFPS					= m_iFrameCount * (1.0f / m_fFPSInterval);
				m_fFPSDeltaTime			= 0.0f;
				m_iFrameCount			= 0;

				LimitFPS				= ( m_fFPS > 60.0f ) ? 60.0f : m_fFPS;
			}
		}
	}



	// GET, SET
	public	bool		FPSOn
	{
		get
		{
			return m_bFPSOn;
		}
		set
		{
			m_bFPSOn					= value;
		}
	}
	
	public	float		FPS
	{
		get
		{
			return m_fFPS;
		}
		set
		{
			m_fFPS						= value;
		}
	}
	
	public	float		LimitFPS
	{
		get
		{
			return m_fLimitFPS;
		}
		set
		{
			m_fLimitFPS					= value;
		}
	}

	public	float		FPSInterval
	{
		get
		{
			return m_fFPSInterval;
		}
		set
		{
			m_fFPSInterval				= value;
		}
	}
	
	public	int			iFrameTotalCount
	{
		get
		{
			return m_iFrameTotalCount;
		}
		set
		{
			m_iFrameTotalCount			= value;
		}
	}
}
