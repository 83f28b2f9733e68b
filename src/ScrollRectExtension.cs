/*
 * Scrolls a ScrollRect so a given item comes into view by turning the item's local position into a
 * clamped normalizedPosition. Overloads take a Rect, a RectOffset, or the content's layout-group
 * padding as offsets, and all of them end in the float overload.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ScrollRectExtension
{
    public static void ScrollItemVisible( this ScrollRect self, RectTransform rectTransItem )
    {
        var verticalOrHorizontalLayoutGroup = self.content.GetComponent<HorizontalOrVerticalLayoutGroup>();

        RectOffset rectOffset;

        // Without a layout group on the content, zero offsets are used.
        if ( verticalOrHorizontalLayoutGroup == null )
            rectOffset = new RectOffset();
        else
            rectOffset = verticalOrHorizontalLayoutGroup.padding;

        self.ScrollItemVisible( rectTransItem, rectOffset );
    }

    public static void ScrollItemVisible( this ScrollRect self, RectTransform rectTransItem, Rect offsetRect )
    {
        // Each edge is cast to int, truncating toward zero.
        self.ScrollItemVisible( rectTransItem, ( int )offsetRect.xMin, ( int )offsetRect.yMin, ( int )offsetRect.xMax, ( int )offsetRect.yMax );
    }

    public static void ScrollItemVisible( this ScrollRect self, RectTransform rectTransItem, RectOffset offsetRect )
    {
        self.ScrollItemVisible( rectTransItem, offsetRect.left, offsetRect.top, offsetRect.right, offsetRect.bottom );
    }

    public static void ScrollItemVisible( this ScrollRect self, RectTransform rectTransItem, float offsetLeft, float offsetTop, float offsetRight, float offsetBottom )
    {
        var rectLocalTrans = ( self.transform as RectTransform );
        var curTrans = rectTransItem;
        Vector2 normalizedPosition;

        // x is computed only when the content is wider than the viewport, so the divisor is
        // positive.
        if ( 0 < self.content.rect.width - rectLocalTrans.rect.width )
        {
            // x is the item's x plus the left offset over the scrollable width, e.g.
            // (300+0)/(1000-400)=0.5. y is negated because items below the content's top have a
            // negative local y.
            normalizedPosition = new Vector2(
                ( ( curTrans.localPosition.x + offsetLeft ) / ( self.content.rect.width - rectLocalTrans.rect.width ) ),
                ( ( curTrans.localPosition.y * -1 ) / ( self.content.rect.height - rectLocalTrans.rect.height ) )
            );

            if ( normalizedPosition.x < 0f )
                normalizedPosition.x = 0f;

            if ( 1f < normalizedPosition.x )
                normalizedPosition.x = 1f;
        }
        else
        {
            normalizedPosition = new Vector2(
                0f,
                ( ( curTrans.localPosition.y * -1 ) / ( self.content.rect.height - rectLocalTrans.rect.height ) )
            );
        }

        // 高さが同じ(0割り)の場合も0にする
        if ( !( 0f <= normalizedPosition.y ) )
            normalizedPosition.y = 0f;

        // The negated test above also turns NaN from 0/0 into 0; here y is capped at 1.
        if ( 1f < normalizedPosition.y )
            normalizedPosition.y = 1f;

        self.normalizedPosition = normalizedPosition;
    }
}
