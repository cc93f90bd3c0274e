using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CameraFunctions;

public class FootballShooter : MonoBehaviour
{
	public static FootballShooter Instance;

	public Football prefabFootball;

	public LayerMask maskDetectBall;

	public Transform forceReference;

	public Cloth clothNet;

	public Transform fakeLight;

	#region Ball Shooting Parameters

	[Header("Shoot using newton's law")]
	public AnimationCurve angleCurve;


	[Header("Shoot using target position")]
	public Transform transformTL;
	public Transform transformBL;
	public Transform transformBR;
	public Transform ballPos;
	public Transform transformTarget;
	public Transform transformActualTarget;

	[Header("Position Generator")]
	public Transform transformBallPositionGenerator;
	public Transform transformBallPositionRef;
	public bool isTestPosition;
	public float testDistance;
	public float testAngle;

	[Header("Shoot Using Input Touch Position")] //These parameters are calcualted intensively based upon trial and error, mofified only if needed.
	public Vector2 touchTimeRange; //Derived based upon the time for any player to perform a touch on screen to shoot ball.
	public Vector2 touchInputSpinMagnitudeRange; //Derived based upon the length of the swipe mostly.
	public Vector2 touchInputDistanceRange; //Derived based upon the maximum distance possible to shoot the ball.
	public Vector2 heightRangeForElevation; //Derived based upon the distance of the swipe of the player.
	public Vector2 ballFlightMinMaxHeight; //Derived based upon consultation with the soccer expert to meet the realistic flight condition of a ball to achieve 'goal' inside goalpost and stay under uppermost horizontal bar. 

	[Range(0, 3)]
	public float touchInputTimeController;  //Derived based upon the game completed with different level of people with different experience. The answer of "I feel harder to control the time taken to shoot, so ball goes over/towards/near the net or behind it" is the factor for changing 'touchInputTimeController' value.

	[Range(0, 3)]
	public float touchInputSuppressor; //Derived based upon the game completed with different level of people with different experience. The answer of "I feel harder to control the spin of the ball, so ball goes over/towards/near the net or behind it" is the factor for changing 'touchInputSuppressor' value.

	[Range(0, 3)]
	public float touchDistanceController; //Derived based upon the game completed with different level of people with different experience. The answer of "I feel harder to control the power/integrity of the ball shot, so ball goes over/towards/near the net or behind it" is the factor for changing 'touchDistanceController' value.


	[Range(0, 3)]
	public float touchDistanceElevationController;  //Derived based upon the gain completed with different level of people with different experience. The answer of "I feel harder to control the elevation(vertical angle) of the ball, so ball goes over/towards/near the net or behind it" is the factor for changing 'touchInputTimeController' value.

	[Range(0, 1)]
	public float posMultiplier;

	[Space]

	public Transform debugSphere;

	[Range(0, 3)]
	public float liftCoefficient;

	[Range(0, 3)]
	public float densityOfAir;

	public float spinOfBall;

	public Vector2 spinOfBallRange;

	public float radiousOfBall;

	public float massOfBall;

	#endregion

	[Header("Player Animation")]
	public PlayerAnimator playerAnimator;

	[Header("GK Animation")]
	public GoalKeeperAnimator goalKeeperAnimator;

	#region Football Position Detection Parameters

	[Header("Football Position Detection Settings")]
	public float detectionDistance; //Distance Of Ray Cast
	public LayerMask layerMaskToDetect; // Layer Mask to consider for detection scope
	public LayerMask environmentLayerMask; // Layer Mask to consider only for debugging purpose to detect any layer mask that is not to be considered for detection. This is not be considered to detect 'scope/mask' of detection. Hence, do not add layer mask used for collider besides 'layerMaskToDetect'.
	public Vector2 detectorXRange; //Assigned based upon the actual scope of collider to be detected.
	public Vector2 detectorYRange; //Assigned based upon the actual scope of collider to be detected.
	public Transform ballPosDetector; //Offers the depth (z) to which environment hits are projected

	#endregion

	public int shotNumber;

	public bool isUserInput; //Toggles Real world/user input vs Rule set control of shoot.(for fair test)

	internal ShotConfig currentShotConfig;

	public Football currentFootball;

	#region Input Based Hyper Casual Algorithm related Parameters

	[Header("Input"), Range(0,1)]
	public float minSwipeFactor=0.15f;  //checking the minimum length of swipe possible for detecting valid swipe for shooting
	public float maxTimeForSwipe=2f;  ///checking the time elapsed in swipe to check the validity of the swipe considered for shooting

	[SerializeField]
	private bool canShoot;  //checks the permissibility to consider the swipe
	[SerializeField]
	private bool isShootOnce;  //checks whether ball shoot is possible for that particular football created

	public float swipeDetectionTime=2;  ///minimum time taken to perform the swipe
	private float pointerDownTime; //records the time when tap to screen is detected
	private Vector2 pointerDownPosition = Vector2.zero; //records the position on screen, the tap is performed (while swipe is necessary)

	private List<Vector3> actualTouchPositionsOfInput = new List<Vector3>();  //records the first and the last Vector2 coordinate of the swipe converted to world coordinates
	private List<Vector3> transformedTouchPositionsOfInput = new List<Vector3>(); //records all the Vector2 coordinates of the swipe converted to world coordinates representing the length of the swipe.
	
	private List<Vector3> pathDirectionVectorsForSpinOfBall = new List<Vector3>();  //records all the perpendicular Vector3 coordinates of the swipe converted to world coordinates to record the spin of ball for each direction
	private Vector3 maxMagnitudeDirection;  //records the direction of the perpendicular Vector3 coordinate with maximum magnitude

	private float touchDistance;  //records the distance between the first and the last position of the swipe
	private float touchInputTime;//records the time taken for the swipe
	private float spinFactor;  //records the spin of the ball using 'touchInputSpinMagnitudeRange' range

	#endregion

	#region Shoot Functional Parameters
	[Header("Shoot")]
	public float minDistance=14;  ///for the position generator minimum distance possible from goalpost, out of which ball can be generated
	public float maxDistance=40;	///for the position generator maximum distance possible from goalpost, out of which ball can be generated

	public float minTime=0.5f;  ///for possible time from taking swipe input to form arc of ball trajectory
	public float maxTime=1f;  ///for possible time from taking swipe input to form arc of ball trajectory

