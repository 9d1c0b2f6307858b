/*
 * Drives one paddle each frame in one of three modes: aiMove steers a computer paddle, moveAndHit
 * reads the first human's keys and lower-screen touches, and moveAndHitSide2 reads the second
 * human's keys and upper-screen touches. Each mode first restores energy, derives a speed cap from
 * the energy ratio, moves the paddle, drains energy if it moved, and finally sets spinVal. spinVal
 * comes from spinCalcObject, a hidden object accelerated in step with the paddle. aiBallHit turns
 * spinVal into the ball's sideways acceleration and writes a launch velocity to the ball's
 * rigidbody. Serve flags, bounds and the ball are shared with the GameScript2 instance.
 */
using UnityEngine;

public class PaddleWrapper: MGameObject{
	
	/// <summary>
	/// Every per-frame method, getEnergyRat and reset read this without a null check, so if null
	/// was passed to the constructor, setDifficultyData must run first.
	/// </summary>
	DifficultyData difficultyData;
	/// <summary>
	/// True once aiMove has planned the approach to the current incoming ball; it is cleared when
	/// the opponent plays and on reset, so each approach is planned once.
	/// </summary>
	bool accelCalced;
	/// <summary>
	/// In the REACHSTAT_ACCELVEL case, set once the current velocity alone covers the remaining x
	/// gap in the remaining time; after that aiMove only calls move().
	/// </summary>
	bool conVelTime;
	/// <summary>
	/// Predicted ball x when the ball reaches this paddle's z, fixed at planning time.
	/// </summary>
	float targetX;
	GameScript2 gS2;
	float velMagLimit;
	Vector3 accelLimits;
	float xAccel;
	/// <summary>
	/// A second MGameObject around a new empty GameObject, fed the same acceleration input as the
	/// paddle; only its x velocity is used, to derive spinVal.
	/// </summary>
	MGameObject spinCalcObject;
	/// <summary>
	/// Velocity cap for the spin object and the divisor in spinVal: a spin x velocity of 15 gives
	/// spinVal = -15/30*0.5 = -0.25.
	/// </summary>
	float spinObjectVel = 30f;
	Vector3 spinObjectAccel = Vector3.zero;
	/// <summary>
	/// Kept within 0..maxEnergy by every clamp that touches it.
	/// </summary>
	float curEnergy;
	/// <summary>
	/// Planning result codes: UN means the needed acceleration exceeds the limit; ACCEL means it
	/// fits both limits; ACCELVEL means the acceleration fits but the arrival speed would exceed
	/// velMagLimit.
	/// </summary>
	const int REACHSTAT_UN = 0;
	const int REACHSTAT_ACCEL = 1;
	const int REACHSTAT_ACCELVEL = 2;

	/// <summary>
	/// Rebuilt from false every frame from touches and keys, then possibly swapped by
	/// adjustForSwapSide1/2.
	/// </summary>
	bool leftMoveButPrsd;
	bool rightMoveButPrsd;
	bool leftShotButPrsd;
	bool rightShotButPrsd;

	/// <summary>
	/// Records which shot button last tilted the paddle (-1 or 1), so only the matching release
	/// branch returns the tilt to zero.
	/// </summary>
	int lastPrsdArwKey;
	public int shotPower;

	public float aiSpeedEasy = 1f;
	public float aiSpeedMedium = 2f;
	public float aiSpeedHard = 3f;

	public float reachRadX = 1f;
	public float reachRadY = 2f;
	int reachabilityStatus = -1;
	
	public float spinVal;
	
	bool targetReached = true;
	
	/// <summary>
	/// Position at the start of the frame, compared at the end to decide whether energy drains.
	/// </summary>
	Vector3 tPrevPos = Vector3.zero;
	
	Vector3 tf = Vector3.zero;

	/// <summary>
	/// Signed x offsets from the enemy paddle to the left and right inner margins of the table.
	/// </summary>
	float[] distXS = new float[2];

	/// <summary>
	/// Sideways offset and z distance to the landing point, passed to getBallVels.
	/// </summary>
	Vector2 distsVec = Vector3.zero;

	/// <summary>
	/// Current yaw of the human-controlled paddle, shared by both human modes.
	/// </summary>
	float plPadRotY;

