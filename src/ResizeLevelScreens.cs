/*
 * Attached to each level tile. Start makes sure level 1 is unlocked and colors the tile green if
 * its label number is within the saved levelCompleted count. It also scales the tile and its label
 * to the screen. LateUpdate loads the level on a touch only when the tile is green.
 */
using UnityEngine;

public class ResizeLevelScreens : MonoBehaviour
{
	private Communicator stats;

	void Start ()
	{

		// An unset key reads as 0, so on first run this stores 1 and the first level is always
		// playable.
		if (PlayerPrefs.GetInt ("levelCompleted") < 1)
		{
			PlayerPrefs.SetInt ("levelCompleted", 1);
			PlayerPrefs.Save ();
		}

		// The child label must hold an integer or Parse throws. For example, with levelCompleted
		// at 3, tiles labelled 1 to 3 turn green.
		if (int.Parse(transform.GetComponentInChildren<GUIText>().text) <= PlayerPrefs.GetInt ("levelCompleted"))
		{
			GetComponent<GUITexture>().color = Color.green;
		}

		stats = Communicator.GetInstance ();

		gameObject.GetComponent<GUITexture>().pixelInset = new Rect (0, 0, Screen.width / 15f, Screen.width / 15f);

		// A preset x offset of 10, 6 or 4 is replaced with a screen-scaled one. At a width of 960
		// these become 20, 12 and 8, with y at 20. Any other value is left unchanged.
		if (transform.GetChild (0).gameObject.GetComponent<GUIText>().pixelOffset.x == 10)
		{
			transform.GetChild (0).gameObject.GetComponent<GUIText>().pixelOffset = new Vector2 (Screen.width / 48f, Screen.width / 48f);
		}

		else if (transform.GetChild (0).gameObject.GetComponent<GUIText>().pixelOffset.x == 6)
		{
			transform.GetChild (0).gameObject.GetComponent<GUIText>().pixelOffset = new Vector2 (Screen.width / 80f, Screen.width / 48f);
		}

		else if (transform.GetChild (0).gameObject.GetComponent<GUIText>().pixelOffset.x == 4)
		{
			transform.GetChild (0).gameObject.GetComponent<GUIText>().pixelOffset = new Vector2 (Screen.width / 120f, Screen.width / 48f);
		}

		transform.GetChild (0).gameObject.GetComponent<GUIText>().fontSize = Mathf.RoundToInt (Screen.width / 60f);
	}

	void Update ()
	{
	
	}

	void LateUpdate()
	{
		if (Input.touchCount > 0)
		{
			if (GetComponent<GUITexture>().HitTest (Input.GetTouch (0).position))
			{
				if (Input.GetTouch (0).phase == TouchPhase.Began)
				{
					// Green doubles as the unlocked flag. The object's own name, not its label, is
					// parsed as the scene index to load.
					if (GetComponent<GUITexture>().color == Color.green)
					{
						Application.LoadLevel(int.Parse(gameObject.name));
					}
				}
			}
		}
	}

}