	public float nearAngle = -9; ///used with arc curve based upon newton's law
	public float farAngle = -7; ///used with arc curve based upon newton's law

	public bool isClampInputAngle = true;  ///used with arc curve based upon newton's law, to clamp the angle in between the range provided by 'minMaxClampAngle' range
	public Vector2 minMaxClampAngle = new Vector2(-90, 90);  ///used with arc curve based upon newton's law, range in which angle is to be clamped
	public bool isMultiplyAngle = true;  ///used with arc curve based upon newton's law, to multiply the angle with value provided by 'angleMultiplier'
	public float angleMultiplier=0.5f; ///used with arc curve based upon newton's law
	public float angleRange=15;  ///used during ball generation, for the position generator maximum distance possible from goalpost as manual mode, out of which ball can be generated
	#endregion

	[Header("Magnus Effect Parameters")]
	public float magnusForceMultiplierConstant = 4 * Mathf.Pow(Mathf.PI, 2); ///constant defined according to Magnus Effect model


	/// <summary>
	/// Pins every cloth vertex of the net whose max distance is not 50.
	/// </summary>
	[ContextMenu("Set")]
	public void PinNetClothVertices()
	{
		Debug.Log("setttt");
		// Cloth.coefficients hands back an array, so the edit only takes effect when it is
		// assigned back at the end.
		ClothSkinningCoefficient[] coefficients = clothNet.coefficients;
		for (int i = 0; i < coefficients.Length; i++)
		{
			// Vertices with a max distance of 50 keep their freedom; every other vertex gets 0 and
			// stays on its skinned position.
			if (coefficients[i].maxDistance != 50f)
			{
				coefficients[i].maxDistance = 0f;
			}
		}
		clothNet.coefficients = coefficients;
	}

	void Awake()
	{
		// The most recently awakened shooter becomes Instance.
		Instance = this;
	}

	void OnEnable()
	{
        //Play The Animations
        playerAnimator.ShowPlayer();
		goalKeeperAnimator.ShowGK();

		// These events are static, so every subscription here has a matching removal in OnDisable.
		// Otherwise a disabled shooter would keep receiving input.
		InputManager.onPointerDown += InputManager_onPointerDown;
		InputManager.onPointerDrag += InputManager_onPointerDrag;
		InputManager.onPointerUp += InputManager_OnPointerUp;

		EventManager.onGenerateBall += EventManager_onGenerateBall;
		EventManager.onGameEnd += DestroyBallIfExist;
	}



	void OnDisable()
	{
		InputManager.onPointerDown -= InputManager_onPointerDown;
		InputManager.onPointerDrag -= InputManager_onPointerDrag;
		InputManager.onPointerUp -= InputManager_OnPointerUp;

		EventManager.onGenerateBall -= EventManager_onGenerateBall;
		EventManager.onGameEnd -= DestroyBallIfExist;

		if(currentFootball!=null)
		{
			Destroy(currentFootball.gameObject);
		}
	}

	/// <summary>
	/// This method destorys the football if the football is not null
	/// </summary>
	public void DestroyBallIfExist()
	{
		if(currentFootball!=null)
			currentFootball.DestroyBall();
	}


	public void MakeShotByShotInput()
	{
		StartCoroutine(MakePreDefinedShot());
	}


	/// <summary>
	/// called for the ball shot by a press of a button on GUI
	/// , this simply implies the use of the swipe mechanic when using shot config from the server(skillz side)
	/// </summary>
	[ContextMenu("Shoot Ball")]
	public void ShootBallPub()
	{
		ShootBall();
	}

	
	public void GenerateBall(ShotConfig shotConfig)
	{
		canShoot = false;
		isShootOnce = false;
		currentShotConfig = shotConfig;
		currentFootball = Instantiate(prefabFootball);
		currentFootball.Init(currentShotConfig);

		EventManager.RaiseOnBallGeneratedTutorial();
	}


	//By default, this is the Newtonian Law based ball shooting algorithm.
	internal void ShootBall(float angle)
	{
		// isShootOnce stays true until the next ball is generated, which blocks the pointer
		// handlers for this ball.
		canShoot = false;
		isShootOnce = true;

        if (playerAnimator.gameObject.activeSelf)
        {
            // With the player model shown, the shot is not fired here; otherwise it fires at once.
            playerAnimator.StartAnim(angle);
        }
        else
        {
            ActualShoot();
        }
    }

    /// <summary>
    /// To register the net's cloth colider with football's cloth colider, this makes deformation over net possible.
    /// </summary>
    private void RegisterColliderToCloth()
	{
		// Replaces the net's whole collider list with this ball's sphere, dropping the previous
		// ball's. Second is null, so the pair is a single sphere rather than a capsule. This runs
		// on every shot because every ball is a new instance.
		ClothSphereColliderPair[] collidePair = new ClothSphereColliderPair[1];
		collidePair[0].first = currentFootball.clothCollider;
		collidePair[0].second = null;
		clothNet.sphereColliders = collidePair;
	}

	/// <summary>
	/// To calculate the distance between the ball generated and the target position
	/// </summary>
	private float GetDistance()
	{
		return Vector3.Distance(currentShotConfig.ballPosition, debugSphere.transform.position);
	}

	/// <summary>
	/// To calculate the time taken to form the arc based upon newton's law from the time taken to do the swipe on screen
	/// </summary>
	private float GetTime()
	{
		// Longer swipes fly longer. Example: touchTimeRange (0.1,0.6), controller 1 and a 0.35 s
		// swipe give factor 0.5, which with minTime 0.5 and maxTime 1 gives 0.75 s. InverseLerp
		// clamps, so times outside the range use the nearest end.
		float finalFactor = Mathf.InverseLerp(touchTimeRange.x, touchTimeRange.y, touchInputTime * touchInputTimeController);
		return Mathf.Lerp(minTime, maxTime, finalFactor);
	}
    
   
	/// <summary>
	/// To get the maximum height of ball based upon the formula of trajectory of free fall object under gravity.
	/// </summary>
	/// <returns>
	/// max height of ball trajectory
	/// </returns>
	/// <param name="time">Time.</param>
	private float GetBallLift(float time)
	{
		// Maps flight time back to 0..1, so the 0.75 s flight above gets the middle of
		// ballFlightMinMaxHeight.
		float finalFactor = Mathf.InverseLerp(minTime, maxTime, time);
		return Mathf.Lerp(ballFlightMinMaxHeight.x, ballFlightMinMaxHeight.y, finalFactor);
	}

