/*
 * Sets a Rigidbody's position on any subset of axes; each partial setter reads the current
 * position for the axes it leaves alone and writes a whole new vector.
 */
using UnityEngine;

public static class RigidbodyExtensions
{
	public static void SetPosition( this Rigidbody self, float x, float y, float z )
	{
		self.position = new Vector3( x, y, z );
	}
	
	public static void SetPositionXY( this Rigidbody self, float x, float y )
	{
		self.SetPosition( x, y, self.position.z );
	}

	public static void SetPositionX( this Rigidbody self, float x )
	{
		self.SetPosition( x, self.position.y, self.position.z );
	}

	public static void SetPositionY( this Rigidbody self, float y )
	{
		self.SetPosition( self.position.x, y, self.position.z );
	}

	public static void SetPositionZ( this Rigidbody self, float z )
	{
		self.SetPosition( self.position.x, self.position.y, z );
	}
}
