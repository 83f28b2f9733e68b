/*
 * Object.Instantiate returns a new Texture object cloned from self.
 */
using UnityEngine;

public static class TextureExtension
{
    public static Texture Copy( this Texture self )
    {
        return Object.Instantiate( self );
    }
}
