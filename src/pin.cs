/*
 * Models one bowling pin: Reset moves it to a grid slot offset from the row 0, column 0 pin, and
 * TestHit and IsSleep report whether it was knocked or has settled. Reset must run before TestHit,
 * since it sets the slide baseline.
 */
using UnityEngine;

public class pin : MonoBehaviour {

	private Vector3 origPos;
	private Quaternion origQuat;
	/// <summary>
	/// Shared by all pins and set only in the row 0, column 0 pin's Awake.
	/// </summary>
	private static Vector3 zeroOrigPos;
	
	public int row;
	public int column;
	
	private BowlingGame bowlingGame;
	public bool  isHit = false;
	
	void  Awake (){
		if (row == 0 && column == 0)
			zeroOrigPos = transform.localPosition;
		
		origQuat = rigidbody.rotation;
	}
	
	void Start (){
		bowlingGame = GameObject.Find("Game").GetComponent<BowlingGame>();
	}
	
	void Update (){
	}
	
	public void  SetEnable ( bool  enable  ){
		gameObject.SetActive(enable);
	}
	
	public void  Reset (){
		SetEnable(true);
		
		rigidbody.rotation = origQuat;
		
		if(row == 0 && column == 0){
			rigidbody.position = zeroOrigPos;
		}else{
			// Example: row 2, column 1 sits 0.1524 along x and 0.52705 along z from that pin.
			rigidbody.position = new Vector3(zeroOrigPos.x + column * 0.1524f, zeroOrigPos.y, zeroOrigPos.z + row * 0.263525f);
		}
		
		origPos = rigidbody.position;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		isHit = false;
	}
	
	public bool  TestHit (){
		// A pin reports a hit only once.
		if(isHit)
			return false;
			
	   var up = transform.TransformDirection (Vector3.up); 
		// A dot product below 0.9 means a tilt of more than about 26 degrees.
		if(Vector3.Dot (up, Vector3.up) < 0.9f){
			isHit = true;
			return true;
		}
		
		// Only horizontal drift counts.
		if((new Vector2(rigidbody.position.x, rigidbody.position.z) - new Vector2(origPos.x, origPos.z)).magnitude > 0.05){
			isHit = true;
			return true;
		}		
		
		return false;
	}
	
	public bool  IsSleep (){
		if(!gameObject.activeSelf)
			return true;
		
		if(TestHit())
			return true;
		
		if(rigidbody.velocity.magnitude < 0.1 && rigidbody.angularVelocity.magnitude < 0.1)
			return true;		
		
		if(rigidbody.position.y < -5f)
			return true;		

		return false;
	}
	
	void  OnCollisionEnter ( Collision   collision  ){
		// The hitPin flag lets only the first ball contact play a sound.
		if(!bowlingGame.hitPin && collision.gameObject == bowlingGame.ball){
			bowlingGame.hitPin = true;
			bowlingGame.audio.Stop();
			bowlingGame.audio.PlayOneShot(bowlingGame.pinHitSounds[Random.Range(0, bowlingGame.pinHitSounds.Length)]);
		}
			
		if(collision.rigidbody)
			GetComponent<replayData>().enableReplay = true;
	}
}