	/// <summary>
	/// paddleRotSpeed starts at the init value, is passed to accelerateValue with paddleRotSpeedMax
	/// while a shot button is held, and is set back to the init value when a release branch runs.
	/// </summary>
	const float paddleRotSpeedInit = 50f;
	const float paddleRotSpeedMax = 120f;

	float paddleRotAccel = 15f;
	float paddleRotSpeed = 50f;
	float paddleRotAngleMax = 45f;
	
	public PaddleWrapper(GameObject paddle, GameScript2 gameScript2, DifficultyData difficultyData):base(paddle){
		// The spin object wraps its own new empty GameObject, so it never moves the visible
		// paddle.
		spinCalcObject = new MGameObject(new GameObject());

		this.difficultyData = difficultyData;
		// A null difficultyData is accepted here and leaves curEnergy at 0 and spinObjectAccel at
		// zero.
		if(difficultyData!=null){
			curEnergy = difficultyData.maxEnergy;
			spinObjectAccel = difficultyData.spinObjAccel;
		}
		gS2 = gameScript2;
		accelCalced = false;
		targetReached = true;
		conVelTime = false;
		xAccel = 0f;
	}

	public DifficultyData getDifficultyData(){
		return difficultyData;
	}
	public void setDifficultyData(DifficultyData difficultyData){

		this.difficultyData = difficultyData;
		curEnergy = difficultyData.maxEnergy;
		spinObjectAccel = difficultyData.spinObjAccel;
	}
	/// <summary>
	/// With maxEnergy 10 and curEnergy 5 this returns 0.5; maxEnergy must be nonzero.
	/// </summary>
	public float getEnergyRat(){
		return curEnergy/difficultyData.maxEnergy;
	}


	/// <summary>
	/// Zero input damps the spin object. Input against the spin velocity first damps with 100 times
	/// the input and then accelerates with the input itself. Input along it accelerates with the
	/// difficulty's spinObjectAccel in that direction. Mathf.Sign(0) is 1, so from rest a positive
	/// input takes the last branch and a negative one the second.
	/// </summary>
	void spinObjectAcceledMove(Vector3 accelVec){
		if(accelVec.x==0){
			spinCalcObject.moveAndDampVel(accelVec.x);
		}else if(Mathf.Sign(accelVec.x)!=Mathf.Sign(spinCalcObject.getVel().x)){
			spinCalcObject.moveAndDampVel(accelVec.x*100);
			spinCalcObject.acceledMove(spinObjectVel,accelVec);
		}else if(accelVec.x!=0){
			spinCalcObject.acceledMove(spinObjectVel,spinObjectAccel*Mathf.Sign(accelVec.x));
		}
	}

