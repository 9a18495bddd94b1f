using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class Serializer : MonoBehaviour
{
	public static string ObjectToStr<T>(T _saveMe)
	{
		var formatter = new BinaryFormatter();
		var stream = new MemoryStream();
		formatter.Serialize(stream, _saveMe);
		return Convert.ToBase64String(stream.GetBuffer());
	}

	public static T StrToObject<T>(string _data) where T : class
	{
		if (!string.IsNullOrEmpty(_data))
		{
			var formatter = new BinaryFormatter();
			try
			{
				var stream = new MemoryStream(Convert.FromBase64String(_data));
				T _desired = formatter.Deserialize(stream) as T;
				return _desired;
			}
			catch(Exception e)
			{
				throw new Exception(e.Message);
			}
		}
		else
		{
			throw new Exception("_data is null or empty");
		}
	}
}
