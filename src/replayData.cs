/*
 * Records this rigidbody's position and rotation while the game records, and plays them back when
 * it replays. There are two tracks, one per ball of a frame. Samples are taken about every 0.04 s;
 * playback interpolates between neighbouring samples using the game's replayTime. StartReplay
 * resets the track before each ball, and EndPlay puts the body back at its last recorded pose with
 * its last velocities so physics can continue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class replayData : MonoBehaviour {
#region Data
	struct Props
	{
		public Vector3 	pos;	
		public Quaternion quat;
	}
	
	List<Props>[] 	m_props;
	bool[]			m_enableReplay;
	float 			m_time;
	float 			m_lastTime;
	float 			m_frequency;
	BowlingGame 	bowlingGame;
	#endregion
	
	Vector3 lastVel;
	Vector3 lastAngularVel;
	bool lastActive;
	float startTime;
	
	public bool enableReplay;
	
	int currentBallIndex = 0;
	
	Vector3 origPos;
	Quaternion origQuat;
	// Use this for initialization
	void Awake () 
	{
		// Index 0 holds the first ball's samples and index 1 the second ball's.
		m_props = new List<Props>[2];
		m_enableReplay = new bool[2];
		m_props[0] = new List<Props>();
		m_props[1] = new List<Props>();
		
		enableReplay = false;
		m_time = 0.0f;
		lastActive = true;
		
		// The sample interval in seconds, which is 25 samples per second.
		m_frequency = 0.04f;
		startTime = 0;	
		bowlingGame = GameObject.Find("Game").GetComponent<BowlingGame>();

		origPos = rigidbody.position;
		origQuat = rigidbody.rotation;
	}
	
	public void StartReplay(int ballIndex)
	{
		// Ball 0 clears both tracks, while ball 1 clears only its own, so the first ball's
		// recording survives for replay.
		m_props[1].Clear();
		if(ballIndex == 0)
		{
			m_props[0].Clear();
		}
		startTime = 0;
		m_time = 0;
		m_lastTime = 0;
		
		enableReplay = false;
		
		origPos = rigidbody.position;
		origQuat = rigidbody.rotation;
		
		currentBallIndex = ballIndex;
		
		// Remembers whether this object was active for the ball, so playback shows or hides it to
		// match.
		m_enableReplay[ballIndex] = this.gameObject.activeSelf;
	}
	
	public void BeginPlay(int ballIndex)
	{
		lastActive = this.gameObject.activeSelf;
	}
	
	public void EndPlay()
	{
		gameObject.SetActive(lastActive);
		rigidbody.isKinematic = false;
		
		if(m_props[currentBallIndex].Count > 0)
		{
			// Restores the final recorded pose and the velocities from the last recorded frame.
			rigidbody.position = m_props[currentBallIndex][m_props[currentBallIndex].Count - 1].pos;
			rigidbody.rotation = m_props[currentBallIndex][m_props[currentBallIndex].Count - 1].quat;
			
			rigidbody.velocity = lastVel;
			rigidbody.angularVelocity = lastAngularVel;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{	
		if(bowlingGame.isReplay)
		{
			if(m_props[bowlingGame.replayBallIndex].Count > 0)
			{
				this.gameObject.SetActive(m_enableReplay[bowlingGame.replayBallIndex]);
				
				float time = bowlingGame.replayTime - startTime;
				
				rigidbody.isKinematic = true;
				
				if(time < 0 || startTime < 0)
				{
					rigidbody.position = origPos;
					rigidbody.rotation = origQuat;
				}
				else
				{
					// Sample index and blend factor come from time / 0.04, e.g. time 0.1 gives
					// 2.5: index 2, next index 3, t = 0.5.
					int index = (int)(time / m_frequency);
					if(index > m_props[bowlingGame.replayBallIndex].Count - 1)
					{
						index = m_props[bowlingGame.replayBallIndex].Count - 1;
					}
					else if(index < 0)
					{
						index = 0;
					}
				
					int nextIndex = index + 1;
					
					// Reaching the last sample ends the replay through the game, but only when
					// this object was active at BeginPlay.
					if(nextIndex > m_props[bowlingGame.replayBallIndex].Count - 1)
					{
						nextIndex = m_props[bowlingGame.replayBallIndex].Count - 1;
						
						if(lastActive)
						{
							bowlingGame.SetReplay(false, 0);
						}
					}

					float t = (time / m_frequency) - (int)(time / m_frequency);
					
					rigidbody.position = Vector3.Lerp(m_props[bowlingGame.replayBallIndex][index].pos, m_props[bowlingGame.replayBallIndex][nextIndex].pos, t);		
					rigidbody.rotation = Quaternion.Slerp(m_props[bowlingGame.replayBallIndex][index].quat, m_props[bowlingGame.replayBallIndex][nextIndex].quat, t);
				}
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
		else if(bowlingGame.recordReplay)
		{
			bool isRec = false;
			// A sample is taken once at least one interval has passed since the previous sample.
			if(m_lastTime <= m_time - m_frequency)
			{
				m_lastTime = m_time;
				isRec = true;
			}

			if(isRec)
			{
				if(startTime < 0 && enableReplay)
				{
					startTime = m_time;
				}
			}
			
			if(isRec && startTime >= 0)
			{
				Props p = new Props();
				
				p.pos = rigidbody.position;
				p.quat = rigidbody.rotation;
				m_props[currentBallIndex].Add(p);
			}
			
			// Velocities are kept every recorded frame for EndPlay to restore.
			lastVel = rigidbody.velocity;
			lastAngularVel = rigidbody.angularVelocity;
			
			m_time += Time.deltaTime;
		}
	}
	
	private void CompressionData()
	{
		List<Props>[] props = new List<Props>[2];
		
		int[] firstIndex = new int[2];
		
		firstIndex[0] = -1;
		firstIndex[1] = -1;
		// compression and decompression data.
		for(int i = 0; i < 2; i++)
		{
			props[i] = new List<Props>();
			Vector3 lastPos = m_props[i][0].pos;
			Quaternion lastQuat = m_props[i][0].quat;
						
			for(int j = 1; j < m_props[i].Count; j++)
			{
				if(firstIndex[i] == -1)
				{
					if(!m_props[i][j].pos.Equals(lastPos) || !lastQuat.Equals(m_props[i][j].quat))
					{
						firstIndex[i] = j - 1;
						props[i].Add(m_props[i][j - 1]);
					}
				}
				
				if(firstIndex[i] >= 0)
				{
					props[i].Add(m_props[i][j]);
				}
			}
		}
	}
	
	private void DecompressionData()
	{
		List<Props>[] props = new List<Props>[2];
		
		int[] firstIndex = new int[2];
		
		firstIndex[0] = -1;
		firstIndex[1] = -1;
		
		// compression and decompression data.
		for(int i = 0; i < 2; i++)
		{
			props[i] = new List<Props>();
			for(int j = 0; j < firstIndex[i]; i++)
			{
				props[i].Add(m_props[i][0]);
			}
			
			for(int j = 0; j < m_props[i].Count; j++)
			{
				if(firstIndex[i] >= 0)
				{
					props[i].Add(m_props[i][j]);
				}
			}
		}
	}
}