	/// <summary>
	/// Order per frame: the energy ratio is read before regeneration, then regeneration, the speed
	/// cap, a retreat or a planned move, the drain check, and spinVal.
	/// </summary>
	public void aiMove(float ballXAccel, Vector3 ballVel, Vector3 ballPos, bool opponentPlayed, Vector3 initPadPos){
		
		float rat = getEnergyRat();
		tPrevPos = gameObject.transform.position;
		curEnergy = Mathf.Clamp(curEnergy+difficultyData.energyRecRate*Time.deltaTime,0,difficultyData.maxEnergy);
		// The cap scales with energy but never falls below the smaller of the two limits:
		// velMagLimit 8, minimum 3 and ratio 0.25 give 2, which is clamped up to 3.
		velMagLimit = Mathf.Clamp(difficultyData.velMagLimit*rat,Mathf.Min(difficultyData.minVelMagLimit,difficultyData.velMagLimit),difficultyData.velMagLimit); 
		// Rebuilt every frame because the steps below overwrite accelLimits.x.
		accelLimits = difficultyData.accelLimits*1f;
		// While the opponent has the ball, the plan is dropped so that a fresh one is computed for
		// the next incoming ball.
		if(opponentPlayed){
			accelCalced = false;
			conVelTime = false;
			
			retreatToInitPos(accelLimits,initPadPos,velMagLimit);
			return;
		}else{
			// Cleared so that a later retreat moves again unless the paddle is already within 0.3
			// of its start x.
			targetReached = false;
			
			if(!accelCalced){
				
				// Despite its name, this holds a time: the z gap divided by the ball's z speed.
				float ballZDistFromPad = 0;
				float maybeDistX = 0;
				if(ballVel.z!=0){
					ballZDistFromPad = Mathf.Abs(gameObject.transform.position.z-ballPos.z)/Mathf.Abs(ballVel.z);
					// Constant-acceleration prediction x0 + v·t + ½·a·t²: ball x 0, x speed 2, t
					// 1.5 and accel 1 give 3 + 1.125 = 4.125.
					targetX = ballPos.x + ballVel.x*ballZDistFromPad + 0.5f*ballXAccel*(ballZDistFromPad*ballZDistFromPad);
					maybeDistX = (targetX - gameObject.transform.position.x);
					if((ballZDistFromPad*ballZDistFromPad)!=0){
						// Solves gap = v·t + ½·a·t² for a: a paddle at rest with a gap of 4 and t
						// = 2 needs a = 2·4/4 = 2.
						xAccel = (2*(maybeDistX-vel.x*ballZDistFromPad)/(ballZDistFromPad*ballZDistFromPad));
					}else{
						// The ball is already level with the paddle in z, so full acceleration is
						// used toward the target.
						xAccel = Mathf.Abs(accelLimits.x)*Mathf.Sign(maybeDistX);
					}
					
				}else{
					// A ball with no z motion leaves the time at 0 and requests no acceleration.
					xAccel = 0;
				}
				

				// The classification uses the unclamped acceleration; the clamp below only limits
				// what is applied.
				if(Mathf.Abs(xAccel)>Mathf.Abs(accelLimits.x)){
					reachabilityStatus = REACHSTAT_UN;
				}else{
					// Predicted paddle x velocity on arrival if the acceleration holds for the
					// whole time.
					float maybeVelMag = vel.x + xAccel*ballZDistFromPad;
					if(Mathf.Abs(maybeVelMag)>Mathf.Abs(velMagLimit)){
						reachabilityStatus = REACHSTAT_ACCELVEL;
					}else{
						reachabilityStatus = REACHSTAT_ACCEL;
					}
				}
				xAccel =  Mathf.Clamp(xAccel,-Mathf.Abs(accelLimits.x),Mathf.Abs(accelLimits.x));
				accelCalced = true;
			}


			// For UN the clamped acceleration is the best effort; for ACCEL it is the exact
			// planned value.
			if(reachabilityStatus==REACHSTAT_UN || reachabilityStatus==REACHSTAT_ACCEL){

				accelLimits.x = xAccel;
				acceledMove(velMagLimit,accelLimits);
				spinObjectAcceledMove(accelLimits);
			

			}else if(!conVelTime){
				// In the ACCELVEL case, full acceleration toward the target is applied until the
				// paddle can coast.
				accelLimits.x = Mathf.Abs(accelLimits.x)*Mathf.Sign(xAccel);
				acceledMove(velMagLimit,accelLimits); 
				spinObjectAcceledMove(accelLimits);

				// The remaining time is recomputed every frame from the ball's current position.
				float curZDist = 0;
				if(ballVel.z!=0){
					curZDist = Mathf.Abs(gameObject.transform.position.z-ballPos.z)/Mathf.Abs(ballVel.z);
				}

				// Coasting starts when the current velocity points at the target and covers the
				// gap in time: 0.5 s at speed 4 covers 2, so a gap of 1.5 switches.
				if(Mathf.Sign(curZDist*vel.x)==Mathf.Sign(targetX-gameObject.transform.position.x)){
					if(Mathf.Abs(curZDist*vel.x)>=Mathf.Abs(targetX-gameObject.transform.position.x)){
						conVelTime = true;
					}
				}

			}else{

				// Only base move() runs here; no acceleration is passed and the spin object is not
				// advanced.
				move();

			}
		}
		// Drain follows regeneration, so a frame with movement changes energy by (recovery -
		// drain)·deltaTime before the clamps.
		Vector3 distMovedVec = gameObject.transform.position - tPrevPos;
		float distMoved = distMovedVec.magnitude;
		if(distMoved!=0){
			curEnergy = Mathf.Clamp(curEnergy-difficultyData.energyDrainRate*Time.deltaTime,0,difficultyData.maxEnergy);
		}

		// The sign is inverted and the velocity scaled by half of spinObjectVel; aiBallHit
		// multiplies this by 5.
		spinVal = -(spinCalcObject.getVel().x)/spinObjectVel*0.5f;
	}

