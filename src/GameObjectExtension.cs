/*
 * Applies a layer, a shared material or a colour to one object or to its whole hierarchy.
 * GetRenderers chooses between the object's own renderers and those of its children as well.
 */
using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// レイヤーを設定する（withChildrenなら子も全部）
    /// </summary>
    public static void SetLayer( this GameObject gameObject, int layer, bool withChildren )
    {
        gameObject.layer = layer;
        if( !withChildren )
        {
            return;
        }
        foreach( Transform child in gameObject.transform )
        {
            // Passing true here makes the recursion reach every depth, not just the direct
            // children.
            child.gameObject.SetLayer( layer, true );
        }
    }

    public static void SetSharedMaterial( this GameObject gameObject, Material material, bool withChildren )
    {
        foreach( Renderer renderer in GetRenderers( gameObject, withChildren ) )
        {
            renderer.sharedMaterial = material;
        }
    }

    public static void SetMaterialColor( this GameObject gameObject, Color color, bool withChildren )
    {
        foreach( Renderer renderer in GetRenderers( gameObject, withChildren ) )
        {
            // renderer.material makes a separate copy for this renderer, so the tint does not
            // reach other objects that share the asset.
            renderer.material.color = color;
        }
    }

    private static Renderer[] GetRenderers( GameObject gameObject, bool withChildren )
    {
        return withChildren ? gameObject.GetComponentsInChildren< Renderer >() : gameObject.GetComponents< Renderer >();
    }
}
