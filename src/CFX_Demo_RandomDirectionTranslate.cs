/*
 * Moves the object every frame along a direction fixed at Start, and optionally also drifts it by
 * Physics.gravity each frame.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour 
{
	public bool gravity = false;
	public float speed = 30;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	private Vector3 dir;
	
	void Start() 
	{
		dir = new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f)).normalized;
		// Scaling by axis zeroes the masked components, so axis (0,0,1) keeps only z; baseDir is
		// added afterwards, so dir need not stay unit length.
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update() 
	{
		transform.Translate(dir * speed * Time.deltaTime);
		if(gravity)
			transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