	/// <summary>
	/// Once within 0.3 in x, targetReached stays true until aiMove clears it, and the paddle and
	/// spin object damp instead. The Vector3 parameter is a copy, so the changes to accel.x here do
	/// not reach the caller.
	/// </summary>
	void retreatToInitPos(Vector3 accel, Vector3 initPos, float velMagLimit){
		if(Mathf.Abs(gameObject.transform.position.x-initPos.x)<0.3f){
			targetReached = true;
		}
		if(!targetReached){
			accel.x = Mathf.Abs(accel.x)*Mathf.Sign(initPos.x-gameObject.transform.position.x);
			acceledMove(velMagLimit,accel);
			spinObjectAcceledMove(accel);
		}else{
			moveAndDampVel(accel.x/5);
			spinCalcObject.moveAndDampVel(accel.x/5);
		}
	}
	
	public void aiBallHit(Vector3 enPaddlePos){
		float xMarginFromTableSide = 0; 
		// The side margin is 7.5 ball half-widths on a serve and 5 otherwise.
		if(gS2.servShot){
			xMarginFromTableSide = gS2.ballBounds.extents.x*7.5f;
		}else{
			xMarginFromTableSide = gS2.ballBounds.extents.x*5;
		}
		distXS[0] = gS2.tableBounds.min.x+xMarginFromTableSide - enPaddlePos.x;
		distXS[1] = gS2.tableBounds.max.x-xMarginFromTableSide - enPaddlePos.x;

		float tDistX = MyGameScripts.random(difficultyData.highestDistXFromEnPaddle,difficultyData.highestDistXFromEnPaddle/1,-1);

		float bXdestination = 0f;
		

		// An enemy paddle beyond a table edge gets a target pushed back inward past the margin.
		if(enPaddlePos.x<gS2.tableBounds.min.x){
			bXdestination = gS2.tableBounds.min.x-enPaddlePos.x+tDistX-xMarginFromTableSide;
		}else if(enPaddlePos.x>gS2.tableBounds.max.x){
			bXdestination = gS2.tableBounds.max.x-enPaddlePos.x-tDistX+xMarginFromTableSide;
		}else if(tDistX<=Mathf.Abs(distXS[0]) && tDistX<=Mathf.Abs(distXS[1])){
			int tSign = MyGameScripts.randomSign();
			bXdestination = tSign*tDistX+xMarginFromTableSide*tSign*-1;
		}else if(Mathf.Abs(distXS[0])>Mathf.Abs(distXS[1])){
			bXdestination = Mathf.Sign(distXS[0])*Mathf.Min(Mathf.Abs(distXS[0]), tDistX-xMarginFromTableSide);
		}else if(Mathf.Abs(distXS[0])<Mathf.Abs(distXS[1])){
			bXdestination = Mathf.Sign(distXS[1])*Mathf.Min(Mathf.Abs(distXS[1]), tDistX-xMarginFromTableSide);
		}else{
			int tSign = MyGameScripts.randomSign();
			bXdestination = tSign*Mathf.Min(Mathf.Abs(distXS[0]), tDistX-xMarginFromTableSide);
		}
		
		// The stored spin becomes the ball's sideways acceleration, five times spinVal.
		gS2.xAccel = 5*spinVal;
		
		
		float distHToNet = Mathf.Abs(gS2.transform.position.z-gS2.netBounds.center.z)+gS2.maxDistFromNet+gS2.minDistFromNet/2;
		float distXToBounceDest = Mathf.Abs(enPaddlePos.x + bXdestination - gS2.transform.position.x);
		// Pythagoras on the path length: length 5 and sideways 3 give a depth of 4.
		float distZToBounceDest = Mathf.Sqrt(distHToNet*distHToNet-distXToBounceDest*distXToBounceDest);
		// Removes the ball's own z gap to the net: 4 - 1 leaves 3 beyond the net.
		distZToBounceDest = Mathf.Abs(distZToBounceDest - Mathf.Abs(gS2.netBounds.center.z-gS2.transform.position.z)) ;
		distZToBounceDest = Mathf.Max(distZToBounceDest,gS2.minDistFromNet*2);
		distsVec.Set(enPaddlePos.x+bXdestination-gS2.transform.position.x,distZToBounceDest);
		
		// Target clearance is net height plus four ball half-heights.
		tf = gS2.getBallVels(gS2.netHeight+gS2.ballBounds.extents.y*4,distsVec,gS2.xAccel,enPaddlePos);
		
		// The z component from getBallVels is negated before it is written to the ball's
		// rigidbody.
		tf.z*=-1f;
		gS2.r.velocity = tf;
		
		gS2.bounced = false;
		
	}
	
