/*
 * Static catalog of items deserialized from an XML TextAsset under Resources. Load must run before
 * any lookup, since every getter reads mItemData. Lookups scan _items linearly for the first
 * matching _itemID. When no item matches, each getter returns its own sentinel: null,
 * Category.INVALID, -1 or a message string.
 */
using UnityEngine;
using System.Xml.Serialization;

using System.Collections.Generic;

using System.IO;

[XmlRoot( "ItemData" )]
public class ItemData
{
    public const int POWERUP_MAX_UPGRADE_COUNT = 3;

    private const string XML_PATH = "XML/ItemData";

    [XmlArray( "Items" )]
    [XmlArrayItem( "Item" )]
    public List< Item > _items;

    // Private members.
    private static ItemData mItemData;


    /// <summary>
    /// Replaces the whole catalog on each call. A missing resource makes xmlData null, and reading
    /// its text then throws.
    /// </summary>
    public static void Load()
    {
        // Create serializer.
        XmlSerializer serializer = new XmlSerializer( typeof( ItemData ) );

        // Load XML data.
        TextAsset xmlData = Resources.Load< TextAsset >( XML_PATH );

        // Initialize reader.
        StringReader reader = new StringReader( xmlData.text );

        mItemData = serializer.Deserialize( reader ) as ItemData;
    }


    public static Item GetItem( int itemID )
    {
        return mItemData._items.Find( x => x._itemID == itemID );
    }


    public static int GetCategory( int itemID )
    {
        Item item = mItemData._items.Find( x => x._itemID == itemID );
        if( item != null )
        {
            return item._categoryID;
        }

        return (int)Category.INVALID;
    }


    /// <summary>
    /// Returns -1 for an unknown item.
    /// </summary>
    public static float GetCost( int itemID )
    {
        Item item = mItemData._items.Find( x => x._itemID == itemID );
        if( item != null )
        {
            return item._cost;
        }

        return -1;
    }


    /// <summary>
    /// Returns null alike for an unknown item, an item without params or a missing key. With
    /// duplicate keys, the first in XML order wins.
    /// </summary>
    public static string GetParam( int itemID, string key )
    {
        Item item = mItemData._items.Find( x => x._itemID == itemID );
        if( item != null && item._params != null )
        {
            foreach( Pair pair in item._params )
            {
                if( pair._key == key )
                {
                    return pair._value;
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Returns -1 for an unknown item, as GetCost does.
    /// </summary>
    public static int GetMaxCount( int itemID )
    {
        Item item = mItemData._items.Find( x => x._itemID == itemID );
        if( item != null )
        {
            return item._maxCount;
        }

        return -1;
    }


    /// <summary>
    /// Returns a new filtered list in catalog order, empty when nothing matches. It is null only
    /// when the XML gave no Items element.
    /// </summary>
    public static List< Item > GetItemsByCategory( Category category )
    {
        if( mItemData._items != null )
        {
            var items = new List< Item >();
            for( int i = 0; i < mItemData._items.Count; i++ )
            {
                if( mItemData._items[ i ]._categoryID == (int)category )
                {
                    items.Add( mItemData._items[ i ] );
                }
            }

            return items;
        }

        return null;
    }


    /// <summary>
    /// Display labels for categories; any category not listed, such as INVALID, returns null.
    /// </summary>
    public static string GetCategoryName( Category category )
    {
        string categoryName = null;
        switch( category )
        {
        case Category.MODIFIER:
            categoryName = "Powerups";
            break;

        case Category.MODIFIER_UPGRADE:
            categoryName = "Upgrades";
            break;

        case Category.SUIT:
            categoryName = "Suits";
            break;

        case Category.JETPACK_TRAIL:
            categoryName = "Jetpack Trails";
            break;

        case Category.HAT:
            categoryName = "Hats";
            break;

        case Category.CAPE:
            categoryName = "Capes";
            break;

        case Category.FLAG:
            categoryName = "Flags";
            break;

        case Category.COIN:
            categoryName = "Coins";
            break;

        case Category.GEM:
            categoryName = "Gems";
            break;
        }

        return categoryName;
    }


    public static string GetResPath( int itemID )
    {
        Item item = mItemData._items.Find( x => x._itemID == itemID );
        if( item != null )
        {
            return item._resPath;
        }

        // Unknown items yield this message string instead of null.
        return "Invalid Item Id";
    }
}
