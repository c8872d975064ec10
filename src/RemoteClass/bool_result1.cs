/// <summary>
/// Result codes of the login and user create answers.
/// </summary>
public enum bool_result1
{
	fail = 0,
	success = 1,
	already_exist = 2,
}
