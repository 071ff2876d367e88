/*
 * Keeps a list of inactive Transforms for reuse. AddObjects fills it with deactivated copies, and
 * Instantiate activates and hands out a random pooled one, or clones the given object when the
 * list is empty. Destroy deactivates an object and puts it back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PoolingManager {

		private List<Transform> availableObjects;

		public PoolingManager ()
		{
				availableObjects = new List<Transform>();
		}


		public virtual void AddObjects ( Transform[] balls, int[] count )
		{
				for ( var x = 0; x < balls.Length; x ++ )
				{
						// count needs at least as many entries as balls.
						for ( var y = 0; y < count [ x ]; y ++ )
						{
								var newObj = UnityEngine.Object.Instantiate ( balls[x] );
								newObj.name = String.Empty + newObj.GetInstanceID ();
								availableObjects.Add ( newObj );
								newObj.gameObject.SetActiveRecursively ( false );
						}
				}
		}


		public virtual Transform Instantiate ( Transform obj )
		{
				if ( availableObjects.Count > 0 )
				{
						// The pick ignores obj, so any pooled kind may come back.
						var objNumber = UnityEngine.Random.Range ( 0, availableObjects.Count );
						var pooledObj = availableObjects [ objNumber ];
						availableObjects.Remove ( pooledObj );
						pooledObj.gameObject.SetActiveRecursively ( true );
						return pooledObj;
				}
		
				// Named by instance ID like the pooled copies.
				var newObj = UnityEngine.Object.Instantiate ( obj );
				newObj.name = String.Empty + newObj.GetInstanceID ();
				return newObj;
		}


		public virtual void Destroy ( Transform obj )
		{
				obj.gameObject.SetActiveRecursively ( false );
				availableObjects.Add ( obj );
		}
}
