using UnityEngine;

public static class TextureExtension
{
    public static Texture Copy( this Texture self )
    {
        var texture = Object.Instantiate( self );

        return texture;
    }
}
