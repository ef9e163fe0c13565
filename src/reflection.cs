/*
 * Keeps a mirrored copy of a template object under this object, reflected across the horizontal
 * plane at reflectionPos, and hides it while this object is below reflectionMinY.
 */
using UnityEngine;

public class reflection : MonoBehaviour {

	public GameObject reflectionGameObject;
	public float reflectionPos;
	public float reflectionMinY;
		
	GameObject reflectionCopy;

	// Use this for initialization
	void Start () 
	{
		reflectionCopy = (GameObject)GameObject.Instantiate(reflectionGameObject);
		reflectionCopy.transform.parent = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.activeSelf)
		{
			Vector3 pos = gameObject.transform.localPosition;
			if(pos.y < reflectionMinY)
			{
				reflectionCopy.SetActive(false);
			}
			else
			{
				reflectionCopy.SetActive(true);
			}
		}
				
		// Mirrors the height across reflectionPos, e.g. with reflectionPos 0 a local y of 2 places
		// the copy at -2. The local position is used as a world position.
		reflectionCopy.transform.position = new Vector3(
			gameObject.transform.localPosition.x,
			reflectionPos - (gameObject.transform.localPosition.y - reflectionPos),
			gameObject.transform.localPosition.z);
		
		// Flips the up vector vertically, turning the copy upside down.
		reflectionCopy.transform.up = new Vector3(gameObject.transform.up.x, -gameObject.transform.up.y, gameObject.transform.up.z);
	}
}