	/// <summary>
	/// To get the time taken for the ball to travel from ball position till actual/predefined target position.
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="distance">Distance.</param>
	private float GetTime(float distance)
	{
		float finalFactor = Mathf.InverseLerp(touchTimeRange.x, touchTimeRange.y, touchInputTime * touchInputTimeController);
		DebugValue("Touch Time Factor", touchTimeRange.x, touchTimeRange.y, touchInputTime, touchInputTimeController, finalFactor);

		return Mathf.Lerp(minTime, maxTime, finalFactor);
	}

	/// <summary>
	/// To get the velocity of the ball from distance and time. Not used in the present code
	/// </summary>
	/// <returns>The velocity.</returns>
	/// <param name="d">D.</param>
	/// <param name="t">T.</param>
	float GetVelocity(float d, float t)
	{
		float gravity = -9.81f;
		return (d - 0.5f * gravity* t * t) / t;
	}

	/// <summary>
	/// Not used in the present code
	/// </summary>
	/// <returns>The shoot direction.</returns>
	/// <param name="angle">Angle.</param>
	Vector3 GetShootDirection(float angle)
	{
		forceReference.position = currentFootball.transform.position;
		Vector3 targetPos = GoalPostRef.Instance.transformGoalPostMiddle.position;
		targetPos.y = currentFootball.transform.position.y;
		forceReference.LookAt(targetPos);
		angle = 90 - angle;

		if (isClampInputAngle)
		{
			angle = Mathf.Clamp(angle, minMaxClampAngle.x, minMaxClampAngle.y);
		}

		if (isMultiplyAngle)
		{
			angle = angle * angleMultiplier;
		}

		forceReference.Rotate(0, angle, 0);

		float distance = Vector3.Distance(currentShotConfig.ballPosition, GoalPostRef.Instance.transformGoalPostMiddle.position);
		float gameFactor = Mathf.InverseLerp(minDistance, maxDistance, distance);
		forceReference.Rotate(-Mathf.Lerp(nearAngle, farAngle, angleCurve.Evaluate(gameFactor)), 0, 0);
		return forceReference.forward;
	}

	#region Wind Direction
	/// <summary>
	/// To get the wind direction, used to apply the wind to the gravity of the shot.
	/// </summary>
	/// <returns>The wind direction.</returns>
	public Vector3 GetWindDirection()
	{
		// Wind acts along forceReference's right axis. The wind value scales it and is added to
		// gravity wherever landing points are computed.
		return forceReference.right;
	}
	#endregion

	
	#region Ball Shooter Functions

	/// <summary>
	/// Call to initiate the shoot of the ball triggered the by other functions.
	/// </summary>
	public void ActualShoot()
	{
		if(currentFootball!=null)
		{
			shotNumber++;
			RegisterColliderToCloth();
			Vector3 p0 = currentFootball.transform.position;
			Vector3 targetPosition = debugSphere.transform.position;
			Vector3 rangedPoint = (p0 + targetPosition) / 2; //This Vector3 is the reference point which is additionally used to shape the arc of ball trajectory.
			Debug.DrawLine(p0, rangedPoint, Color.black, 5);
			Debug.DrawLine(rangedPoint, targetPosition, Color.black, 5);



			// Needs transformedTouchPositionsOfInput filled by the current swipe or by replay. The
			// bow sets both the size and the side of the sideways bend.
			Vector3 dirOfSpin = GetDirectionOfSpin();

			spinOfBall = GetSpinOfBall(dirOfSpin, targetPosition - p0, GameManager.Instance.GetSkillzRandomNumberBetween(0.2f,2));
            if (dirOfSpin.x < 0)
            { //used to calculate the direction of the spin of the ball tends towards goalpost. If spined towards left, then negative value otherwise, positive value.
                spinOfBall *= -1;
            }
			rangedPoint.x+= spinOfBall; //This takes into consideration the direction of spin while calculating the arc trajectory of ball.
            
			float time = GetTime (); //To calculate time taken to form the arc based upon newton's law from the time taken to do the swipe on screen.
			float lift = GetBallLift(time); //To get the maximum height of ball based upon the formula of trajectory of free fall object under gravity.
			rangedPoint.y +=  lift; //This takes into consideration the height of the ball trajectory while calculating the arc trajectory of ball.
        
			BezierCurve bezierCurve = new BezierCurve(p0, rangedPoint, targetPosition); //This is the custom Bezier arc to get a bezier path with a given time and Velocity, forming a Bezier path from the Vectors- p0, Vector2, and endPos. This is the trajectory path ball follows.

			for (float t = 0; t <= 1f; t += 0.05f)
			{
				float tm = (t + 0.05f);
				if (tm >= 1)
					tm = 1;
				Debug.DrawLine(bezierCurve.GetPoint(t), bezierCurve.GetPoint(tm), Color.white, 5);
			}


			currentFootball.OnShoot (bezierCurve, time); //To invoke OnShoot method which enables the ball shooting.
			// Reports the curve's start tangent as the shot direction.
			EventManager.RaiseOnBallShoot(bezierCurve.GetVelocity(0).normalized); //The event is triggered for updating the count for every ball shot.
		}
	}

