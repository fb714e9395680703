/*
 * Singleton that loads every GameObject under Resources/Images/Atlas and keys its UIAtlas by
 * object name. Callers can then swap a UISprite's image by sprite name, and the atlas that
 * contains that sprite is found automatically.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageManager : SingletonMonoBehaviour<ImageManager>
{
    public Dictionary< string, UIAtlas > _atlasDic = new Dictionary< string, UIAtlas >();

    void Awake()
    {
        if ( this != Instance )
        {
            Destroy( this );
            return;
        }
        //対象アトラスをロード
        foreach ( var atlas in Resources.LoadAll( "Images/Atlas" ) )
        {
            // Only GameObject assets are kept; other asset types in the folder are ignored.
            if ( atlas.GetType() == typeof( GameObject ) )
            {
                GameObject atlasObject = ( GameObject )atlas;
                _atlasDic[ atlasObject.name ] = atlasObject.GetComponent< UIAtlas >();
            }
        }
    }

    public void ChangeSprite( GameObject spriteObject, string spriteName )
    {
        // The object must have a UISprite. If no atlas contains the name, the atlas is set to
        // null.
        spriteObject.GetComponent< UISprite >().atlas = GetAtlasFromImageName( spriteName );
        spriteObject.GetComponent< UISprite >().spriteName = spriteName;
    }

    private UIAtlas GetAtlasFromImageName( string imageName )
    {
        UIAtlas returnAtlas = null;
        // Returns the first atlas, in dictionary enumeration order, that contains the sprite.
        // Returns null when none does.
        foreach ( KeyValuePair< string, UIAtlas > atlas in _atlasDic )
        {
            if ( atlas.Value.GetSprite( imageName ) != null )
            {
                returnAtlas = atlas.Value;
                break;
            }
        }
        return returnAtlas;
    }
}
