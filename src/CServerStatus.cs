/// <summary>
/// 서버 상태 정보
/// </summary>
public class CServerStatus
{
    // 서버 버전
    public string version;

    // 점검 시작 시간
    public string stime;

    // 점검 종료 시간
    public string etime;
}
