using UnityEngine;

public class CheckDescriptor : MonoBehaviour
{
	public GameObject obj;

	// Use this for initialization
	void Awake ()
	{
		// Hidden in both Awake and Start so the panel starts closed.
		obj.SetActive(false);	
	}

	void Start()
	{
		obj.SetActive(false);	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void DescriptorEnable()
	{
		obj.SetActive(true);
	}

	public void Reset()
	{
		obj.SetActive(false);
	}
}
