/// <summary>
/// 입력 처리. CClient calls Update every frame; each scene reads its own keys (Escape), so there is
/// nothing left to do here.
/// </summary>
public class CInput
{
	public void Update()
	{
	}
}
