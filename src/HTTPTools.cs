/*
 * Synchronous HTTP helpers that block until the whole response body has been read, then return
 * that body as a string.
 */
using UnityEngine;
using System.Net;
using System.Text;
using System;
using System.IO;

public class HTTPTools {

	public HTTPTools ()
	{
	}

	public static string HttpGet( string url ){
		
		HttpWebRequest r = WebRequest.Create( url ) as HttpWebRequest;
		using( HttpWebResponse x = r.GetResponse() as HttpWebResponse )
		{
			StreamReader sr = new StreamReader(x.GetResponseStream());
			return sr.ReadToEnd();
		}
	}
	
	
	/// <summary>
	/// Each name is appended raw and each value URL-escaped, and every pair is followed by "&amp;".
	/// For example, names {"a","b"} with values {"1","2"} give "a=1&amp;b=2&amp;". paramVal needs
	/// at least paramName.Length entries.
	/// </summary>
	public static string HttpPost( string url, string[] paramName, string[] paramVal ){
		HttpWebRequest req = WebRequest.Create(new Uri(url)) as HttpWebRequest;
		req.Method = "POST";
		req.ContentType = "application/x-www-form-urlencoded";

		// Build a string with all the params, properly encoded.

		StringBuilder	parameters = new StringBuilder();
		for( int i = 0; i < paramName.Length; i++ )
		{
			parameters.Append(paramName[i]);
			parameters.Append("=");
			parameters.Append( WWW.EscapeURL(paramVal[i] ) );
			parameters.Append("&");
		}

		// Encode the parameters as form data:
		byte[] formData = UTF8Encoding.UTF8.GetBytes(parameters.ToString());
		// ContentLength is the UTF-8 byte count, and the request stream is closed before
		// GetResponse reads the reply.
		req.ContentLength = formData.Length;
		
		// Send the request:
		using( Stream post = req.GetRequestStream() )
		{
			post.Write(formData, 0, formData.Length);
		}
		
		string result = null;
		// Pick up the response:
		using( HttpWebResponse resp = req.GetResponse() as HttpWebResponse )
		{
			StreamReader sr = new StreamReader(resp.GetResponseStream());
		
			result = sr.ReadToEnd();
		}
		
		return result;
	}
}
