/*
 * Follows the player at depth -40 each frame and zooms the orthographic camera with the minus and
 * equals keys.
 */
using UnityEngine;

public class CamMove : MonoBehaviour
{
	public float speed = 5;
	public GameObject player;

	void Update()
	{
		transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -40);
		// The limit is checked before the step, so a size of 48 grows to 53.
		if (Input.GetKey(KeyCode.Minus) && GetComponent<Camera>().orthographicSize < 50)
		{
			GetComponent<Camera>().orthographicSize += 1 * speed;
		}
		if (Input.GetKey(KeyCode.Equals) && GetComponent<Camera>().orthographicSize > 10)
		{
			GetComponent<Camera>().orthographicSize -= 1 * speed;
		}
	}
}
