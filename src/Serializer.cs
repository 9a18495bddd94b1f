/*
 * Converts objects to Base64 text with BinaryFormatter and back again. Writing accepts any
 * serializable type. Reading binds every type named in the data through SavedTypesBinder, so types
 * outside its list are refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class Serializer : MonoBehaviour
{
	/// <summary>
	/// Reads back only the types the game saves; any other type named in the data is refused.
	/// </summary>
	private class SavedTypesBinder : SerializationBinder
	{
		/// <summary>
		/// The int comparer's runtime type is listed because a serialized Dictionary&lt;int,
		/// int&gt; names its comparer along with its entries.
		/// </summary>
		private static readonly Type[] SAVED_TYPES = {
			typeof(bool), typeof(int), typeof(float), typeof(List<string>), typeof(List<int>), typeof(EventTrackerSaveData),
			typeof(Dictionary<int, int>), typeof(KeyValuePair<int, int>), EqualityComparer<int>.Default.GetType()
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			// A type name that does not resolve gives null, which is not in the list, so it is
			// refused too.
			if (Array.IndexOf(SAVED_TYPES, type) < 0)
			{
				throw new SerializationException("Type not allowed in saved data: " + typeName);
			}
			return type;
		}
	}

	public static string ObjectToStr<T>(T _saveMe)
	{
		var formatter = new BinaryFormatter();
		var stream = new MemoryStream();
		formatter.Serialize(stream, _saveMe);
		return Convert.ToBase64String(stream.ToArray());
	}

	public static T StrToObject<T>(string _data) where T : class
	{
		if (!string.IsNullOrEmpty(_data))
		{
			var formatter = new BinaryFormatter();
			formatter.Binder = new SavedTypesBinder();
			try
			{
				var stream = new MemoryStream(Convert.FromBase64String(_data));
				// `as` yields null rather than throwing when the data holds an allowed type other
				// than T.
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
