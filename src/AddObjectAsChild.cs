/*
 * Once the public start flag is set, this component makes a single pass on its next Update, in the
 * editor or in play. It deactivates each named object it can find, destroys the named ones, then
 * removes itself from its GameObject.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AddObjectAsChild : MonoBehaviour {
	private bool isDone = false;
	public bool start = false;

	public string [] ObjectsToDestroy;
	public string [] ObjectsToDisable;

	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!start)
		{
		return;
		}

		if (isDone)
		{
		return;
		}

		// Disabling runs before destroying. GameObject.Find only returns active objects, so a name
		// listed in both arrays is just deactivated and not destroyed.
		for(int i = 0; i < ObjectsToDisable.Length; i++)
		{
			if (GameObject.Find(ObjectsToDisable[i]) != null)
			{
				GameObject.Find(ObjectsToDisable[i]).SetActive (false);
			}
		}

		for(int i = 0; i < ObjectsToDestroy.Length; i++)
		{
			if (GameObject.Find(ObjectsToDestroy[i]) != null)
			{
				DestroyImmediate(GameObject.Find(ObjectsToDestroy[i]));
			}
		}

		isDone = true;
		DestroyImmediate (gameObject.GetComponent<AddObjectAsChild>());
	}
}
