/// <summary>
/// Holds the server addresses and shared values that the game reads. Each server URL is built from
/// BASE_URL once, when the class is first used, so assigning BASE_URL later leaves them unchanged.
/// </summary>
public static class gConstants
{
	public static string BASE_URL = "http://gameserver.example/cp_v3/cp_gs/index.php";
	public static string SERVER_URL_USER = BASE_URL + "/us/";
	public static string SERVER_URL_IAP = BASE_URL + "/iap/ins_iap";
	public static string SERVER_URL_IAP_SUBMISSION = BASE_URL + "/iap/credit_transaction";
	public static string SEND_DEVICE_TOKEN_URL = BASE_URL + "/notificationsetting/save_device_token";

	/// <summary>
	/// 1 is live, 2 is staging.
	/// </summary>
	public static int BUILD_ENVIRONMENT_ID = 1;

	public const string MD5_KEY = "YOUR_MD5_KEY";
	public const string UNKNOWN = "unknown";

	/// <summary>
	/// No value has an explicit number, so each code is its position, from 0 for
	/// InvalidServerResponseGetXp.
	/// </summary>
	public enum ErrorCodes
	{
		InvalidServerResponseGetXp,
		ParseExceptionInServerResponseGetXp,
		ErrorInServerResponseGetState,
		ParseExceptionInServerResponseGetState,
		ErrorServerLoadStateNull,
		ErrorServerLoadStateXpLessThanTwo,
		ErrorSetStateResponseParsing,
		ErrorSetStateCreate,
		ErrorSetStateUpdate,
		ErrorSetIAPData,
		DeviceTokenExceptionError,
		IAPExceptionError,
		InAppNullExceptionError
	}
}
