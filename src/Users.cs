/*
 * Takes a user record as JSON, fetches a location through Web.Instance, attaches it to the record
 * and uploads the result. The upload runs only while PlayerPrefs holds no "_id"; the id returned
 * by the save is then stored there, so later calls skip saving. The user field is replaced on each
 * call and shared with the callbacks.
 */
using System;
using AssemblyCSharp.ToTheFuture.Scripts.Net;
using UnityEngine;

public class Users : MonoBehaviour
{
    [Serializable]
    public class User
    {
        public string userId;
        public string userName;
        public string email;
        public string mobile;
        public string market;
        public Location location;
    }

    [Serializable]
    public class Location
    {
        public string status;
        public string info;
        public string infocode;
        public string province;
        public string city;
        public string adcode;
        public string rectangle;
    }

    private User user;
    private static Action<string> gs;

    private void Start() {
        user = new User();
    }

    // Update is called once per frame
    private void Update() {
    }

    public void GetUserInfoFromClient(string json){
        MyDebug.print("GetUserInfoFromClient json string = " + json );
        // Replaces the User created in Start; fields missing from the JSON stay null.
        user = JsonUtility.FromJson<User>(json);
        MyDebug.print("GetUserInfoFromClient current userid = " + user.userId );
        // The callback runs when the coroutine finishes, so user.location is set after this method
        // returns.
        StartCoroutine(Web.Instance.GetLocation(location => {
            user.location = location;
            string _id = PlayerPrefs.GetString("_id", string.Empty);
            MyDebug.print(" GetUserInfoFromClient _id is:" + _id);
            // Saving happens only while no id has been stored yet.
            if (_id.Equals(string.Empty)) {
                string ujson = JsonUtility.ToJson(user);
                MyDebug.print("ujson = " + ujson);
                SaveUser(ujson);
            } else {
                MyDebug.print("_id exists, dont need to save again");
            }
        }));

    }


    /// <summary>
    /// The callback stores the returned id under "_id", which stops GetUserInfoFromClient from
    /// saving again.
    /// </summary>
    private void SaveUser(string json){
        StartCoroutine(Web.Instance.SaveUser(json, _idstr => {
            MyDebug.print("the _id is : " + _idstr);
            PlayerPrefs.SetString("_id", _idstr);
        }));
    }
}
