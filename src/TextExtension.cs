/*
 * Inserts line breaks into a UI Text string by character rules, then assigns it. Hyperlink tags
 * are first cut out and pushed onto a stack with their indices, so the per-character pass sees
 * only visible text. Each character is tested against the line-head rule and, if that does not
 * apply, the separation rule. The stacked pieces are then popped and reinserted at their recorded
 * indices.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class TextExtension
{
    /// <summary>
    /// A removed piece of text and the index where it was cut out and will be reinserted.
    /// </summary>
    public class EvacuationData
    {
        public int m_startIdx;
        public string m_text;
    }

    /// <summary>
    /// Characters that may not begin a line; the line-head rule places a break around a run of
    /// them.
    /// </summary>
    private static readonly string LINE_HEAD_WARPS = string.Empty;

    /// <summary>
    /// Characters after which a break is inserted, unless a line-head character follows.
    /// </summary>
    private static readonly string SEPARATION_WARPS = string.Empty;

    /// <summary>
    /// Only quoted http and https anchor openings are recognized; each one is cut through the
    /// following "\"&gt;".
    /// </summary>
    private static readonly string[] HYPER_LINK_STARTS =
    {
        "<a href=\"http://",
        "<a href=\"https://",
    };

    private const string HYPER_LINK_URL_END = "\">";
    private const string HYPER_LINK_END = "</a>";

    public static void SetTextWithEllipsis( this Text self, string value )
    {
        // Null or empty clears the text; otherwise Hyphenation does the work.
        if ( string.IsNullOrEmpty( value ) )
        {
            self.text = string.Empty;

            return;
        }

        self.Hyphenation( value );
    }

    public static void Hyphenation( this Text self, string text )
    {
        var evacuationTexts = new Stack<EvacuationData>();


        // ハイパーリンク書き換え
        if ( self.supportRichText )
            text = EvacuationHyperLink( text, evacuationTexts );

        // 1文字づつ改行処理
        for ( var i = 0; i < text.Length; ++i )
        {
            // The loop bound re-reads text.Length because inserted breaks make the text longer.
            var exeFlag = HyphenationLineHeadWarp( ref text, i, evacuationTexts );

            if ( !exeFlag )
                HyphenationSeparationWarp( ref text, i, evacuationTexts );
        }

        // 退避したハイパーリンクを書き戻す
        while ( 0 < evacuationTexts.Count )
        {
            var evacuationData = evacuationTexts.Pop();

            text = text.Insert( evacuationData.m_startIdx, evacuationData.m_text );
        }

        self.text = text;
    }

    /// <summary>ハイパーリンクを退避する</summary>
    private static string EvacuationHyperLink( string text, Stack<EvacuationData> evacuationTexts )
    {
        while ( true )
        {
            // int.MaxValue marks not found. Any miss ends the loop, and each pass removes one
            // opening tag, so the loop ends.
            var startIndex = GetHyperLinkStartIndex( text );

            if ( startIndex == int.MaxValue ) break;

            var urlEndIndex = GetHyperLinkURLEndIndex( text, startIndex );

            if ( urlEndIndex == int.MaxValue ) break;

            var endIndex = GetHyperLinkEndIndex( text, urlEndIndex );

            if ( endIndex == int.MaxValue ) break;

            // The closing tag is cut first because it lies after the opening tag, which keeps
            // startIndex valid. Popping in reverse restores the opening tag first, so endIndex is
            // valid again when the closing tag goes back.
            EvacuationText( ref text, endIndex, HYPER_LINK_END.Length, evacuationTexts );

            EvacuationText( ref text, startIndex, urlEndIndex - startIndex + HYPER_LINK_URL_END.Length, evacuationTexts );
        }

        return text;
    }

    /// <summary>ハイパーリンクの開始タグのIndexを取得する</summary>
    private static int GetHyperLinkStartIndex( string text )
    {
        // Returns the first pattern found in list order, not the earliest position in the text.
        foreach ( var hyperLink in HYPER_LINK_STARTS )
        {
            var index = text.IndexOf( hyperLink );

            if ( -1 != index )
                return index;
        }

        return int.MaxValue;
    }

    /// <summary>ハイパーリンクのURL部分のEndIndexを取得する</summary>
    private static int GetHyperLinkURLEndIndex( string text, int startIndex )
    {
        var urlEndIndex = text.IndexOf( HYPER_LINK_URL_END, startIndex );

        return -1 != urlEndIndex ? urlEndIndex : int.MaxValue;
    }

    /// <summary>ハイパーリンクの終了タグのIndexを取得する</summary>
    private static int GetHyperLinkEndIndex( string text, int startIndex )
    {
        var endIndex = text.IndexOf( HYPER_LINK_END, startIndex );

        return -1 != endIndex ? endIndex : int.MaxValue;
    }

    /// <summary>指定されたIndexから退避する</summary>
    private static void EvacuationText( ref string text, int startIndex, int length, Stack<EvacuationData> evacuationTexts )
    {
        evacuationTexts.Push( new EvacuationData
        {
            m_startIdx = startIndex,
            m_text = text.Substring( startIndex, length ),
        } );

        text = text.Remove( startIndex, length );
    }

    /// <summary>禁止文の行末処理</summary>
    private static bool HyphenationLineHeadWarp( ref string text, int startCharIndex, Stack<EvacuationData> evacuationTexts )
    {
        // 先頭行禁則じゃない
        if ( Array.IndexOf( LINE_HEAD_WARPS.ToArray(), text[ startCharIndex ] ) == -1 ) return false;

        // 前の文字は改行文字
        if ( 0 < startCharIndex && text[ startCharIndex - 1 ].ToString() == "\n" ) return false;

        // 退避数
        var evacuationCnt = evacuationTexts.Count;

        // 末尾の禁則文を退避
        for ( ; 0 <= startCharIndex && Array.IndexOf( LINE_HEAD_WARPS.ToArray(), text[ startCharIndex ] ) != -1; --startCharIndex )
        {
            // Walks backward over the run of line-head characters that ends at the current index,
            // pushing and removing each one; afterward startCharIndex is the character before the
            // run, or -1.
            evacuationTexts.Push( new EvacuationData { m_startIdx = startCharIndex, m_text = text.Substring( startCharIndex, 1 ) } );

            text = text.Remove( startCharIndex, 1 );
        }

        // 末尾の禁則文の前に改行文字を挿入
        if ( 0 < startCharIndex )
        {
            // With ']' as a line-head character, "AB]]" at index 3 loses both brackets to give
            // "AB", idx becomes 2, and the result is "AB\n". A separation character before
            // position idx moves the break one place earlier.
            var idx = startCharIndex;

            if ( Array.IndexOf( SEPARATION_WARPS.ToArray(), text[ idx - 1 ] ) != -1 ) --idx;

            // ハイフンは1つ退避しているので1つ進める
            ++idx;

            text = string.Concat( text.Substring( 0, idx ), "\n", text.Substring( idx ) );
        }

        // 退避物をスタックから取り出す
        EvacuationData evacuationText = null;

        // Only the entries this call pushed are popped, lowest index first; "AB\n" becomes "AB]\n"
        // and then "AB]]\n".
        while ( evacuationCnt < evacuationTexts.Count )
        {
            evacuationText = evacuationTexts.Pop();

            text = text.Insert( evacuationText.m_startIdx, evacuationText.m_text );
        }

        // evacuationText is the last entry popped. If a break now sits at its index, the break is
        // removed and the index moves back one. The entry is then pushed back onto the shared
        // stack, so Hyphenation's final loop also inserts it.
        if ( evacuationText != null && text[ evacuationText.m_startIdx ] == '\n' )
        {
            text = text.Remove( evacuationText.m_startIdx, 1 );
            --evacuationText.m_startIdx;
        }

        // 退避物を再度積む
        evacuationTexts.Push( evacuationText );

        // Returning true makes Hyphenation skip the separation rule at this index.
        return true;
    }

    /// <summary>区切り文の行末処理</summary>
    private static bool HyphenationSeparationWarp( ref string text, int startCharIndex, Stack<EvacuationData> evacuationTexts )
    {
        // 次の文字が区切り文でない
        if ( Array.IndexOf( SEPARATION_WARPS.ToArray(), text[ startCharIndex ] ) == -1 ) return false;

        // 次の文字が先頭行禁則文
        if ( startCharIndex + 1 < text.Length && Array.IndexOf( LINE_HEAD_WARPS.ToArray(), text[ startCharIndex + 1 ] ) != -1 ) return false;

        // Puts the break right after the separation character; the main loop's next index lands on
        // that break.
        text = string.Concat( text.Substring( 0, startCharIndex + 1 ), "\n", text.Substring( startCharIndex + 1 ) );

        return true;
    }
}
