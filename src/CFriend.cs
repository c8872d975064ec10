using UnityEngine;
public class CFriend
{
	public byte Rank;                       // 계급
	public byte Age;						// 나이	
	public byte Color;						// 카드 색	
	public string Gender = string.Empty;	// 원본 성별
	public string About = string.Empty;		// 자기소개 글귀	
	/// <summary>
	/// Default nick until real data is filled in.
	/// </summary>
	public string Nick = "Empty";           // 이름 16바이트
	public int IconIndex = 101;				// 아이콘	

	public CFriend()
	{
	}

	public void OnDestroy()
	{
	}
}
