/*
 * String helpers for rich-text color tags, conversion between snake, title and Pascal case,
 * fixed-size chunking, whitespace-aware appending and joining, full-width digit conversion,
 * byte-width padding under a code page, and cutting at a separator. Each method returns a new
 * string.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public static class StringExtension
{
	/// <summary>指定した色付きのリッチテキストを返します</summary>
	public static string Coloring( this string self, string color )
	{
		// Gives "<color=red>Hi</color>" for "Hi".Red().
		return string.Concat( "<color=", color, ">", self, "</color>" );
	}

	/// <summary>赤色のリッチテキストを返します</summary>
	public static string Red( this string self )
	{
		return self.Coloring( "red" );
	}

	/// <summary>緑色のリッチテキストを返します</summary>
	public static string Green( this string self )
	{
		return self.Coloring( "green" );
	}

	/// <summary>青色のリッチテキストを返します</summary>
	public static string Blue( this string self )
	{
		return self.Coloring( "Blue" );
	}

	/// <summary>黄色のリッチテキストを返します</summary>
	public static string Yellow( this string self )
	{
		return self.Coloring( "Yellow" );
	}

	/// <summary>橙色のリッチテキストを返します</summary>
	public static string Orange( this string self )
	{
		return self.Coloring( "Orange" );
	}

	/// <summary>紫色のリッチテキストを返します</summary>
	public static string Magenta( this string self )
	{
		return self.Coloring( "Magenta" );
	}

	/// <summary>水色のリッチテキストを返します</summary>
	public static string Cyan( this string self )
	{
		return self.Coloring( "Cyan" );
	}

	/// <summary>黄緑色のリッチテキストを返します</summary>
	public static string Lime( this string self )
	{
		return self.Coloring( "Lime" );
	}

	/// <summary>渡された文字列を Title case に変換します</summary>
	public static string ToTitleCase( this string self )
	{
		// Null and empty pass through unchanged; a single character is just uppercased.
		if ( self == null || self.Length == 0 ) { return self; }
		if ( self.Length == 1 ) { return self.ToUpper(); }

		string substring = self.Substring( 1 );
		var lowercaseArray = substring.ToLower();

		var retval = string.Empty;

		// The loop walks the lowercased tail. An underscore followed by another character is
		// dropped and that character is uppercased, so "hello_world" becomes "HelloWorld", while
		// "ab_" keeps its trailing underscore as "Ab_".
		for ( var i = 0; i < lowercaseArray.Length; ++i )
		{
			retval += ( i == 0 )	// first character
			? char.ToUpper( self[ i ] ) + lowercaseArray[ i ].ToString()
			: substring.Substring( i, 1 ) == "_" && i + 1 < substring.Length
				? substring.Substring( ++i, 1 ).ToUpper()	// Split by foreach
				: lowercaseArray[ i ].ToString();
		}

		return retval;
	}

	/// <summary>渡された文字列を Pascal Case の文字列に変換します</summary>
	public static string SnakeToPascalCase( this string self )
	{
		// ToTitleCase already drops underscores that come before a character; splitting and
		// appending removes any that are left, so "ab_" ends as "Ab".
		var camelCase = ToTitleCase( self );
		char[] splitter = { '_' };
		var camelList = camelCase.Split( splitter );

		StringBuilder sb = new StringBuilder();

		for ( var i = 0; i < camelList.Length; i++ )
		{
			sb.Append( camelList[ i ] );
		}

		return sb.ToString();
	}

	/// <summary>渡された文字列を Snake Case の文字列に変換します</summary>
	public static string PascalToSnakeCase( this string self )
	{
		// Adds an underscore before every uppercase letter except at the start, then lowercases
		// each piece: "HelloWorld" gives "hello_world" and "ID" gives "i_d".
		string camel = Regex.Replace( self, "(?<!^)(?=[A-Z])", "_" );
		char[] splitter = { '_' };
		var camelList = camel.Split( splitter );

		for ( var i = 0; i < camelList.Length; i++ )
		{
			camelList[ i ] = camelList[ i ].ToLower();
		}

		return string.Join( "_", camelList );
	}

	public static string[] SubstringAtCount( this string self, int charCount )
	{
		// The chunk count is the ceiling of Length/charCount; length 10 with charCount 4 gives
		// chunks of 4, 4 and 2. An empty string gives an empty array, and a charCount of 0 throws
		// DivideByZeroException.
		return Enumerable.Range( 0, ( self.Length / charCount ) + ( self.Length % charCount == 0 ? 0 : 1 ) )
		.Select( i =>
		{
			var rest = self.Length - i * charCount;
			return self.Substring( i * charCount, rest > charCount ? charCount : rest );
		} )
		.ToArray();
	}

	public static bool IsNullOrEmpty( this string self )
	{
		return string.IsNullOrEmpty( self );
	}

	public static bool IsNullOrWhiteSpace( this string self )
	{
		return string.IsNullOrWhiteSpace( self );
	}

	/// <summary>渡された文字列を追加します</summary>
	public static string Append( this string self, string str )
	{
		// A null, empty or whitespace-only self is replaced rather than extended, so "
		// ".Append("x") is "x". Assigning self changes only the local copy, so callers must use
		// the return value.
		if ( !self.IsNullOrWhiteSpace() )
		{
			return self += str;
		}

		return self = str;
	}

	/// <summary>整数を文字列に変換して追加します</summary>
	public static string Append( this string self, int integer )
	{
		if ( !self.IsNullOrWhiteSpace() )
		{
			return self += integer.ToString();
		}

		return self = integer.ToString();
	}

	/// <summary>オブジェクトを文字列に変換して追加します</summary>
	public static string Append( this string self, object obj )
	{
		if ( !self.IsNullOrWhiteSpace() )
		{
			// obj.ToString() is called directly, so a null obj throws.
			return self += obj.ToString();
		}

		return self = obj.ToString();
	}

	/// <summary>渡された文字列を繋げます</summary>
	public static string Concat( params string[] texts )
	{
		// A static method, called as StringExtension.Concat; because it goes through Append, a
		// whitespace-only leading piece is replaced by the next one.
		var retVal = string.Empty;

		foreach ( var text in texts )
		{
			retVal = retVal.Append( text );
		}

		return retVal;
	}

	public static string Combine( string separator, params string[] texts )
	{
		var retVal = string.Empty;

		foreach ( var text in texts )
		{
			// The separator is added only once something has been collected, so Combine(",", "",
			// "a", "b") gives "a,b".
			if ( retVal.Length > 0 )
				retVal = retVal.Append( separator );
			retVal = retVal.Append( text );
		}

		return retVal;
	}

	/// <summary>全角数字を半角数字に変換します</summary>
	public static string ToUpperNum( this string self )
	{
		// Shifts each full-width digit by its offset from '０' onto '0', so "１２" becomes "12".
		return Regex.Replace( self, "[０-９]", ( Match p ) => { return ( ( char )( p.Value[ 0 ] - '０' + '0' ) ).ToString(); } );
	}

	public static string PadLeftInBytes( this string self, int byteCount, int encodingCodePage )
	{
		// 文字列の長さ取得
		int length = string.IsNullOrEmpty( self ) ? 0 : self.Length;

		// 文字列のバイト数取得
		int byteLength = Encoding.GetEncoding( encodingCodePage ).GetByteCount( self );

		// 埋めるスペース数取得
		var paddingCount = ( byteCount - byteLength ) + length;
		// PadLeft takes a total width in characters. Adding the byte shortfall to the length lets
		// single-byte spaces fill up to byteCount: 3 characters in 6 bytes with byteCount 10 gives
		// width 7, or four spaces. A negative width is clamped to 0.
		paddingCount = paddingCount < 0 ? 0 : paddingCount;

		// 文字列作成
		return self.PadLeft( paddingCount );
	}

	public static string PadRightInBytes( this string self, int byteCount, int encodingCodePage )
	{
		// 文字列の長さ取得
		int length = string.IsNullOrEmpty( self ) ? 0 : self.Length;

		// 文字列のバイト数取得
		int byteLength = Encoding.GetEncoding( encodingCodePage ).GetByteCount( self );

		// 埋めるスペース数取得
		var paddingCount = ( byteCount - byteLength ) + length;
		// The same width rule as PadLeftInBytes, with the spaces added on the right.
		paddingCount = paddingCount < 0 ? 0 : paddingCount;

		// 文字列作成
		return self.PadRight( paddingCount );
	}

	/// <summary>指定された文字で文字列を前と後ろで分割します</summary>
	public static string SplitFirst( this string self, char separator )
	{
		// Returns the text before the first separator, or null if there is none; "a.b.c" with '.'
		// gives "a".
		for ( int i = 0; i < self.Length; ++i )
		{
			if ( self[ i ] == separator )
				return self.Substring( 0, i );
		}

		return null;
	}

	/// <summary>指定された文字で文字列を前と後ろで分割します</summary>
	public static string SplitLast( this string self, char separator )
	{
		// Scans from the end, so "a.b.c" with '.' gives "a.b"; null if the separator is absent.
		for ( int i = self.Length - 1; 0 <= i; --i )
		{
			if ( self[ i ] == separator )
				return self.Substring( 0, i );
		}

		return null;
	}
}
