/*
 * Plain data record for one shop item, filled by XmlSerializer from the element named in each
 * attribute. ItemData holds a list of these records and looks them up by _itemID.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Item
{
    [XmlElement( "id" )]
    public int _itemID;

    [XmlElement( "productId" )]
    public string _productID;

    [XmlElement( "name" )]
    public string _name;

    [XmlElement( "desc" )]
    public string _description;

    [XmlElement( "categoryId" )]
    public int _categoryID;

    [XmlElement( "purchasable" )]
    public bool _purchasable;

    [XmlElement( "cost" )]
    public float _cost;

    [XmlElement( "maxCount" )]
    public int _maxCount;

    [XmlElement( "resPath" )]
    public string _resPath;

    [XmlElement( "thumbnailPath" )]
    public string _thumbnailPath;

    /// <summary>
    /// Read as a params element holding param entries; ItemData.GetParam returns the value of the
    /// first matching key.
    /// </summary>
    [XmlArray( "params" )]
    [XmlArrayItem( "param" )]
    public Pair[] _params;

    /// <summary>
    /// Stays COIN when the XML has no currencyType element.
    /// </summary>
    [XmlElement( "currencyType" )]
    public int _currencyType = (int)CurrencyType.COIN;
}