	/// <summary>
	/// The shoot method of ball without animation takes angle as input to calculate the direction.
	/// </summary>
	/// <param name="angle">Angle.</param>
	public void ActualShoot(float angle)
	{
		if(currentFootball!=null)
		{
			shotNumber++;
			RegisterColliderToCloth();
					
			transformTarget.position = debugSphere.transform.position;
			
			//New form of getting velocity.
			float time = GetTime(GetDistance());
			Vector3 velocity = GetTrajectoryVelocity(currentFootball.transform.position, transformTarget.position, time, Physics.gravity);
			Vector3 shootDirection = velocity.normalized;
			currentShotConfig.velocity = velocity.magnitude;

			//actual point where the ball will be going
			transformActualTarget.position = GetTargetPosition(velocity, currentFootball.transform.position, time, Physics.gravity + GetWindDirection() * WindManager.Instance.wind);
			Vector3 actualPos = transformActualTarget.position;

			Vector3 dirOfSpin = GetDirectionOfSpin();
			// This call also stores spinFactor, which the blend weight further
			// down reads, so it must stay before that line.
			spinOfBall = GetSpinOfBall (dirOfSpin, actualPos-currentFootball.transform.position, time);
			// Reads the spinOfBall field assigned just above, so the order of these two lines
			// matters.
			float magnusForceMag = GetMagnusEffectForce (velocity.magnitude);
			// Radius of the sideways circle, from F = m·v²/R. Example: lift 1, air 1.2, spin 2,
			// ball radius 0.11 and speed 25 give F ≈ 3.15. With mass 0.43, R = 0.43 × 625 / 3.15 ≈
			// 85.
			float radiousOfMagnusForce = GetRadiousOfMagnusEffect(magnusForceMag, velocity.magnitude);
            // Fallback centre in case neither candidate below passes the angle test: one radius
            // from the ball, on the side opposite the swipe's bow.
            Vector3 curveCentre = currentFootball.transform.position + dirOfSpin.normalized * -1 * radiousOfMagnusForce;
			List <Vector3> candidateCentres = GetCircleCentrePointsFromTwoPointsAndRadius(currentFootball.transform.position.x, currentFootball.transform.position.z, actualPos.x, actualPos.z, radiousOfMagnusForce);


			// Of the two circles through the ball and the landing point, keeps the centre lying
			// more than 90° from the bow direction, so the ball curves the way the swipe bowed.
			for (int i = 0; i < candidateCentres.Count; i++)
			{
				if(Vector3.Angle((candidateCentres[i] - currentFootball.transform.position).normalized, dirOfSpin.normalized)>90)
                {
					Debug.DrawLine(currentFootball.transform.position, candidateCentres[i], Color.red, 5);
					curveCentre = candidateCentres[i];
					break;
				}
			}

			// Distance from the ball to the foot of the perpendicular dropped from the landing
			// point onto the ball-to-centre line.
			float distance = Vector3.Distance(currentFootball.transform.position, GetPerpendicularPointOnLine(currentFootball.transform.position.x, currentFootball.transform.position.z, curveCentre.x, curveCentre.z, actualPos.x, actualPos.z));

			// Shifts the landing point by that distance in the centre-to-ball direction, giving
			// the intended target before the curve.
			Vector3 newTargetPosition = actualPos + (currentFootball.transform.position - curveCentre).normalized * distance;
			// Blends the intended target towards the point where the line from the ball through it
			// crosses the depth of the landing point. The weight is the spin factor scaled by
			// posMultiplier: 0.5 × 0.6 gives 0.3, so harder curl moves the aim further. When the
			// lines are parallel the intersection is NaN, and the blend is then discarded below.
			Vector3 finalPos = Vector3.Lerp(newTargetPosition, FindIntersectionOfTwoLines(actualPos, new Vector3(newTargetPosition.x, newTargetPosition.y, actualPos.z), newTargetPosition, currentFootball.transform.position, out bool isPosNotPossible), Mathf.Lerp(0, posMultiplier, spinFactor));

			
			if(!isPosNotPossible)
				transformTarget.position = finalPos;
			else
				transformTarget.position = actualPos;

			//New form of getting velocity.
			time = GetTime(GetDistance());
			velocity = GetTrajectoryVelocity(currentFootball.transform.position, transformTarget.position, time, Physics.gravity);
			shootDirection = velocity.normalized;
			currentShotConfig.velocity = velocity.magnitude;

			//actual point where the ball will be going
			transformActualTarget.position = GetTargetPosition(velocity, currentFootball.transform.position, time, Physics.gravity + GetWindDirection() * WindManager.Instance.wind);
		
			// The argument order puts newTargetPosition into intendedPos and the first-pass
			// landing point into finalPos.
			currentFootball.OnShoot(GetFootballShotInfo(shootDirection, GetWindDirection(), curveCentre, magnusForceMag, currentFootball.transform.position, newTargetPosition, actualPos));

			if (goalKeeperAnimator.gameObject.activeInHierarchy)
			{
				goalKeeperAnimator.SaveGoal(transformActualTarget.position, time);
			}

			EventManager.RaiseOnBallShoot(shootDirection);
		}
		else
		{
			Debug.Log("CurrentFootball is NULL......................");
		}
	}


	/// <summary>
	/// Sets the target position.
	/// </summary>
	/// <param name="angle">Angle.</param>
	private void SetTargetPosition(float angle)
	{
		float newX = 1 - angle / 180;
		float gameFactor = Mathf.InverseLerp(heightRangeForElevation.x, heightRangeForElevation.y, touchDistance * touchDistanceElevationController);
		DebugValue("Elevation Of Ball", heightRangeForElevation.x, heightRangeForElevation.y, touchDistance, touchDistanceElevationController, gameFactor);
		transformTarget.position = new Vector3(
			Mathf.Lerp(transformBL.position.x, transformBR.position.x, newX),
			Mathf.Lerp(transformBL.position.y, transformTL.position.y, gameFactor),
			goalKeeperAnimator.startPos.z
		);

		debugSphere.position = transformTarget.position;
	}

	/// <summary>
	/// Finds the intersection of two lines. does following operation (m1x - c1)-(m2x - c2)=0 to find value of x, then using x and m1(lineAx + lineBy = lineC) to find value of y, then modified value of y to lie on the goalpost height is assigned.
	/// </summary>
	/// <returns>The intersection of two lines.</returns>
	/// <param name="s1">The s1.</param>
	/// <param name="e1">The e1.</param>
	/// <param name="s2">The s2.</param>
	/// <param name="e2">The e2.</param>
	Vector3 FindIntersectionOfTwoLines(Vector3 s1, Vector3 e1, Vector3 s2, Vector3 e2, out bool isPosNotPossible)
	{
		float lineA = e1.z - s1.z;
		float lineB = s1.x - e1.x;
		float lineC = lineA * s1.x + lineB * s1.z;

		float lineD = e2.z - s2.z;
		float lineE = s2.x - e2.x;
		float lineF = lineD * s2.x + lineE * s2.z;

		// Lines are parallel
		float determinant = lineA * lineE - lineD * lineB;
		// Both lines are written as A·x + B·z = C on the XZ plane. A determinant under 0.01 counts
		// as parallel and sets the flag, so the caller falls back to its own point. Y is copied
		// from s1.
		if (float.IsNaN(determinant) || System.Math.Abs(determinant) < 0.01)
		{
			isPosNotPossible = true;
			return new Vector3(float.NaN, float.NaN, float.NaN);
		}
		isPosNotPossible = false;
		return new Vector3((lineE * lineC - lineB * lineF) / determinant, s1.y, (lineA * lineF - lineD * lineC) / determinant);
	}


