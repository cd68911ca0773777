/// <summary>
/// Reply from code validation, filled by JsonUtility in Web.ValidateCode. All values are strings,
/// and STATUS_OK is "0". On a failed request, Web copies in default_status ("404") and
/// default_message.
/// </summary>
public class RtnResult
{
	public string crystalAmount;
	public string acBallAmount;
	public string redBallAmount;
	public string boomBallAmount;
	public string spriBallAmount;
	public string movBallAmount;
	public static string STATUS_OK = "0";
	public static string STATUS_ERROR_404 = "404";

	public static string default_status = STATUS_ERROR_404;
	public static string default_message = LanguageManager.some_error;

	//返回值
	public string status;
	public string message;
}
