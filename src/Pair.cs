/*
 * An XML-serializable key/value pair of strings, stored as attributes.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Pair
{
	[XmlAttribute("key")]
    public string _key;
    [XmlAttribute("value")]
	public string _value;
}