	/// <summary>
	/// To check debug value- for implementation purpose of the ball shot. This is a debugging method.
	/// </summary>
	/// <param name="valueName">Value name.</param>
	/// <param name="rangeX">Range x.</param>
	/// <param name="rangeY">Range y.</param>
	/// <param name="originalValue">Original value.</param>
	/// <param name="multiplierValue">Multiplier value.</param>
	/// <param name="finalValue">Final value.</param>
	private void DebugValue(string valueName, float rangeX, float rangeY, float originalValue, float multiplierValue, float finalValue)
	{
	}

	/// <summary>
	/// Debugs the value- for calculation of the velocity in case of swipe based algorithm.
	/// </summary>
	/// <returns>The velocity.</returns>
	/// <param name="d0">D0.</param>
	/// <param name="d">D.</param>
	/// <param name="t">T.</param>
	/// <param name="a">The alpha component.</param>
	Vector3 GetMyVelocity(Vector3 d0, Vector3 d, float t, Vector3 a)
	{
		return (d - d0 - 0.5f * a * t * t) / t;
	}

	/// <summary>
	/// Debug value- To get the final target position of ball shoot as calculated mathematically- for calculation of the velocity in case of swipe based algorithm.
	/// </summary>
	/// <returns>The my target position.</returns>
	/// <param name="u">The unity component.</param>
	/// <param name="d0">D0.</param>
	/// <param name="t">T.</param>
	/// <param name="a">The alpha component.</param>
	Vector3 GetMyTargetPosition(Vector3 u, Vector3 d0, float t, Vector3 a)
	{
		return d0 + u * t
			+ 0.5f * a * t * t;
	}


	/// <summary>
	/// To get the velocity of ball towards the target position from starting position with applicable gravity and time taken.
	/// </summary>
	/// <returns>The trajectory velocity.</returns>
	/// <param name="startingPosition">Starting position.</param>
	/// <param name="targetPosition">Target position.</param>
	/// <param name="lob">Lob,equivalent to time in seconds.</param>
	/// <param name="gravity">Gravity.</param>
	public static Vector3 GetTrajectoryVelocity(
		Vector3 startingPosition,
		Vector3 targetPosition,
		float lob,
		Vector3 gravity)
	{
		float deltaTime = Time.fixedDeltaTime;
		float steps = Mathf.Ceil(1 / deltaTime);
		// N is the number of physics steps in lob seconds and is not rounded. A lob of zero makes
		// N zero and the division below undefined, so lob must be positive.
		float N = lob * steps;

		Vector3 force = deltaTime * deltaTime * gravity;
		Vector3 P = targetPosition;
		Vector3 P0 = startingPosition;

		// Solves for the start velocity under stepwise motion. After N fixed steps the position is
		// P0 + v0·N·dt + g·dt²·(1+2+…+N), and (N²+N)/2 is that sum. Example: dt 0.02 and lob 0.8 s
		// give steps 50, N 40, sum 820, and a drop of 820 × 0.0004 × -9.81 ≈ -3.218. For a target
		// 20 ahead on z, v0 = (0, 3.218, 20) / 0.8 = (0, 4.02, 25).
		Vector3 v0 = ((P0 + (N * N + N) * force / 2f - P) * -1) / N;
		v0 /= deltaTime;

		return v0;
	}
	/// <summary>
	/// To get the position considering gravity towards the velocity given to apply from starting position.
	/// </summary>
	/// <returns>The target position.</returns>
	/// <param name="velocity">Velocity.</param>
	/// <param name="startingPosition">Starting position.</param>
	/// <param name="lob">Lob.</param>
	/// <param name="gravity">Gravity.</param>
	public static Vector3 GetTargetPosition(
		 Vector3 velocity,
		 Vector3 startingPosition,
		 float lob,
		 Vector3 gravity)
	{
		float deltaTime = Time.fixedDeltaTime;
		float steps = Mathf.Ceil(1 / deltaTime);
		float N = lob * steps;

		Vector3 force = deltaTime * deltaTime * gravity;
		Vector3 P0 = startingPosition;

		// This is the inverse of GetTrajectoryVelocity: with the same gravity it returns that
		// method's target. Callers pass gravity plus wind, so the result is where wind carries a
		// shot that was aimed without it.
		return P0 + (N * N + N) * force / 2f + velocity * N * deltaTime;
	}

	/// <summary>
	/// Defined is point on ball is feasible for swipe towards ball.
	/// </summary>
	/// <returns><c>true</c>, if pointer on ball was ised, <c>false</c> otherwise.</returns>
	/// <param name="position">Position.</param>
	bool IsPointerOnBall(Vector2 position)
	{
		// The ray is only 10 units long, so the ball must lie within that distance of the main
		// camera for a swipe to start.
		return (Physics.Raycast(Camera.main.ScreenPointToRay(position), 10, maskDetectBall));
	}

	
	
	

	/// <summary>
	/// To generate random position for the ball within the range of ball production according to the controls such as 'isTestPosition, testDistance, testAngle,maxDistance, minDistance, angleRange'
	/// </summary>
	/// <returns>The generated ball position.</returns>
	private Vector3 GetGeneratedBallPosition()
	{
		// Reset first so that rotations from earlier balls do not add up.
		transformBallPositionGenerator.localRotation = Quaternion.identity;
		if (!isTestPosition)
		{
			// A negative local z puts the ball behind the generator, between minDistance and
			// maxDistance away, turned by up to ±angleRange.
			transformBallPositionRef.localPosition = new Vector3(transformBallPositionRef.localPosition.x, transformBallPositionRef.localPosition.y, -GameManager.Instance.GetSkillzRandomNumberBetween(minDistance, maxDistance));
			float angle = GameManager.Instance.GetSkillzRandomNumberBetween(-angleRange, angleRange);
			transformBallPositionGenerator.Rotate(0, angle, 0);
		}
		else
		{
			transformBallPositionRef.localPosition = new Vector3(transformBallPositionRef.localPosition.x, transformBallPositionRef.localPosition.y, -Mathf.Clamp(testDistance, minDistance, maxDistance));
			transformBallPositionGenerator.Rotate(0, Mathf.Clamp(testAngle, -angleRange, angleRange), 0);
		}
		return transformBallPositionRef.position;
	}

