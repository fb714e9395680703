/*
 * Changes one coordinate of a transform's world or local position, either by setting it or by
 * adding to it, and keeps the other coordinates. A position comes back by value as a struct, so
 * each helper builds a whole new Vector3 and assigns it.
 */
using UnityEngine;

/// <summary>
/// 座標の一軸だけを変える
/// </summary>
public static class TransformExtension
{
    public static void setPositionX( this Transform transform, float x )
    {
        transform.position = new Vector3( x, transform.position.y, transform.position.z );
    }

    public static void setPositionY( this Transform transform, float y )
    {
        transform.position = new Vector3( transform.position.x, y, transform.position.z );
    }

    public static void setLocalPositionX( this Transform transform, float x )
    {
        // Local means relative to the parent, so under a moved or scaled parent this differs from
        // setPositionX.
        transform.localPosition = new Vector3( x, transform.localPosition.y, transform.localPosition.z );
    }

    public static void setLocalPositionY( this Transform transform, float y )
    {
        transform.localPosition = new Vector3( transform.localPosition.x, y, transform.localPosition.z );
    }

    public static void addPositionY( this Transform transform, float y )
    {
        // Example: a world y of 1 becomes 3 after addPositionY(2), and x and z stay the same.
        transform.position += new Vector3( 0, y, 0 );
    }

    public static void addPositionZ( this Transform transform, float z )
    {
        transform.position += new Vector3( 0, 0, z );
    }

    public static void addLocalPositionX( this Transform transform, float x )
    {
        transform.localPosition += new Vector3( x, 0, 0 );
    }

    public static void addLocalPositionY( this Transform transform, float y )
    {
        transform.localPosition += new Vector3( 0, y, 0 );
    }
}
