/*
 * Sets TextMeshPro text. Strings that contain the tags, line breaks, tabs or "*n*" matched by the
 * regex go through the text property, and all others go through SetText. A static list of texts
 * can have their meshes rebuilt and then be cleared.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using TMPro;

public static class TMP_TextExtension
{
	/// <summary>文字列から TMP が解釈する制御文字を検出します</summary>
	private static readonly Regex m_richTextTagRegex = new Regex( @"(\r|\r\n|\t|<size=([-\d.]+)%>|<size=([-\d.]+)em>|</size>|<i>|</i>|<b>|</b>|<color=([-\w#]+)>|</color>|\*n\*)", RegexOptions.Compiled );

	/// <summary>ReapplyText で再適用される TMPro.TMP_Text の集合を管理する</summary>
	private static readonly List<TMP_Text> m_textList = new List<TMP_Text>();

	/// <summary>安全に文字列を設定するための機能</summary>
	public static void SafeSetText( this TMP_Text self, string text )
	{
		if ( m_richTextTagRegex.Match( text ).Success )
		{
			self.text = text;
		}
		else
		{
			self.SetText( text );
		}
	}

	/// <summary>再適用する . TMP_Text がきまったら実行する</summary>
	private static void ReapplyText()
	{
			// Destroyed Unity objects compare equal to null, so they are skipped.
			foreach ( var n in m_textList.Where( n => n != null ) )
			{
				n.ForceMeshUpdate();
			}

			m_textList.Clear();
	}
}