	/// <summary>
	/// To shoot ball from the swipe algorithm in Hyper Casual category.
	/// </summary>
	/// <param name="position">Position.</param>
	void ShootBall(Vector2 position)
	{
		float distance = Vector2.Distance(pointerDownPosition, position);
		// A swipe shorter than minSwipeFactor of the screen's height is no shot.
		if (distance < minSwipeFactor * Screen.height)
		{
			canShoot = false;
			UIManager.Instance.gamePlayView.TurnOffLineRenderer();
			return;
		}
		SetTouchInputTime();
		SetTouchDistance();

		Vector3 mousePos= Input.mousePosition;

		RaycastHit _hit;
		// The detection layer gives the exact hit; failing that, an environment hit is clamped
		// into the detector box. If neither ray hits, the target keeps its previous position. The
		// ray uses Input.mousePosition, not the position argument.
		if(Physics.Raycast(CameraManager.Instance.mainCamera.ScreenPointToRay(mousePos),out _hit, detectionDistance, layerMaskToDetect))
        {
			debugSphere.transform.position = _hit.point;
		}
		else if (Physics.Raycast(CameraManager.Instance.mainCamera.ScreenPointToRay(mousePos), out _hit, detectionDistance, environmentLayerMask))
		{
			debugSphere.transform.position = GetBallPos(_hit.point);
		}

		// Recorded after the raycast so replay can restore the final target without casting again.
		// The touch list is copied because ClearPositions empties it on the next swipe.
		if (GameManager.Instance.isFairnessTestingOn)
		{
			ShotInput currentShotInput = new ShotInput();
			currentShotInput.finalPosition = position;
			currentShotInput.debugSpherePos = debugSphere.transform.position;
			currentShotInput.shotTime = touchInputTime;
			currentShotInput.pointerDownPosition = pointerDownPosition;
			currentShotInput.transformedTouchInputs = new List<Vector3>(transformedTouchPositionsOfInput);


			GameManager.Instance.gameInfo.gameShotInputs.Add(currentShotInput);
		}

		//Local Rotation of a Vector2 Direction is being found.
		//By default, the local direction is right.
		//The Quaternion Angle can be retrieved by following
		// Quaternion.FromToRotation(Vector2.right, (position- pointerDownPosition).normalized).eulerAngles on Input Touch.
		//Here we can also use Mathf.Atan2() function but for simplicity Vector2.Angle() is being used.
		float angle = Vector2.Angle(Vector2.right, (position - pointerDownPosition).normalized);
		ShootBall(angle);
		
		canShoot = false;
		
		if (UIManager.Instance.gamePlayView.gameObject.activeInHierarchy)
		{
			UIManager.Instance.gamePlayView.TurnOffLineRenderer();
		}


	}

	/// <summary>
	/// To shoot ball from the next recorded shot input of the accepted challenge.
	/// </summary>
	void ShootBall()
    {
		// Each call consumes one recorded shot and advances the index. Reading past the last
		// recorded shot throws, so calls must not exceed gameShotInputs.Count.
		ShotInput currentShotInput = GameManager.Instance.acceptChallengeInfo.gameShotInputs[GameManager.Instance.acceptChallengeInfo.currentShotIndex];
		GameManager.Instance.acceptChallengeInfo.currentShotIndex++;
		pointerDownPosition = currentShotInput.pointerDownPosition;

		Vector2 position = currentShotInput.finalPosition;
		
		transformedTouchPositionsOfInput = new List<Vector3>(currentShotInput.transformedTouchInputs);
		
		// Replay does not go through ClearPositions, and GetDirectionOfSpin expects this list to
		// be empty.
		pathDirectionVectorsForSpinOfBall.Clear();
		// The recorded duration replaces Time.time, so flight time and lift match the original
		// shot.
		touchInputTime = currentShotInput.shotTime;
		SetTouchDistance();

		// Restores the recorded target instead of raycasting, so the aim does not depend on the
		// current camera.
		debugSphere.transform.position = currentShotInput.debugSpherePos;


		float angle = Vector2.Angle(Vector2.right, (position - pointerDownPosition).normalized);
		ShootBall(angle);

		canShoot = false;

		UIManager.Instance.gamePlayView.TurnOffLineRenderer();
	}

	/// <summary>
	/// To set ball postion as per the clamped range of the detector.
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="environmentHitPos">Environment hit position.</param>
	Vector3 GetBallPos(Vector3 environmentHitPos)
	{
		Vector3 pos = environmentHitPos;

		// Each axis is clamped on its own to the detector box, and depth always comes from
		// ballPosDetector. The ranges assume x ≤ y.
		if (environmentHitPos.y < detectorYRange.x)
		{
			pos.y = detectorYRange.x;
		}
		else if (environmentHitPos.y > detectorYRange.y)
		{
			pos.y = detectorYRange.y;
		}

		if (environmentHitPos.x < detectorXRange.x)
		{
			pos.x = detectorXRange.x;
		}
		else if (environmentHitPos.x > detectorXRange.y)
		{
			pos.x = detectorXRange.y;
		}

		pos.z = ballPosDetector.transform.position.z;

		return pos;
	}

	/// <summary>
	/// To clear the list. This is basically to ensure revalidation of ball shoot algorithm via new swipe configuration.
	/// </summary>
	void ClearPositions()
	{
		actualTouchPositionsOfInput.Clear();
		transformedTouchPositionsOfInput.Clear();
		pathDirectionVectorsForSpinOfBall.Clear();
	}

	/// <summary>
	/// This function collects Vector3 and Vector3 coordinates of the swipe after converting from Vector2 to world coordinates via 'TransformVectorToXZPlane' function.
	/// </summary>
	/// <param name="position">Position.</param>
	void AddTouchPos(Vector2 position)
	{
		actualTouchPositionsOfInput.Add(position);
		transformedTouchPositionsOfInput.Add(TransformVectorToXZPlane(position));
	}


	#region Direction Of Spin Ball.

