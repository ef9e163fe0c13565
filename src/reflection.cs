using UnityEngine;

public class reflection : MonoBehaviour {

	public GameObject reflectionGameObject;
	public float reflectionPos;
	public float reflectionMinY;
		
	GameObject g;

	// Use this for initialization
	void Start () 
	{
		g = (GameObject)GameObject.Instantiate(reflectionGameObject);
		g.transform.parent = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.activeSelf)
		{
			Vector3 pos = gameObject.transform.localPosition;
			if(pos.y < reflectionMinY)
			{
				g.SetActive(false);
			}
			else
			{
				g.SetActive(true);
			}
		}
				
		g.transform.position = new Vector3(
			gameObject.transform.localPosition.x,
			reflectionPos - (gameObject.transform.localPosition.y - reflectionPos),
			gameObject.transform.localPosition.z);
		
		g.transform.up = new Vector3(gameObject.transform.up.x, -gameObject.transform.up.y, gameObject.transform.up.z);
	}
}
