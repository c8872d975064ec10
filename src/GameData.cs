/// <summary>
/// 게임 데이터 정의
/// </summary>
public class GameData
{
	/// <summary>
	/// Bundles.Type: how CAssetControl.LoadCustomBundle loads a scene's bundle.
	/// </summary>
	public enum BUNDLE
	{
		COMMON				= 0,	// 오브젝트
		ATLAS				= 1,	// 아틀라스
		DEPEND				= 2,	// 의존 번들 전부
	}
}