	/// <summary>
	/// To get the direction of the spin of the ball based on ideal vector coordinates for the arc of the swipe. Here, maximum magnitude is considered to get the direction of the arc. This is the arc the swipe on screen forms before and after taking 'Perpendicular Component'.
	/// </summary>
	/// <returns>The direction of spin.</returns>
	Vector3 GetDirectionOfSpin()
	{		
		// Needs at least one recorded point; pointer down always adds the first.
		Vector3 startPos = transformedTouchPositionsOfInput[0];
		Vector3 endPos = transformedTouchPositionsOfInput[transformedTouchPositionsOfInput.Count - 1];
		maxMagnitudeDirection = Vector3.zero;
		// Path vectors are appended and then read back by index i, so the list must start empty.
		// ClearPositions and the replay path clear it beforehand.
		for (int i = 0; i < transformedTouchPositionsOfInput.Count; i++)
		{
			pathDirectionVectorsForSpinOfBall.Add(GetSpinDirectionVector(startPos, endPos, transformedTouchPositionsOfInput[i]));

			// The point furthest from the chord between the first and last touch gives the bow of
			// the swipe, and its x sign gives the side. Example: chord (100,100)-(100,500) and
			// point (160,300) give (60,0,0), a bow of 60 pixels to the right.
			if(pathDirectionVectorsForSpinOfBall[i].magnitude>maxMagnitudeDirection.magnitude)
            {
				maxMagnitudeDirection = pathDirectionVectorsForSpinOfBall[i];
			}

			if (i != 0)
            {
				Debug.DrawLine(transformedTouchPositionsOfInput[i], transformedTouchPositionsOfInput[i - 1], Color.green, 5);
			}
		}
		return maxMagnitudeDirection;
	}

	/// <summary>
	/// Takes a pair of Vector3 coordinates and third Vector3 as touch postion using 'GetPerpendicularPointOnLine' function to return norm or absolute value as vector3 direction value.
	/// </summary>
	/// <returns>The spin direction vector.</returns>
	/// <param name="startPos">Start position.</param>
	/// <param name="endPos">End position.</param>
	/// <param name="touchPos">Touch position.</param>
	Vector3 GetSpinDirectionVector(Vector3 startPos, Vector3 endPos, Vector3 touchPos)
	{
		//converting given vector2 position to related vector xz plane by swaping x and y axis.
		Vector3 perpendicularPoint = GetPerpendicularPointOnLine(startPos.x, startPos.z, endPos.x, endPos.z, touchPos.x, touchPos.z);

		Debug.DrawLine(touchPos, perpendicularPoint, Color.red, 5);

		return touchPos - perpendicularPoint;
	}


	/// <summary>
	/// converts given vector2 position to related vector xz plane by swaping x and y axis.
	/// </summary>
	/// <returns>The vector to xz plane.</returns>
	/// <param name="xyVector">Xy vector.</param>
	Vector3 TransformVectorToXZPlane(Vector2 xyVector)
	{
		return new Vector3(xyVector.x, 0f, xyVector.y);
	}


	#endregion

	/// <summary>
	/// This method returns the football shot info from the config values provided, information used while making ball trajectory for ball.
	/// </summary>
	/// <returns>The football shot info.</returns>
	/// <param name="direction">Direction.</param>
	/// <param name="windDirection">Wind direction.</param>
	/// <param name="magnusForceRadiousPoint">Magnus force radious point.</param>
	/// <param name="magnusForceMagnitude">Magnus force magnitude.</param>
	/// <param name="footballPos">Football position.</param>
	/// <param name="intendedPos">Intended position.</param>
	/// <param name="finalPos">Final position.</param>
	FootballShotInfo GetFootballShotInfo(Vector3 direction,Vector3 windDirection,Vector3 magnusForceRadiousPoint,float magnusForceMagnitude, Vector3 footballPos,Vector3 intendedPos,Vector3 finalPos)
    {
		return new FootballShotInfo() { direction = direction, windDirection = windDirection, magnusForceMagnitude = magnusForceMagnitude, magnusForceRadiousPoint = magnusForceRadiousPoint, footballPos= footballPos,finalPos=finalPos,intededPos = intendedPos };
	}

	/// <summary>
	/// Sets the touch distance.
	/// </summary>
	void SetTouchDistance()
	{
		// Straight-line length in pixels between the first and last swipe point; the path shape
		// does not count.
		touchDistance = Vector3.Distance(transformedTouchPositionsOfInput[0], transformedTouchPositionsOfInput[transformedTouchPositionsOfInput.Count - 1]);
	}

	/// <summary>
	/// Sets the touch input time.
	/// </summary>
	void SetTouchInputTime()
	{
		touchInputTime = Time.time - pointerDownTime;
	}

	#region Perpendicular Point Of Line

	/// <summary>
	/// Makes a line parallel by using distance between a line and force position (direction) on that line then later add that distance to the drag position to get the target position (That will intersect on goal post height).
	/// </summary>
	/// <returns>The perpendicular point on line.</returns>
	/// <param name="x1">The first x coordinate.</param>
	/// <param name="y1">The first y coordinate.</param>
	/// <param name="x2">The second x coordinate.</param>
	/// <param name="y2">The second y coordinate.</param>
	/// <param name="x3">The third x coordinate.</param>
	/// <param name="y3">The third y coordinate.</param>
	Vector3 GetPerpendicularPointOnLine(float x1, float y1, float x2, float y2, float x3, float y3)
	{
		// Projects point 3 onto the line through points 1 and 2. The second coordinate goes into z
		// and y is zero. Example: line (0,0)-(10,0) and point (3,4) give k = -0.4 and (3,0,0). If
		// points 1 and 2 coincide, the denominator is zero.
		float k = ((y2 - y1) * (x3 - x1) - (x2 - x1) * (y3 - y1)) / (Mathf.Pow(y2 - y1, 2) + Mathf.Pow(x2 - x1, 2));
		return new Vector3(x3 - k * (y2 - y1), 0, y3 + k * (x2 - x1));
	}
	#endregion

	#region Magnus Effect
	/// <summary>
	/// Gets the magnus effect force. This is of the implementation of magnus effect theory to implement spin of a ball, without considering any driving force. The magnus force is perpendicular to direction of ball velocity and ball spin axis.
	/// </summary>
	/// <returns>The magnus effect force.</returns>
	/// <param name="velocityOfBall">Velocity of ball.</param>
	float GetMagnusEffectForce(float velocityOfBall)
    {
		// The force grows linearly with spin and speed, so zero spin gives zero force and the
		// radius below divides by zero.
		return liftCoefficient * magnusForceMultiplierConstant * densityOfAir * spinOfBall * velocityOfBall * Mathf.Pow(radiousOfBall, 3);
	}