	public void moveAndHit(){

		float rat = getEnergyRat();
		tPrevPos = gameObject.transform.position;
		curEnergy = Mathf.Clamp(curEnergy+difficultyData.energyRecRate*Time.deltaTime,0,difficultyData.maxEnergy);
		velMagLimit = Mathf.Clamp(difficultyData.velMagLimit*rat,Mathf.Min(difficultyData.minVelMagLimit,difficultyData.velMagLimit),difficultyData.velMagLimit); 
		accelLimits = difficultyData.accelLimits*1f;
		
		leftMoveButPrsd = false;
		rightMoveButPrsd = false;
		leftShotButPrsd = false;
		rightShotButPrsd = false;

		
		// A serve fires on release, not on press, of any side-1 key, and only when gS2.tapped,
		// gS2.serv and gS2.playerServ are all true.
		if(gS2.tapped && gS2.serv && gS2.playerServ){
			if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || 
			   Input.GetKeyUp(KeyCode.LeftArrow) ||
			   Input.GetKeyUp(KeyCode.RightArrow)){
				gS2.doServ();
			}
		}				         
		
		// Only lower-half touches count: the left half holds the move buttons and the right half
		// the shot buttons, each split at a qGS x threshold.
		if(Input.touchCount>0){
			
			Touch[] touches = Input.touches;
			foreach(Touch touch in touches){
				if(touch.position.y<gS2.screenMid.y){
					if(touch.position.x<gS2.screenMid.x){
						if(touch.position.x<=gS2.qGS.leftMoveButMaxX){
							leftMoveButPrsd = true;
						}else{
							rightMoveButPrsd = true;
						}
					}else{
						if(touch.position.x<=gS2.qGS.leftShotButMaxX){
							leftShotButPrsd = true;
						}else{
							rightShotButPrsd = true;
						}
					}
				}
			}
		}
		
		// Key presses are OR-ed with touches, so either source sets a flag.
		if(Input.GetKey(KeyCode.A)){
			leftMoveButPrsd = true;
		}
		if(Input.GetKey(KeyCode.D)){
			rightMoveButPrsd = true;
		}
		if(Input.GetKey(KeyCode.LeftArrow)){
			leftShotButPrsd = true;
		}
		if(Input.GetKey(KeyCode.RightArrow)){
			rightShotButPrsd = true;
		}
		
		// Must run after every input source and before the flags are acted on.
		adjustForSwapSide1();
		
		// When both move buttons are held, left wins; damping runs only when neither is held.
		if(leftMoveButPrsd){
			acceledMove(velMagLimit,-accelLimits);
			spinObjectAcceledMove(-accelLimits);
			// With swapped controls, the pressed sprite goes on the other button, which is the one
			// the player actually touched.
			if(ChampionshipData.persistData.swapControlsPl){gS2.leftShotBut.image.overrideSprite = gS2.leftMoveButClickSprite;}
			else{gS2.leftMoveBut.image.overrideSprite = gS2.leftMoveButClickSprite;}
		}else{
			if(!rightMoveButPrsd){
				moveAndDampVel(accelLimits.x);
				spinCalcObject.moveAndDampVel(accelLimits.x);
			}
		}
		if(rightMoveButPrsd && !leftMoveButPrsd){
			acceledMove(velMagLimit,accelLimits);
			spinObjectAcceledMove(accelLimits);
			if(ChampionshipData.persistData.swapControlsPl){gS2.rightShotBut.image.overrideSprite = gS2.rightMoveButClickSprite;}
			else{gS2.rightMoveBut.image.overrideSprite = gS2.rightMoveButClickSprite;}
		}else{
			if(!leftMoveButPrsd){
				moveAndDampVel(accelLimits.x);
				spinCalcObject.moveAndDampVel(accelLimits.x);
			}
		}
		
