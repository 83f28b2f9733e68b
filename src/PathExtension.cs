/*
 * Strips the extension from a path, keeping the directory and the last segment's text before its
 * first dot.
 */
using System;
using System.IO;

public class PathExtension
{
    public static string GetPathWithOutExtension( string path )
    {
        var basePathList = path.Split( Path.AltDirectorySeparatorChar );
        // Only '/' splits segments; a last segment "file.tar.gz" keeps "file".
        var subInfoList = basePathList[ basePathList.Length - 1 ].Split( '.' );

        return Path.GetDirectoryName( path ) + Path.AltDirectorySeparatorChar + subInfoList[ 0 ];
    }
}
