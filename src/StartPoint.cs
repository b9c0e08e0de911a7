using UnityEngine;

public class StartPoint : MonoBehaviour
{
	
	static public StartPoint self = null;
	
	void Awake()
	{
		self = this;
	}

	// Use this for initialization
	void Start ()
	{
		self = this;
		GetComponent<MeshRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