		if(leftShotButPrsd){
			if(ChampionshipData.persistData.swapControlsPl){gS2.leftMoveBut.image.overrideSprite = gS2.leftShotButClickSprite;}
			else{gS2.leftShotBut.image.overrideSprite = gS2.leftShotButClickSprite;}

			lastPrsdArwKey = -1;

			// Tilts yaw toward -paddleRotAngleMax by a step scaled by deltaTime and
			// paddleRotSpeed.
			plPadRotY = MyGameScripts.incrementValue(plPadRotY, -paddleRotAngleMax, Time.deltaTime*paddleRotSpeed);
			gS2.playerPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,0);
			MyGameScripts.accelerateValue(ref paddleRotSpeed,paddleRotAccel,paddleRotSpeedMax);
		}else{
			// After release the yaw returns at twice the reset speed, but only if this button was
			// the last one used and the player is not currently serving.
			if(!rightShotButPrsd){
				if(lastPrsdArwKey==-1){
					if(!gS2.serv || !gS2.playerServ){
						paddleRotSpeed = paddleRotSpeedInit;
						plPadRotY = MyGameScripts.incrementValue(plPadRotY, 0,Time.deltaTime*paddleRotSpeed*2);
						gS2.playerPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,0);
						// Exactly zero yaw swaps the roll to 45, the pose reset also uses.
						if(plPadRotY==0){
							gS2.playerPaddleG.transform.rotation = Quaternion.Euler(0,0,45);
						}
					}
				}
			}
		}
		if(rightShotButPrsd){
			if(ChampionshipData.persistData.swapControlsPl){gS2.rightMoveBut.image.overrideSprite = gS2.rightShotButClickSprite;}
			else{gS2.rightShotBut.image.overrideSprite = gS2.rightShotButClickSprite;}

			lastPrsdArwKey = 1;

			plPadRotY = MyGameScripts.incrementValue(plPadRotY, paddleRotAngleMax,Time.deltaTime*paddleRotSpeed);
			gS2.playerPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,90);
			MyGameScripts.accelerateValue(ref paddleRotSpeed,paddleRotAccel,paddleRotSpeedMax);
		}else{
			if(!leftShotButPrsd){
				if(lastPrsdArwKey==1){
					if(!gS2.serv || !gS2.playerServ){
						paddleRotSpeed = paddleRotSpeedInit;
						plPadRotY = MyGameScripts.incrementValue(plPadRotY, 0,Time.deltaTime*paddleRotSpeed*2);
						gS2.playerPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,90);
						if(plPadRotY==0){
							gS2.playerPaddleG.transform.rotation = Quaternion.Euler(0,0,45);
						}
					}
				}
			}
		}
		
		// Buttons that are not held get their normal sprite back.
		if(!leftMoveButPrsd){
			if(ChampionshipData.persistData.swapControlsPl){gS2.leftShotBut.image.overrideSprite = null;}
			else{gS2.leftMoveBut.image.overrideSprite = null;}
		}
		if(!rightMoveButPrsd){
			if(ChampionshipData.persistData.swapControlsPl){gS2.rightShotBut.image.overrideSprite = null;}
			else{gS2.rightMoveBut.image.overrideSprite = null;}
		}
		if(!leftShotButPrsd){
			if(ChampionshipData.persistData.swapControlsPl){gS2.leftMoveBut.image.overrideSprite = null;}
			else{gS2.leftShotBut.image.overrideSprite = null;}
		}
		if(!rightShotButPrsd){
			if(ChampionshipData.persistData.swapControlsPl){gS2.rightMoveBut.image.overrideSprite = null;}
			else{gS2.rightShotBut.image.overrideSprite = null;}
		}


		Vector3 distMovedVec = gameObject.transform.position - tPrevPos;
		float distMoved = distMovedVec.magnitude;
		// No energy drains during a serve.
		if(distMoved!=0 && !gS2.serv){
			curEnergy = Mathf.Clamp(curEnergy-difficultyData.energyDrainRate*Time.deltaTime,0,difficultyData.maxEnergy);
		}

		spinVal = -(spinCalcObject.getVel().x)/spinObjectVel*0.5f;
	}

	public void moveAndHitSide2(){

		float rat = getEnergyRat();
		tPrevPos = gameObject.transform.position;
		curEnergy = Mathf.Clamp(curEnergy+difficultyData.energyRecRate*Time.deltaTime,0,difficultyData.maxEnergy);
		velMagLimit = Mathf.Clamp(difficultyData.velMagLimit*rat,Mathf.Min(difficultyData.minVelMagLimit,difficultyData.velMagLimit),difficultyData.velMagLimit); 
		accelLimits = difficultyData.accelLimits*1f;
		// shotPower is cleared here on every frame.
		shotPower = 0;

		leftMoveButPrsd = false;
		rightMoveButPrsd = false;
		leftShotButPrsd = false;
		rightShotButPrsd = false;
		

		// Serves on key release when gS2.tapped and gS2.serv are true and it is not the player's
		// serve.
		if(gS2.tapped && gS2.serv && !gS2.playerServ){
			if(Input.GetKeyUp(KeyCode.B) || Input.GetKeyUp(KeyCode.M) ||
			   Input.GetKeyUp(KeyCode.Keypad6) ||
			   Input.GetKeyUp(KeyCode.Keypad4)){
				gS2.doServ();
			}
		}
		
		if(Input.touchCount>0){
			
			Touch[] touches = Input.touches;
			foreach(Touch touch in touches){
				// Upper-half touches only; the right half of the screen holds the move buttons,
				// each compared against splitScreenScript minimum x values.
				if(touch.position.y>=gS2.screenMid.y){
					if(touch.position.x>=gS2.screenMid.x){
						if(touch.position.x>=gS2.splitScreenScript.leftMoveButMinX){
							leftMoveButPrsd = true;
						}else{
							rightMoveButPrsd = true;
						}
					}else{
						if(touch.position.x>=gS2.splitScreenScript.leftShotButMinX){
							leftShotButPrsd = true;
						}else{
							rightShotButPrsd = true;
						}
					}
				}
			}
		}

		if(Input.GetKey(KeyCode.M)){
			rightMoveButPrsd = true;
		}
		if(Input.GetKey(KeyCode.B)){
			leftMoveButPrsd = true;
		}
		if(Input.GetKey(KeyCode.Keypad6)){
			rightShotButPrsd = true;
		}
		if(Input.GetKey(KeyCode.Keypad4)){
			leftShotButPrsd = true;
		}
		
		adjustForSwapSide2();

		// Right move applies negative acceleration and wins when both move buttons are held.
		if(rightMoveButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.rightShotButton2.image.overrideSprite = gS2.rightMoveButClickSprite;}
			else{gS2.splitScreenScript.rightMoveButton2.image.overrideSprite = gS2.rightMoveButClickSprite;}

			acceledMove(velMagLimit,-accelLimits);
			spinObjectAcceledMove(-accelLimits);
		}else{
			if(!leftMoveButPrsd){
				moveAndDampVel(accelLimits.x);
				spinCalcObject.moveAndDampVel(accelLimits.x);
			}
		}
		if(leftMoveButPrsd && !rightMoveButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.leftShotButton2.image.overrideSprite = gS2.leftMoveButClickSprite;}
			else{gS2.splitScreenScript.leftMoveButton2.image.overrideSprite = gS2.leftMoveButClickSprite;}

			acceledMove(velMagLimit,accelLimits);
			spinObjectAcceledMove(accelLimits);
		}else{
			if(!rightMoveButPrsd){
				moveAndDampVel(accelLimits.x);
				spinCalcObject.moveAndDampVel(accelLimits.x);
			}
		}
		
		// Right shot tilts toward +paddleRotAngleMax and records -1, the reverse of the side-1
		// pairing.
		if(rightShotButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.rightMoveButton2.image.overrideSprite = gS2.rightShotButClickSprite;}
			else{gS2.splitScreenScript.rightShotButton2.image.overrideSprite = gS2.rightShotButClickSprite;}

			lastPrsdArwKey = -1;

			plPadRotY = MyGameScripts.incrementValue(plPadRotY, paddleRotAngleMax,Time.deltaTime*paddleRotSpeed);
			gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,0);
			MyGameScripts.accelerateValue(ref paddleRotSpeed,paddleRotAccel,paddleRotSpeedMax);
		}else{
			if(!leftShotButPrsd){
				if(lastPrsdArwKey==-1){
					// Unlike side 1, the return is blocked only while this side is serving
					// (gS2.serv true and gS2.playerServ false).
					if(!gS2.serv || gS2.playerServ){
						paddleRotSpeed = paddleRotSpeedInit;
						plPadRotY = MyGameScripts.incrementValue(plPadRotY, 0,Time.deltaTime*paddleRotSpeed*2);
						gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,0);
						if(plPadRotY==0){
							gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0,0,45);
						}
					}
				}
			}
		}
		if(leftShotButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.leftMoveButton2.image.overrideSprite = gS2.leftShotButClickSprite;}
			else{gS2.splitScreenScript.leftShotButton2.image.overrideSprite = gS2.leftShotButClickSprite;}

			lastPrsdArwKey = 1;
			
			plPadRotY = MyGameScripts.incrementValue(plPadRotY, -paddleRotAngleMax,Time.deltaTime*paddleRotSpeed);
			gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,90);
			MyGameScripts.accelerateValue(ref paddleRotSpeed,paddleRotAccel,paddleRotSpeedMax);
		}else{
			if(!rightShotButPrsd){
				if(lastPrsdArwKey==1){
					if(!gS2.serv || gS2.playerServ){
						paddleRotSpeed = paddleRotSpeedInit;
						plPadRotY = MyGameScripts.incrementValue(plPadRotY, 0,Time.deltaTime*paddleRotSpeed*2);
						gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0,plPadRotY,90);
						if(plPadRotY==0){
							gS2.enemyPaddleG.transform.rotation = Quaternion.Euler(0,0,45);
						}
					}
				}
			}
		}
		
		if(!leftMoveButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.leftShotButton2.image.overrideSprite = null;}
			else{gS2.splitScreenScript.leftMoveButton2.image.overrideSprite = null;}
		}
		if(!rightMoveButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.rightShotButton2.image.overrideSprite = null;}
			else{gS2.splitScreenScript.rightMoveButton2.image.overrideSprite = null;}
		}
		if(!leftShotButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.leftMoveButton2.image.overrideSprite = null;}
			else{gS2.splitScreenScript.leftShotButton2.image.overrideSprite = null;}
		}
		if(!rightShotButPrsd){
			if(ChampionshipData.persistData.swapControlsOp){gS2.splitScreenScript.rightMoveButton2.image.overrideSprite = null;}
			else{gS2.splitScreenScript.rightShotButton2.image.overrideSprite = null;}
		}

		// Same drain rule as side 1: movement outside a serve.
		Vector3 distMovedVec = gameObject.transform.position - tPrevPos;
		float distMoved = distMovedVec.magnitude;
		if(distMoved!=0 && !gS2.serv){
			curEnergy = Mathf.Clamp(curEnergy-difficultyData.energyDrainRate*Time.deltaTime,0,difficultyData.maxEnergy);
		}

		spinVal = -(spinCalcObject.getVel().x)/spinObjectVel*0.5f;
	}

	/// <summary>
	/// With swapped controls, each side's move and shot flags trade places before being used.
	/// </summary>
	void adjustForSwapSide2(){
		if(ChampionshipData.persistData.swapControlsOp){
			var tShot  = leftShotButPrsd;
			leftShotButPrsd = leftMoveButPrsd;
			leftMoveButPrsd = tShot;

			tShot  = rightShotButPrsd;
			rightShotButPrsd = rightMoveButPrsd;
			rightMoveButPrsd = tShot;
		}
	}

	void adjustForSwapSide1(){
		if(ChampionshipData.persistData.swapControlsPl){
			var tShot  = leftShotButPrsd;
			leftShotButPrsd = leftMoveButPrsd;
			leftMoveButPrsd = tShot;
			
			tShot  = rightShotButPrsd;
			rightShotButPrsd = rightMoveButPrsd;
			rightMoveButPrsd = tShot;
		}
	}
	
	/// <summary>
	/// Clears the AI plan, refills energy (difficultyData must be set) and restores zero yaw with a
	/// 45° roll.
	/// </summary>
	public override void reset(){
		base.reset();
		accelCalced = false;
		targetReached = true;
		conVelTime = false;
		xAccel = 0f;
		curEnergy = difficultyData.maxEnergy;
		spinCalcObject.reset();
		plPadRotY = 0;
		gameObject.transform.rotation = Quaternion.Euler(0,0,45);
	}
}
