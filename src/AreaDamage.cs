/*
 * When run, damages each active, grounded player strictly within DamageRadius, skipping
 * PlayerToAvoid's color, and pushes them horizontally away from this position.
 */
using UnityEngine;

public class AreaDamage : DelayedAction 
{	
	public cPlayer PlayerToAvoid;
	public float DamageRadius = 30f;
	
	public override void Execute ()
	{
		Vector3 Position = transform.position;
		
		foreach ( cPlayer player in cGame.Players )
		{
			if ( player.ColorIndex == PlayerToAvoid.ColorIndex || player.IsOnAir() )
				continue;

			if ( Vector3.Distance ( Position, player.mTransform.position ) < DamageRadius && player.gameObject.activeSelf )
			{
				// Dir
				Vector3 Dir = player.mTransform.position - Position;
				// Dropping y keeps the push direction flat, whatever the height difference.
				Dir.y = 0;
				
				// Damage
				player.ApplyDamage ( Dir.normalized, true, false, Vector3.zero );
			}
		}
	}
}
