/// <summary>
/// CWebManager 요청 진행 상태
/// </summary>
public enum e_WebStatus
{
	none,
	wwwrequest,
	notisdone,
	wwwerror,
	wwwisnull,
	wwwresponse,
	wwwcallback,
	wwwcomplete,
}
