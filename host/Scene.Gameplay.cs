// The scene's pitch: the goal and its colliders, the ball position generator with the main camera, the managers
// that gameplay reaches, goGamePlay with the shooter, the kicker and the goalkeeper, and the gameplay prefabs.
// The goal line is z = 0, the mouth x -3.66..3.66 and y 0..2.44; the ball comes from negative z.
using System.Collections.Generic;
using CameraFunctions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>
        /// Masks below are built as 1 &lt;&lt; layer, so AimGoal gives 256, AimEnvironment 512 and
        /// DetectBall 1024.
        /// </summary>
        public const int AimGoalLayer = 8, AimEnvironmentLayer = 9, DetectBallLayer = 10, BallLayer = 12;
        /// <summary>
        /// Goal mouth sizes in metres: 7.32 wide and 2.44 high. The goal-line positions in both
        /// Scene files derive from these.
        /// </summary>
        const float GoalHalfWidth = 3.66f, GoalHeight = 2.44f;

        /// <summary>
        /// The public fields are read by Scene.Game's builders and by the host. The private ones
        /// carry objects from one builder to the next: BuildShooter reads net and
        /// ballPositionGenerator.
        /// </summary>
        public static GameObject goGamePlay;
        public static Camera mainCamera;
        public static CircularTarget circularTarget;
        public static Transform environmentRoot;
        static FootballShooter footballShooter;
        static Cloth net;
        static Transform ballPositionGenerator;

        /// <summary>
        /// Order matters. BuildGoal and BuildBallPosition set net and ballPositionGenerator before
        /// BuildShooter reads them, and goGamePlay must exist before BuildShooter parents objects
        /// under it. environmentRoot is only created here; BuildGame's environments use it.
        /// </summary>
        static void BuildGameplay()
        {
            Root("InputManager").AddComponent<InputManager>();
            BuildGoal();
            BuildBallPosition();
            BuildManagers();
            goGamePlay = Root("GamePlay", false);
            BuildShooter();
            environmentRoot = Root("Environments").transform;
        }

        static void BuildGoal()
        {
            Transform goal = Root("Goal").transform;
            // A 400 × 1 × 400 box centred at y −0.5 puts the ground's top face at y 0.
            Box("Ground", goal, new Vector3(0f, -0.5f, 0f), new Vector3(400f, 1f, 400f), false).tag = "Env";
            // The goal trigger fills the 7.32 × 2.44 mouth and spans z 0.1 to 0.6, just behind the
            // line.
            Box("GoalTrigger", goal, new Vector3(0f, GoalHeight / 2f, 0.35f), new Vector3(2f * GoalHalfWidth, GoalHeight, 0.5f), true).tag = "Goal";
            // The net is a solid box 8.32 wide, spanning y 0 to 3, at z 1.5: a metre wider and
            // 0.56 higher than the mouth. Its Cloth goes to the shooter in BuildShooter.
            GameObject netObject = Box("Net", goal, new Vector3(0f, 1.5f, 1.5f), new Vector3(2f * GoalHalfWidth + 1f, 3f, 0.2f), false);
            netObject.tag = "Net";
            net = netObject.AddComponent<Cloth>();
            // Two thin trigger planes lie on the goal line. AimGoal covers exactly the mouth;
            // AimEnvironment is 40 wide and spans y −2 to 12. The shooter's layerMaskToDetect and
            // environmentLayerMask pick them by layer.
            Box("AimGoal", goal, new Vector3(0f, GoalHeight / 2f, 0f), new Vector3(2f * GoalHalfWidth, GoalHeight, 0.05f), true).layer = AimGoalLayer;
            Box("AimEnvironment", goal, new Vector3(0f, 5f, 0f), new Vector3(40f, 14f, 0.05f), true).layer = AimEnvironmentLayer;
            // GoalPostMiddle marks the centre of the mouth at (0, 1.22, 0).
            goal.gameObject.AddComponent<GoalPostRef>().transformGoalPostMiddle = Child("GoalPostMiddle", goal, new Vector3(0f, GoalHeight / 2f, 0f)).transform;

            // The circular target starts inactive, so modes that use it must enable it.
            circularTarget = Child("CircularTarget", goal, false).AddComponent<CircularTarget>();
            circularTarget.srTarget = circularTarget.gameObject.AddComponent<SpriteRenderer>();
            circularTarget.innerRadius = 0.2f;
            circularTarget.middleRadius = 0.4f;
            circularTarget.outerRadius = 0.6f;
            circularTarget.innerPoints = 100;
            circularTarget.middlePoints = 60;
            circularTarget.outerPoints = 40;
        }

        /// <summary>The generator at the goal's centre; the ball comes at its reference, the camera rides behind it.</summary>
        static void BuildBallPosition()
        {
            ballPositionGenerator = Root("BallPositionGenerator").transform;
            // BallPositionRef is the generator's first child, which BuildShooter relies on when it
            // takes GetChild(0). It sits 20 units out from the goal line.
            Transform reference = Child("BallPositionRef", ballPositionGenerator, new Vector3(0f, 0.25f, -20f)).transform;
            // The camera is a child of the reference, so it follows the ball position. It sits 1.8
            // up and 4 back and is pitched 8 degrees down toward the goal.
            GameObject cameraObject = Child("Main Camera", reference, new Vector3(0f, 1.8f, -4f));
            // The MainCamera tag is what lets Camera.main find it, and CommandRunner's screen
            // command needs that to project renderers.
            cameraObject.tag = "MainCamera";
            cameraObject.transform.localRotation = Quaternion.Euler(8f, 0f, 0f);
            mainCamera = cameraObject.AddComponent<Camera>();
            cameraObject.AddComponent<CameraManager>().mainCamera = mainCamera;
        }

        static void BuildManagers()
        {
            TargetGenerator targets = Root("TargetGenerator").AddComponent<TargetGenerator>();
            // One prefab per target type: stationary and moving share MakeTarget's round zones,
            // while the corner has only a sprite.
            targets.targetPrefabs.Add(new TargetPrefab { targetType = TargetType.STATIONARY, targetPrefab = MakeTarget<StationaryTarget>(TargetType.STATIONARY) });
            targets.targetPrefabs.Add(new TargetPrefab { targetType = TargetType.MOVING, targetPrefab = MakeTarget<MovingTarget>(TargetType.MOVING) });
            CornerTarget corner = Prefab("CornerTarget").AddComponent<CornerTarget>();
            corner.targetType = TargetType.CORNER;
            corner.gameObject.AddComponent<SpriteRenderer>();
            targets.targetPrefabs.Add(new TargetPrefab { targetType = TargetType.CORNER, targetPrefab = corner });
            // Generated targets stay within the mouth, x −3.66 to 3.66 and y 0 to 2.44; corner
            // triangles go at the two top corners.
            targets.xRangeOfGoalPos = new Vector2(-GoalHalfWidth, GoalHalfWidth);
            targets.yRangeOfGoalPos = new Vector2(0f, GoalHeight);
            targets.targetScaleRange_Stationary = new Vector2(0.8f, 1.2f);
            targets.targetScaleRange_Moving = new Vector2(0.8f, 1.2f);
            targets.lengthOfMotionRange = new Vector2(1f, 3f);
            targets.motionTimeRange = new Vector2(3f, 5f);
            targets.triangleLengthRange = new Vector2(0.8f, 1.2f);
            targets.trianglePositions.Add(new Vector3(-GoalHalfWidth, GoalHeight, 0f));
            targets.trianglePositions.Add(new Vector3(GoalHalfWidth, GoalHeight, 0f));
            targets.numberOfTargetsToBeGeneratedAtOnce = 3;
            // Five regions are created inactive, each with left and right markers left at their
            // default positions.
            for (int i = 0; i < 5; i++)
            {
                TargetRegion region = Child("Region" + i, targets.transform, false).AddComponent<TargetRegion>();
                region.leftMostPos = Child("LeftMostPos", region.transform).transform;
                region.rightMostPos = Child("RightMostPos", region.transform).transform;
                targets.targetRegions.Add(region);
            }

            ObstacleGenerator obstacles = Root("ObstacleGenerator").AddComponent<ObstacleGenerator>();
            obstacles.obstaclePrefab = Prefab("Obstacle").AddComponent<Obstacle>();
            obstacles.obstaclePrefab.tag = "Obstacle";
            obstacles.obstaclePrefab.animator = obstacles.obstaclePrefab.gameObject.AddComponent<Animator>();
            obstacles.obstaclePrefab.gameObject.AddComponent<MeshRenderer>();
            // The wall collider is 2 wide, 1.6 high and 0.3 thick, centred 0.8 up so its base
            // rests on the ground at y 0.
            BoxCollider wall = obstacles.obstaclePrefab.gameObject.AddComponent<BoxCollider>();
            wall.center = new Vector3(0f, 0.8f, 0f);
            wall.size = new Vector3(2f, 1.6f, 0.3f);

            Root("WindManager").AddComponent<WindManager>();

            PointRingManager rings = Root("PointRingManager").AddComponent<PointRingManager>();
            rings.pointRingPrefab = Prefab("PointRing").AddComponent<PointRing>();
            rings.pointRingPrefab.tag = "PointRing";
            rings.pointRingPrefab.gameObject.AddComponent<MeshRenderer>();
            // A trigger sphere of radius 1, so the ball passes through the ring instead of
            // bouncing off.
            SphereCollider hoop = rings.pointRingPrefab.gameObject.AddComponent<SphereCollider>();
            hoop.radius = 1f;
            hoop.isTrigger = true;
            rings.pointRingPrefab.srShadow = Child("Shadow", rings.pointRingPrefab.transform).AddComponent<SpriteRenderer>();
            // A mask of 1 selects layer 0 only; the football's shadow uses the same mask.
            rings.pointRingPrefab.maskGround = 1;
            rings.xRangePosOfPointRing = new Vector2(-1f, 1f);
            rings.yRangePosOfPointRing = new Vector2(0.8f, 2f);
            rings.scaleRangeOfPointRing = new Vector2(0.8f, 1.2f);
            rings.positionFromBallRatioRange = new Vector2(0.3f, 0.7f);

            FireballMode fireball = Root("FireballMode").AddComponent<FireballMode>();
            fireball.numberOfStreak = 3;
            fireball.durationOfModeInSeconds = 12f;

            FXManager fx = Root("FXManager").AddComponent<FXManager>();
            fx.goRibbonFX = Child("RibbonFX", fx.transform, false);
            fx.scoreTextPrefab = Prefab("ScoreText").AddComponent<Text>();
            fx.fireParticlesPrefab = Prefab("FireParticles");
            fx.wrongSignPrefab = Prefab("WrongSign");
            fx.hitEffectPrefab = Prefab("HitEffect");
            fx.goalpostFXPrefab = Prefab("GoalpostFX");
            fx.scoreTextColors = new[] { Color.yellow, Color.red, Color.blue, Color.green, Color.white };
        }

        static void BuildShooter()
        {
            Transform gamePlay = goGamePlay.transform;
            FootballShooter shooter = Child("FootballShooter", gamePlay).AddComponent<FootballShooter>();
            footballShooter = shooter;
            shooter.prefabFootball = MakeFootball();
            // 1 << 10 matches the layer MakeFootball gives the ball's DetectBall child.
            shooter.maskDetectBall = 1 << DetectBallLayer;
            shooter.forceReference = Child("ForceReference", gamePlay).transform;
            shooter.clothNet = net;
            shooter.fakeLight = Child("FakeLight", gamePlay).transform;
            // 90 degrees about x turns the fake light to point straight down.
            shooter.fakeLight.rotation = Quaternion.Euler(90f, 0f, 0f);
            // A linear curve from (0,0) to (1,1), so inputs from 0 to 1 map to themselves.
            shooter.angleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            // Three corners fix the mouth's plane and extent: top-left, bottom-left and
            // bottom-right.
            shooter.transformTL = Child("GoalTL", gamePlay, new Vector3(-GoalHalfWidth, GoalHeight, 0f)).transform;
            shooter.transformBL = Child("GoalBL", gamePlay, new Vector3(-GoalHalfWidth, 0f, 0f)).transform;
            shooter.transformBR = Child("GoalBR", gamePlay, new Vector3(GoalHalfWidth, 0f, 0f)).transform;
            shooter.transformTarget = Child("ShotTarget", gamePlay).transform;
            shooter.transformActualTarget = Child("ActualShotTarget", gamePlay).transform;
            shooter.debugSphere = Child("DebugSphere", gamePlay).transform;
            shooter.transformBallPositionGenerator = ballPositionGenerator;
            // GetChild(0) is BallPositionRef from BuildBallPosition; ballPos points at the same
            // transform.
            shooter.transformBallPositionRef = shooter.transformBallPositionGenerator.GetChild(0);
            shooter.ballPos = shooter.transformBallPositionRef;
            shooter.isUserInput = true;
            shooter.testDistance = 20f;
            shooter.touchTimeRange = new Vector2(0.1f, 0.6f);
            shooter.touchInputSpinMagnitudeRange = new Vector2(10f, 120f);
            shooter.touchInputDistanceRange = new Vector2(0f, 1000f);
            shooter.heightRangeForElevation = new Vector2(0f, 1000f);
            shooter.ballFlightMinMaxHeight = new Vector2(0.5f, 2f);
            shooter.touchInputTimeController = 1f;
            shooter.touchInputSuppressor = 1f;
            shooter.touchDistanceController = 1f;
            shooter.touchDistanceElevationController = 1f;
            shooter.posMultiplier = 0.6f;
            shooter.liftCoefficient = 1f;
            shooter.densityOfAir = 1.2f;
            shooter.spinOfBallRange = new Vector2(0f, 3f);
            // Radius 0.11 and mass 0.43; MakeFootball sets the same mass on the Rigidbody.
            shooter.radiousOfBall = 0.11f;
            shooter.massOfBall = 0.43f;
            shooter.detectionDistance = 100f;
            shooter.layerMaskToDetect = 1 << AimGoalLayer;
            shooter.environmentLayerMask = 1 << AimEnvironmentLayer;
            shooter.detectorXRange = new Vector2(-5f, 5f);
            shooter.detectorYRange = new Vector2(0f, 4f);
            shooter.ballPosDetector = Child("BallPosDetector", gamePlay).transform;

            // The kicker stands at z −21, one unit behind the ball reference and half a unit to
            // its left as the camera sees it.
            GameObject player = Child("Player", gamePlay, new Vector3(-0.5f, 0f, -21f));
            player.AddComponent<MeshRenderer>();
            shooter.playerAnimator = player.AddComponent<PlayerAnimator>();
            shooter.playerAnimator.animator = player.AddComponent<Animator>();

            shooter.goalKeeperAnimator = BuildGoalkeeper(gamePlay);
        }

        static GoalKeeperAnimator BuildGoalkeeper(Transform gamePlay)
        {
            GameObject keeper = Child("Goalkeeper", gamePlay);
            keeper.tag = "Goalkeeper";
            keeper.AddComponent<MeshRenderer>();
            BoxCollider body = keeper.AddComponent<BoxCollider>();
            // A 0.8 × 1.8 × 0.4 body centred 0.9 up, so its base stands on y 0.
            body.center = new Vector3(0f, 0.9f, 0f);
            body.size = new Vector3(0.8f, 1.8f, 0.4f);
            GoalKeeperAnimator animator = keeper.AddComponent<GoalKeeperAnimator>();
            animator.animator = keeper.AddComponent<Animator>();
            // The keeper starts 0.3 in front of the goal line, turned 180 degrees to face −z and
            // the kicker.
            animator.startPos = new Vector3(0f, 0f, -0.3f);
            animator.startEulerRot = new Vector3(0f, 180f, 0f);
            animator.transformPrediction = Child("Prediction", gamePlay).transform;
            animator.minMaxRangeZ = new Vector2(-0.5f, 0.5f);
            // The keeper faces the kicker, so its left is +x. Zones: near the body, then low and high, then far.
            Transform zones = Child("GoalkeeperZones", gamePlay).transform;
            // Each zone is a rectangle on the goal line, given by its bottom-left and top-right
            // corners, with trigger values 1 to 8. Near zones run 0.4 to 1.5 from the centre at
            // full height, side zones run 1.5 to 3 and split at y 1.2, and far zones run from 3 to
            // 4.16, half a unit past the post.
            animator.gkAnimConfigs = new[]
            {
                Zone(zones, GKAnim.NEAR_LEFT, 1, 0.4f, 0f, 1.5f, GoalHeight),
                Zone(zones, GKAnim.NEAR_RIGHT, 2, -1.5f, 0f, -0.4f, GoalHeight),
                Zone(zones, GKAnim.LEFT_DOWN, 3, 1.5f, 0f, 3f, 1.2f),
                Zone(zones, GKAnim.LEFT_UP, 4, 1.5f, 1.2f, 3f, GoalHeight),
                Zone(zones, GKAnim.RIGHT_DOWN, 5, -3f, 0f, -1.5f, 1.2f),
                Zone(zones, GKAnim.RIGHT_UP, 6, -3f, 1.2f, -1.5f, GoalHeight),
                Zone(zones, GKAnim.FAR_LEFT, 7, 3f, 0f, GoalHalfWidth + 0.5f, GoalHeight),
                Zone(zones, GKAnim.FAR_RIGHT, 8, -GoalHalfWidth - 0.5f, 0f, -3f, GoalHeight),
            };
            // A random pick on either side draws only from that side's low and high zones.
            animator.leftSideRandomAnim = new[] { GKAnim.LEFT_DOWN, GKAnim.LEFT_UP };
            animator.rightSideRandomAnim = new[] { GKAnim.RIGHT_DOWN, GKAnim.RIGHT_UP };
            return animator;
        }

        static GKAnimConfig Zone(Transform parent, GKAnim anim, int trigger, float left, float bottom, float right, float top)
        {
            // Corner markers are named after the animation, such as "NEAR_LEFTBL". Every zone gets
            // clipLength 2, startNT 0.1 and targetNT 0.5.
            return new GKAnimConfig
            {
                anim = anim,
                animTriggerValue = trigger,
                transformBL = Child(anim + "BL", parent, new Vector3(left, bottom, 0f)).transform,
                transformTR = Child(anim + "TR", parent, new Vector3(right, top, 0f)).transform,
                clipLength = 2f,
                startNT = 0.1f,
                targetNT = 0.5f,
            };
        }

        static Football MakeFootball()
        {
            GameObject ball = Prefab("Football");
            ball.layer = BallLayer;
            Football football = ball.AddComponent<Football>();
            football.rBody = ball.AddComponent<Rigidbody>();
            // A kinematic Rigidbody is not moved by forces or collisions while this stays set.
            football.rBody.isKinematic = true;
            football.rBody.mass = 0.43f; // the shooter's massOfBall, which its Magnus radius assumes
            football.clothCollider = ball.AddComponent<SphereCollider>();
            football.clothCollider.radius = Football.radious;
            football.meshTransform = Child("Mesh", ball.transform).transform;
            football.meshTransform.gameObject.AddComponent<MeshRenderer>();
            football.goDetectBall = Child("DetectBall", ball.transform);
            football.goDetectBall.layer = DetectBallLayer;
            // The detector is a trigger sphere of radius 0.6 on the DetectBall layer, which the
            // shooter's maskDetectBall selects.
            SphereCollider detect = football.goDetectBall.AddComponent<SphereCollider>();
            detect.radius = 0.6f;
            detect.isTrigger = true;
            football.fireballEffect = Child("FireballEffect", ball.transform, false);
            football.smokeEffect = Child("SmokeEffect", ball.transform, false);
            football.psTrail = Child("Trail", ball.transform).AddComponent<ParticleSystem>();
            football.pointRingHitColor = Color.yellow;
            football.minMaxGKHitImpulse = new Vector2(2f, 5f);
            FootballShadow shadow = ball.AddComponent<FootballShadow>();
            shadow.srShadow = Child("Shadow", ball.transform).AddComponent<SpriteRenderer>();
            shadow.maskGround = 1;
            return football;
        }

        /// <summary>A round target of three zones at scale 1; its visual is the child that Init places.</summary>
        static T MakeTarget<T>(TargetType type) where T : StationaryTarget, new()
        {
            // The prefab is named after its type, such as "MovingTarget"; MovingTarget meets the
            // constraint because it derives from StationaryTarget.
            T target = Prefab(typeof(T).Name).AddComponent<T>();
            target.targetType = type;
            target.target = Child("Target", target.transform).transform;
            target.target.gameObject.AddComponent<SpriteRenderer>();
            // Zone radii of 0.15, 0.3 and 0.45 set the perfect, middle and outer zones at scale 1.
            target.perfectZoneRadius = 0.15f;
            target.middleZoneRadius = 0.3f;
            target.outerZoneRadius = 0.45f;
            return target;
        }

        static GameObject Prefab(string name)
        {
            return Child(name, prefabs);
        }

        static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger)
        {
            GameObject gameObject = Child(name, parent, position);
            // A trigger box reports overlaps without blocking; a solid box blocks.
            BoxCollider box = gameObject.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return gameObject;
        }
    }
}
