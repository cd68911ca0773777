/*
 * Maps a stored two-character region code to one of four server zones and builds request URLs from
 * that zone's base address plus a fixed path suffix from NetConfig. The constructor fills both
 * lookup tables once from NetConfig arrays. Each URL getter then calls GetBaseUrl, which calls
 * GetZone, so the server is chosen from PlayerPrefs at every call. A separate getter builds the IP
 * lookup URL from NetConfig fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApiHelper
{
    public enum Zone
    {
        EAST,
        NORTH,
        WEST,
        SOUTH,
        OTHER
    }

    private Dictionary<string, Zone> adcodes;
    private Dictionary<Zone, string> baseapis;

    public string adcode = "32";

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so a code listed in two NetConfig arrays makes
    /// construction fail.
    /// </summary>
    public ApiHelper()
    {
        adcodes = new Dictionary<string, Zone>();
        for (int i = 0; i < NetConfig.east_adcodes.Length; ++i)
        {
            adcodes.Add(NetConfig.east_adcodes[i], Zone.EAST);
        }
        for (int i = 0; i < NetConfig.north_adcodes.Length; ++i)
        {
            adcodes.Add(NetConfig.north_adcodes[i], Zone.NORTH);
        }
        for (int i = 0; i < NetConfig.west_adcodes.Length; ++i)
        {
            adcodes.Add(NetConfig.west_adcodes[i], Zone.WEST);
        }
        for (int i = 0; i < NetConfig.south_adcodes.Length; ++i)
        {
            adcodes.Add(NetConfig.south_adcodes[i], Zone.SOUTH);
        }

        baseapis = new Dictionary<Zone, string>();
        baseapis.Add(Zone.EAST, NetConfig.base_apis[0]);
        baseapis.Add(Zone.NORTH, NetConfig.base_apis[1]);
        baseapis.Add(Zone.WEST, NetConfig.base_apis[2]);
        baseapis.Add(Zone.SOUTH, NetConfig.base_apis[3]);
        // OTHER shares the fourth base address with SOUTH, and base_apis needs at least four
        // entries.
        baseapis.Add(Zone.OTHER, NetConfig.base_apis[3]);
    }

    public void SetAdcode(string _adcode)
    {
        // Keeps the first two characters, so "320100" becomes "32"; a shorter or null input
        // throws.
        adcode = _adcode.Substring(0, 2);
    }

    public Zone GetZone()
    {
        Zone zone = Zone.SOUTH;
        // Only an exact two-character key matches. A missing key reads as empty and, like any
        // unlisted code, leaves the zone at SOUTH.
        string code = PlayerPrefs.GetString("adcode", string.Empty);

        MyDebug.print("current adcode is " + code);

        if (adcodes.ContainsKey(code))
        {
            zone = adcodes[code];
        }

        return zone;
    }

    public string GetGDMapUrl()
    {
        string str = NetConfig.GDMAP_BASE_URL + NetConfig.GDMAP_IP_KEY;
        str += NetConfig.GDMAP_IP.Equals(string.Empty) ? string.Empty : NetConfig.GDMAP_IP;
        return str;
    }

    private string GetBaseUrl()
    {
        Zone zone = GetZone();
        string str = NetConfig.base_apis[3];

        if (baseapis.ContainsKey(zone))
        {
            str = baseapis[zone];
        }

        return str;
    }

    public string GetUserUrl()
    {
        return GetBaseUrl() + NetConfig.SUFFIX_GET_USER;
    }

    public string GetNewUserUrl()
    {
        return GetBaseUrl() + NetConfig.SUFFIX_NEW_USER;
    }

    public string GetUpdateUserUrl()
    {
        return GetBaseUrl() + NetConfig.SUFFIX_UPDATE_USER;
    }

    public string GetDeleteUserUrl()
    {
        return GetBaseUrl() + NetConfig.SUFFIX_DELETE_USER;
    }

    public string GetValidateCodeUrl()
    {
        return GetBaseUrl() + NetConfig.SUFFIX_VALIDATE_CODE;
    }
}