	/// <summary>
	/// Gets the radious of magnus effect. This is of the implementation of magnus effect theory to implement radious of ball spin, without considering any driving force that acts on the ball ball. The magnus force is radial.
	/// </summary>
	/// <returns>The radious of magnus effect.</returns>
	/// <param name="magnusForce">Magnus force.</param>
	/// <param name="velocityOfBall">Velocity of ball.</param>
	float GetRadiousOfMagnusEffect(float magnusForce, float velocityOfBall)
    {
		// Since the force is linear in speed, the radius also grows linearly with speed: faster
		// shots curve less.
		return Mathf.Pow(velocityOfBall,2)*massOfBall/ magnusForce;
	}

	/// <summary>
	/// Gets the spin of ball using spin range provided.
	/// </summary>
	/// <returns>The spin of ball.</returns>
	/// <param name="suppressedDirection">Suppressed direction.</param>
	/// <param name="finalPosDirectionVector">Final position direction vector.</param>
	/// <param name="timeOfShot">Time of shot.</param>
	float GetSpinOfBall(Vector3 suppressedDirection, Vector3 finalPosDirectionVector, float timeOfShot)
    {
		// InverseLerp clamps to 0..1. The bow magnitude is in screen pixels, because touch points
		// are raw screen coordinates. Example: bow 60, suppressor 1 and range (0,120) give 0.5;
		// spinOfBallRange (1,3) then gives 2. The result is never negative, so callers set the
		// sign from the bow direction.
		spinFactor = Mathf.InverseLerp(touchInputSpinMagnitudeRange.x, touchInputSpinMagnitudeRange.y, (suppressedDirection.magnitude * touchInputSuppressor));
		return Mathf.Lerp(spinOfBallRange.x, spinOfBallRange.y, spinFactor);
	}

	/// <summary>
	/// Gets the circle centre points from two points and radius to form two proper Vector3 points to shape the arc of ball trajectory that can be mathematically feasible. 
	/// </summary>
	/// <returns>The circle centre points from two points and radius.</returns>
	/// <param name="x1">The first x coordinate.</param>
	/// <param name="y1">The first y coordinate.</param>
	/// <param name="x2">The second x coordinate.</param>
	/// <param name="y2">The second y coordinate.</param>
	/// <param name="r">The radius.</param>
	List<Vector3> GetCircleCentrePointsFromTwoPointsAndRadius(float x1, float y1, float x2, float y2, float r)
	{
		float q = Mathf.Sqrt(Mathf.Pow((x2 - x1), 2) + Mathf.Pow((y2 - y1), 2));
		float y3 = (y1 + y2) / 2;
		float x3 = (x1 + x2) / 2;
		// The centres sit off the chord midpoint along the chord's normal, at h = √(r² - (q/2)²).
		// Example: (0,0), (0,20) and r 85.24 give q 20 and h ≈ 84.65, so the centres are (∓84.65,
		// 0, 10). This needs q > 0 and r ≥ q/2; a shorter radius takes the root of a negative
		// number.
		float x = Mathf.Sqrt(Mathf.Pow(r, 2) - Mathf.Pow((q / 2), 2)) * (y1 - y2) / q;
		float y = Mathf.Sqrt(Mathf.Pow(r, 2) - Mathf.Pow((q / 2), 2)) * (x2 - x1) / q;

		List<Vector3> points = new List<Vector3>();
		points.Add( new Vector3(x3 + x, 0, y3 + y));
		points.Add( new Vector3(x3 - x, 0, y3 - y));
		return points;
	}

	#endregion


	#endregion


	private IEnumerator MakePreDefinedShot()
    {
		yield return new WaitForSeconds(1.0f);
		ShootBall();
	}


	#region EventCallBacks

	/// <summary>
	/// This is the handler of the pointer down callback.
	/// </summary>
	/// <param name="position">Position.</param>
	void InputManager_onPointerDown(Vector2 position)
	{
		// A swipe starts only on the ball and only once per ball, and the points of the earlier
		// swipe are cleared first.
		if (isUserInput && !isShootOnce && IsPointerOnBall(position))
		{
			ClearPositions();
			AddTouchPos(position);
			UIManager.Instance.gamePlayView.AddTouchPositionToLineRenderer(position);
			if (GameManager.Instance.gameState == GameState.GAME_PLAY)
			{
				GameManager.Instance.gameMode.OnTapInput();
			}

			canShoot = true;
			pointerDownPosition = position;
			pointerDownTime = Time.time;
		}
	}

	/// <summary>
	/// This is the handler of the pointer drag callback.
	/// </summary>
	/// <param name="position">Position.</param>
	void InputManager_onPointerDrag(Vector2 position)
	{
		if (!isShootOnce && canShoot )
		{
			AddTouchPos(position);
			UIManager.Instance.gamePlayView.AddTouchPositionToLineRenderer(position);
			// A drag held longer than swipeDetectionTime shoots without waiting for pointer up.
			// ShootBall then clears canShoot, so the release does nothing.
			if (Time.time-pointerDownTime>swipeDetectionTime)
			{
				ShootBall(position);
			}
		}
	}

	/// <summary>
	/// This is the handler of the pointer up callback.
	/// </summary>
	/// <param name="position">Position.</param>
	void InputManager_OnPointerUp(Vector2 position)
	{
		if (canShoot)
		{
			ShootBall(position);
		}
	}

	/// <summary>
	/// This is the handler of generate ball callback.
	/// </summary>
	void EventManager_onGenerateBall()
	{
		// The flags are reset so the new ball accepts exactly one swipe.
		canShoot = false;
		isShootOnce = false;
		currentShotConfig = new ShotConfig();
		currentShotConfig.ballPosition = GetGeneratedBallPosition();
		currentFootball = Instantiate(prefabFootball);
		currentFootball.Init(currentShotConfig);

		EventManager.RaiseOnBallGenerated();

		if(FireballMode.Instance.IsFireballModeOn())
        {
			currentFootball.EnableFireballEffect();

		}
	}
	#endregion

}

/// <summary>
/// A data entity for trajectory of ball.
/// </summary>
public class FootballShotInfo
{
	public Vector3 direction;
	public Vector3 windDirection;
	public float magnusForceMagnitude;
	public Vector3 magnusForceRadiousPoint;
	public Vector3 footballPos;
	public Vector3 finalPos;
	public Vector3 intededPos;
}
