/*
 * Gives the object a random local rotation at Start, then moves it along its local axis at speed
 * units per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour 
{
	public bool gravity = false;
	public float speed = 30;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	private Vector3 dir;
	
	void Start() 
	{
		dir = new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f));
		// rotation masks which Euler angles get randomized; the default forward keeps only z.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	void Update() 
	{
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
