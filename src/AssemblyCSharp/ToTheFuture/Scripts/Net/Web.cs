/*
 * Wraps the game's HTTP calls as UnityWebRequest coroutines on a lazily created singleton. Init
 * must run before any coroutine, because it creates the ApiHelper that supplies every URL. Each
 * coroutine yields until Send completes, passes either a parsed result or a fallback to its
 * callback once, and then disposes the request. GetLocation also records the adcode in ApiHelper
 * and stores its first two characters in PlayerPrefs. SaveUser hands back the raw response text,
 * and ValidateCode hands back a RtnResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System.Text;
using LitJson;
using System;
using System.Security.Cryptography;
using VelnoLia.TunnelRush;
using AssemblyCSharp.ToTheFuture.Scripts.Utility;

namespace AssemblyCSharp.ToTheFuture.Scripts.Net
{
	public class Web
	{
		/// <summary>
		/// Null until Init runs, and every coroutine reads its URL from here.
		/// </summary>
		private ApiHelper  apiHelper;


		private static Web _instance = null;
		public Web()
		{
		}

		/// <summary>
		/// Created on first read and reused afterwards, so Init must be called on this same object
		/// before its coroutines start.
		/// </summary>
		public static Web Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Web();
				}

				return _instance;
			}
		}

		public void Init()
		{
			this.apiHelper = new ApiHelper ();
		}


		//获得地址，根据地址获得接口
		public IEnumerator GetLocation(Action<Users.Location> callback)
		{
			string url = this.apiHelper.GetGDMapUrl ();
			MyDebug.print ("Web GetLocation url = "+url);
			UnityWebRequest request = UnityWebRequest.Get (this.apiHelper.GetGDMapUrl ());
			// The enumerator has to be driven by StartCoroutine, and execution resumes here once
			// the request has finished.
			yield return request.Send ();
			if (request.error != null) 
			{
				MyDebug.print ("Web GetLocation is error : "+request.error);
				// On a request error the callback still gets a Location, built from fixed values,
				// and the same adcode bookkeeping as the success path runs.
				Users.Location location = new Users.Location ();
				location.status="1";
				location.info="OK";
				location.infocode="10000";
				location.province = "北京市";
				location.city = "北京市";
				location.adcode = "110000";
				location.rectangle = "116.0119343,39.66127144;116.7829835,40.2164962";

				this.apiHelper.SetAdcode (location.adcode);
				
				// Only the first two characters are stored under the "adcode" key; for example,
				// "110000" stores "11".
				PlayerPrefs.SetString("adcode",location.adcode.Substring(0,2));

				callback (location);
			} 
			else
			{
				string json_string = request.downloadHandler.text;
				MyDebug.print ("Web GetLocation is  : "+json_string);
				// A reply that could not place the address has no adcode: nothing is stored, and the
				// zone falls back as GetZone does for a missing code.
				Users.Location location = JsonUtility.FromJson<Users.Location> (json_string);

				if (!string.IsNullOrEmpty (location.adcode))
				{
					this.apiHelper.SetAdcode (location.adcode);
					
					PlayerPrefs.SetString("adcode",location.adcode.Substring(0,2));
				}
				
				callback (location);
			}
			request.Dispose ();
		}


		public IEnumerator SaveUser(string json,Action<string> callback)
		{
			string url = this.apiHelper.GetNewUserUrl ();

			// Sends the JSON string as a UTF-8 body with a JSON content type. The callback gets an
			// empty string on a request error and the unparsed response text otherwise.
			UnityWebRequest request = new UnityWebRequest (url, "POST");
			byte[] bodyRaw = Encoding.UTF8.GetBytes (json);
			request.uploadHandler   = new UploadHandlerRaw (bodyRaw);
			request.downloadHandler = new DownloadHandlerBuffer ();
			request.SetRequestHeader ("Content-Type", "application/json");

			yield return request.Send ();
			if (request.error != null) 
			{
				MyDebug.print ("Post saveuser error: " + request.error);
				callback (string.Empty);
			} 
			else
			{
				MyDebug.print ("Post saveuser response: " + request.downloadHandler.text);
				callback (request.downloadHandler.text);
			}
			request.Dispose ();
		}

		public IEnumerator ValidateCode(string json,Action<RtnResult> callback)
		{
			string url = this.apiHelper.GetValidateCodeUrl ();
			MyDebug.print ("ValidateCode url "+url);
			MyDebug.print ("ValidateCode json is "+json);

			UnityWebRequest request = new UnityWebRequest (url, "POST");
			byte[] bodyRaw = Encoding.UTF8.GetBytes (json);
			request.uploadHandler   = new UploadHandlerRaw (bodyRaw);
			request.downloadHandler = new DownloadHandlerBuffer ();
			request.SetRequestHeader ("Content-Type", "application/json");

			yield return request.Send ();

			// Starts blank so the error branch can fill in RtnResult's static defaults: status
			// "404" and the shared error message.
			RtnResult rr = new RtnResult ();

			if (request.error != null) 
			{
				rr.status = RtnResult.default_status;
				rr.message = RtnResult.default_message;
				MyDebug.print ("Post validatecode response: errro ");
				callback (rr);
			} 
			else
			{
				MyDebug.print ("Post validatecode response: " + request.downloadHandler.text);
				// Replaces rr with a new object parsed from the response text.
				rr = JsonUtility.FromJson<RtnResult> (request.downloadHandler.text);
				callback (rr);
			}
			request.Dispose ();
		}
		
		
		/// <summary>
		/// Gets the raw data.
		/// </summary>
		/// <returns>The raw data.</returns>
		/// <param name="json">Json.</param>
		private byte[] GetRawData(string json)
		{
			// Encodes the string as UTF-8 bytes for use as a raw request body.
			byte[] data = Encoding.UTF8.GetBytes (json);
			return data;
		}
		
		/// <summary>
		/// Gets the request.
		/// </summary>
		/// <returns>The request.</returns>
		/// <param name="url">URL.</param>
		/// <param name="rawData">Raw data.</param>
		private UnityWebRequest GetRequest(string url,byte[] rawData,string method)
		{
			// Builds the same request shape that SaveUser and ValidateCode assemble inline (raw
			// body, buffered response, JSON content type), but lets the caller choose the HTTP
			// method.
			UnityWebRequest request = new UnityWebRequest (url, method);
			request.uploadHandler = new UploadHandlerRaw (rawData);
			request.downloadHandler = new DownloadHandlerBuffer ();
			request.SetRequestHeader ("Content-Type", "application/json");
			return request;
		}
	}
}
