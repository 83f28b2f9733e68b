/*
 * Changes only the alpha of an Image or RawImage tint, keeping its red, green and blue.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ImageExtensions
{
    public static void SetAlpha( this Image self, float alpha )
    {
        self.color = new Color( self.color.r, self.color.g, self.color.b, alpha );
    }

    public static void SetAlpha( this RawImage self, float alpha )
    {
        self.color = new Color( self.color.r, self.color.g, self.color.b, alpha );
    }
}
