/*
 * A coin driven by a state machine: it waits in ReadyToShot until an upward initial velocity is
 * set, then flies while spinning under an extra downward force, turning solid after 0.35 s so it
 * can land. Only ReadyToShot, Fly and Finish have per-frame behaviour, and exit and message
 * handlers do nothing. Collisions with objects tagged "Green" are counted, and from the fourth one
 * on the rigidbody is frozen.
 */
using System;
using UnityEngine;


public class GoldCoin : StateMachine<eGoldCoinState, eGoldCoinMessage> {

	/// <summary>
	/// Set from outside; a positive y launches the coin, and x and z are reapplied when it falls
	/// with no horizontal speed.
	/// </summary>
	public Vector3					m_InitVelocity = Vector3.zero;
	
	
	public Vector3					m_InitAngularVelocity = Vector3.zero;
	
	int								m_bounceCount = 0;


	// Use this for initialization
	void Start () {

		// Flat coin scale: z is a tenth of x and y.
		transform.localScale = new Vector3(0.003f,0.003f,0.0003f);

		Initialize(eGoldCoinState.ReadyToShot, false);	
		
		// Starts as a trigger so it passes through colliders at launch; Fly makes it solid after
		// 0.35 s.
		rigidbody.collider.isTrigger = true;
		transform.Rotate(0, UnityEngine.Random.Range (0f, 360.0f), 0, Space.Self);		
	}
	
	protected override void OnEnter(eGoldCoinState state)
    {
        switch (state)
        {
            case eGoldCoinState.ReadyToShot:				
				
                break;
			
			
			case eGoldCoinState.Fly:	
			
				
				rigidbody.velocity = m_InitVelocity;
				
				
				break;
		
			case eGoldCoinState.Rotate:	
			
				
				break;
            
			case eGoldCoinState.Finish:
			
				
				break;
        };
    }

    protected override void OnUpdate()
    {

        eGoldCoinState state = GetState();

        switch (state)
        {
            case eGoldCoinState.ReadyToShot:
				
				
				// Stays here until a caller sets an upward initial velocity.
				if(m_InitVelocity.y > 0)
            	{
	                SetState(eGoldCoinState.Fly);
    	        }
				
                break;
				
				

			case eGoldCoinState.Fly:
			
				
			// 코인 Y축  회전
			 
			 
                 transform.Rotate(0, 720 * Time.deltaTime, 0, Space.Self);
                
				
				
				// When descending with an x velocity of exactly 0, the initial x and z speeds are
				// restored and y is set to 0.
				if(rigidbody.velocity.y <= 0)
				{
					if(rigidbody.velocity.x == 0)
					{
						rigidbody.velocity = new Vector3( m_InitVelocity.x , 0 , m_InitVelocity.z );
					}
				}
				
				if(GetElapsedTimeInState() > 0.35f)
				{
					rigidbody.collider.isTrigger = false;
				}
				
				// Extra downward force scaled by frame time, applied every Fly frame; at 60 fps
				// that is -3 per frame.
				rigidbody.AddForce(0, -180 * Time.deltaTime, 0);
                
                break;
			
			case eGoldCoinState.Finish:

				  // Keeps the rigidbody asleep every frame while finished.
				  rigidbody.Sleep();  
				
                break;
        }
    }

    protected override void OnExit(eGoldCoinState state)
    {
        switch (state)
        {
            case eGoldCoinState.ReadyToShot:


                break;
			
			case eGoldCoinState.Fly:

                break;
				
			case eGoldCoinState.Finish:
			
                break;
			
			
        };
    }
    
	protected override void OnMessage(eGoldCoinMessage message)
    {
        switch (message)
        {
            case eGoldCoinMessage.Transit_ReadyToShot:

                
                break;

			case eGoldCoinMessage.Transit_Fly:
				
				
                break;
				
			case eGoldCoinMessage.Transit_Finish:
			
			    
				break;
		
				
			case eGoldCoinMessage.Transit_Rotate:
			
				
				break;
        }
    }
	
	void OnCollisionEnter( Collision col)
	{


		string targetName = col.gameObject.tag;
		
		if(targetName == "Green")
		{	
			
			// Counts 0, 1 and 2 pass, so the fourth contact with green (count 3) freezes all
			// motion and rotation.
			if(m_bounceCount > 2)						//  perfect 코인 통통 튀기지 않고 멈추던 버전
			{
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
			
			m_bounceCount++;

		}
		
		
	}
}
