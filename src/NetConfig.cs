/// <summary>
/// Holds the static endpoint settings that ApiHelper reads: path suffixes appended to a zone base
/// address, and the IP lookup base, key and optional IP. It also holds four arrays of two-character
/// codes that ApiHelper maps to zones, and the base addresses indexed 0 to 3 in EAST, NORTH, WEST,
/// SOUTH order.
/// </summary>
public class NetConfig
{
    public const string SUFFIX_GET_USER = "v1/getuser/";
    public const string SUFFIX_NEW_USER = "v1/newuser/";
    public const string SUFFIX_UPDATE_USER = "v1/updateuser/";
    public const string SUFFIX_DELETE_USER = "v1/deleteuser/";
    public const string SUFFIX_VALIDATE_CODE = "v1/validatecode/";

    public static string GDMAP_BASE_URL = "http://restapi.amap.com/v3/ip?key=";

    //高德api开发密钥
    public static string GDMAP_IP_KEY = "YOUR_AMAP_API_KEY";
    //公网ip，填充到高德地图的请求中，以帮助高德获取更正确的ip
    public static string GDMAP_IP = string.Empty;

    public static string[] east_adcodes = new string[]
    {
        "31","32","33","34","35","36","37","71"
    };

    public static string[] north_adcodes = new string[]
    {
        "11","12","13","14","15","21","22","23"
    };

    public static string[] west_adcodes = new string[]
    {
        "50","51","52","53","54","61","62","63","64","65"
    };

    public static string[] south_adcodes = new string[]
    {
        "41","42","43","44","45","46"
    };

    /// <summary>
    /// Each address ends in "/" because the suffixes start without one.
    /// </summary>
    public static string[] base_apis = new string[] {
        "https://eastapi.gameserver.example/",
        "https://northapi.gameserver.example/",
        "https://westapi.gameserver.example/",
        "https://southapi.gameserver.example/"
    };
}
