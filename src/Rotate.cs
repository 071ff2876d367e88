/*
 * Rotates this object every frame by rotationAxis times speed degrees in world space.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 rotationAxis = Vector3.up;
	public float speed = 2f;
	private Transform tr;

	public void Start () 
	{
		tr = GetComponent<Transform>();
	}

	public void Update () 
	{
		tr.Rotate ( rotationAxis*speed , Space.World );
	}
}
