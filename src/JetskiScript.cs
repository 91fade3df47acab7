/*
 * Builds and drives one water racer. Initialize adds a controller component chosen by name, sets
 * up the rigidbody, and loads the rider, weapon and effects. Each frame, Update turns the
 * controller's input axes into currentSpeed, drift, a steering vector and a drifted heading.
 * FixedUpdate applies these to the rigidbody and adds buoyancy, and LateUpdate switches particle
 * effects. WaterCheckAndAlignment stores the surface hit that FloatOnWater reads, and the hit
 * methods set jetskiState, which CheckSpecificKartState clears when the controller's timers run
 * out. Initialize must run before the first frame, because every frame method uses controller,
 * jetski and character.
 */
using UnityEngine;
using System;

/// <summary>
/// Initialize reads both required components with GetComponent, so removing either attribute lets a
/// prefab without them fail there.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class JetskiScript : MonoBehaviour
{

    private enum DirectionEnum
    {
        LEFT = 0,
        MIDDLE = 1,
        RIGHT = 2
    }

    #region MemberVariables

    /// <summary>
    /// Added and assigned in Initialize; it supplies the input axes, the state timers, the speed
    /// handicaps and the off-track flag that Update reads every frame.
    /// </summary>
    public JetskiController controller;
    public GameObject jetski;

    // Speed

    public float currentSpeed = 0f;
    /// <summary>
    /// Unity does not save this field, so it keeps its initializer until Initialize copies the kart
    /// name into it.
    /// </summary>
    [System.NonSerialized]
    public string jetskiType = "default";

    // Steering

    private float pDriftDirection;
    /// <summary>
    /// Buoyancy strength worked out by FloatOnWater. It is positive only while the transform sits
    /// below the last water hit point.
    /// </summary>
    private float pFloatForceFactor;
    /// <summary>
    /// Countdown, lowered in Update, that gates collision sounds and sparks. Collision handlers
    /// reset it to space out repeats.
    /// </summary>
    private float pImpactSoundDelay;
    /// <summary>
    /// Counts up only while FloatOnWater is applying gravity. A splash sound needs more than 0.3
    /// accumulated seconds and then resets it to 0.
    /// </summary>
    private float pWaterSplashSoundDelay;
    /// <summary>
    /// Yaw input vector, worked out in Update and applied as a rotation in FixedUpdate.
    /// </summary>
    private Vector3 pSteeringAngle = new Vector3();
    /// <summary>
    /// Set by the hit and item methods. CheckSpecificKartState moves it back to DEFAULT when the
    /// matching controller timer runs out.
    /// </summary>
    internal JetskiState jetskiState = JetskiState.DEFAULT;
    /// <summary>
    /// Worked out from the sign of velocity along transform.forward. It flips the steering
    /// direction and the animation choice when reversing.
    /// </summary>
    public bool pDrivingForward = true;

    // Movement

    public float pMaxSpeed = 57.5f;
    /// <summary>
    /// Speed cap while the controller reports off-track in the RACING state.
    /// </summary>
    private float pOffTrackMaxSpeed = 20.0f;
    /// <summary>
    /// Speed that steering input pulls currentSpeed toward when the racer is going faster than
    /// this.
    /// </summary>
    private float pCorneringSpeed = 20.0f;
    /// <summary>
    /// Steering multiplier for human racers, replaced in Initialize by the kart's Steering value.
    /// </summary>
    private float pSteeringAmount = 1.3f;
    /// <summary>
    /// Height fed into CalculateJumpVerticalSpeed.
    /// </summary>
    private float pJumpHeight = 1.5f;
    /// <summary>
    /// Applied by hand as a force, because Initialize turns off the rigidbody's own gravity.
    /// </summary>
    private float pGravity = 50.0f;
    /// <summary>
    /// Smoothed yaw offset, made from pDriftDirection, that turns the velocity heading away from
    /// the way the transform points.
    /// </summary>
    private Quaternion pDriftAngle = new Quaternion();
    internal enum JetskiState { DEFAULT, HIT, SKID, TANK, TORNADO }

    // Components

    private Rigidbody pRigidBody;
    /// <summary>
    /// Fetched in Initialize, which sets its height to 0.2.
    /// </summary>
    private CapsuleCollider pCollider;

    // Helpers

    private float pHornSoundDelay = UnityEngine.Random.Range(0f, 20f);
    /// <summary>
    /// Distance moved since the last FixedUpdate, negated while driving forward.
    /// </summary>
    private float pPositionDelta;
    /// <summary>
    /// Cap on the steering multiplier. Both steering rotations use min(|currentSpeed|,
    /// pSteeringSpeed), so turning also fades at very low speed.
    /// </summary>
    private float pSteeringSpeed;
    /// <summary>
    /// Set by WaterCheckAndAlignment when the surface is within 0.5 units of the transform. Hits
    /// and jumps clear it.
    /// </summary>
    public bool isGrounded;
    public bool returnFromDrift = false;
    private float pFinishAnimationLength = 2.0f;
    /// <summary>
    /// Invisible, non-colliding cube that WaterCheckAndAlignment orients to the surface normal and
    /// then uses as the rotation target for the model.
    /// </summary>
    private GameObject pHelper = GameObject.CreatePrimitive(PrimitiveType.Cube);
    /// <summary>
    /// Position saved at the end of each FixedUpdate, for the per-frame distance in Update.
    /// </summary>
    private Vector3 pOldPosition = new Vector3();
    /// <summary>
    /// Last point hit by the alignment raycast, used by FloatOnWater as the water height.
    /// </summary>
    private Vector3 pRayPosition = new Vector3();
    /// <summary>
    /// Velocity direction for FixedUpdate: transform.forward turned by pDriftAngle.
    /// </summary>
    private Vector3 pJetskiForward = new Vector3();
    /// <summary>
    /// The mask 16 sets only bit 4, which Unity names Water by default.
    /// </summary>
    public LayerMask waterLayers = 16;

    // Character

    public GameObject character;
    public GameObject characterModel;
    /// <summary>
    /// Seconds left during which a one-shot clip blocks the automatic clip choice in
    /// UpdateCharacterAnimation.
    /// </summary>
    private float pAnimationOverride = 0f;
    public bool canJump = true;
    /// <summary>
    /// Prefix joined to every animation clip name, for example "CharacterPlayerRaceIdle1".
    /// </summary>
    private string pCharacterName = String.Empty;

    // Effects

    private GameObject pItemShield;
    private GameObject pExhaustEffect;
    private GameObject pSplashEffect;
    private GameObject pSplashBig;
    private GameObject pSplashSmall;
    private GameObject pSplashWater;

    // Weapon

    private string pWeaponName;
    public GameObject weapon;
    private GameObject pWeaponMuzzleFlash;
    public ParticleSystem muzzleFlash;

    // Meshes

    private Mesh forwardPose;
    /// <summary>
    /// Static meshes baked from the rider's animation in Initialize. AI riders swap between them
    /// instead of playing animations.
    /// </summary>
    private Mesh hitPose;

    #endregion

    #region MainFunctions

    /// <summary>
    /// The order of steps matters. The controller must exist before the physics setup reads
    /// isAIController, and jetski must be found before the rider, effects and weapon are parented
    /// to it.
    /// </summary>
    public void Initialize(string aControllerName, string aController, int aPlayer, string aKart)
    {

        // Registers this racer in the shared race list.
        TrackData.jetskiList.Add(this);

        jetskiType = aKart;

        (gameObject.AddComponent("Jetski" + aController) as JetskiController).Initialize(aControllerName, aPlayer);
        // The component type is picked by name, "Jetski" plus aController. The first lookup
        // initializes it and this second one keeps the reference.
        controller = (gameObject.GetComponent("Jetski" + aController) as JetskiController);
        // Rider name from the vehicle data. Collision horn sounds use it later.
        controller.controllerCharacter = Data.Shared["Vehicles"].d[aControllerName].d["Character"].s;
        // Player's Kart State

        if (aController == "AI") {
            // AI racers are told apart from humans only by the controller string being exactly
            // "AI".
            controller.isAIController = true;
        }
        else {
            // Human racers store the controller name in their player slot, indexed by playerID.
            GameData.playerData[controller.playerID].playerControllerName = controller.controllerName;
        }
        // Interpolation smooths rendering between physics steps. Frozen rotation keeps collisions
        // from tipping the body, and gravity is off because FloatOnWater and the SKID state apply
        // pGravity themselves.
        pRigidBody = gameObject.GetComponent<Rigidbody>();
        pRigidBody.interpolation = RigidbodyInterpolation.Interpolate;
        pRigidBody.freezeRotation = true;
        pRigidBody.useGravity = false;
        // AI bodies use mass 1. The buoyancy and gravity forces scale with mass, so the resulting
        // acceleration is the same.
        if (controller.isAIController) pRigidBody.mass = 1.0f;
        pCollider = gameObject.GetComponent<CapsuleCollider>();
        pCollider.height = 0.2f;
        gameObject.layer = 10;
        // The visual model is the child whose name equals the kart name.
        jetski = gameObject.transform.FindChild(aKart).gameObject;
        // With its collider off, the helper cube cannot be hit by the alignment raycast or collide
        // with racers.
        pHelper.collider.enabled = false;
        pHelper.renderer.enabled = false;
        pHelper.transform.parent = GameObject.Find("KartAlignHelpers").transform;

        pCharacterName = "CharacterPlayer";
        character = Loader.LoadGameObject("Shared", "Characters/" + Data.Shared["Vehicles"].d[aControllerName].d["Character"].s + "_Prefab");
        // Parenting to the root, zeroing the local position, then reparenting to the model puts
        // the rider at the root's origin without changing its world position.
        character.transform.parent = transform;
        character.transform.localPosition = Vector3.zero;
        character.transform.parent = jetski.transform;
        character.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        character.animation.CrossFade(pCharacterName + "RaceIdle1");
        character.SetActive(true);
        // Kept so other code can reach the rider's skinned mesh object.
        characterModel = character.transform.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;

        forwardPose = new Mesh();
        hitPose = new Mesh();

        // Play followed by Sample forces the pose at once, so BakeMesh captures the forward pose
        // and then the Death1 pose.
        character.animation.Play(pCharacterName + "RaceForward");
        character.animation.Sample();
        character.transform.GetComponentInChildren<SkinnedMeshRenderer>().BakeMesh(forwardPose);
        character.animation.Play(pCharacterName + "Death1");
        character.animation.Sample();
        character.transform.GetComponentInChildren<SkinnedMeshRenderer>().BakeMesh(hitPose);

        // Returns the rider to the idle pose after baking.
        character.animation.Play(pCharacterName + "RaceIdle1");
        character.animation.Sample();

        // AI riders lose their Animation and SkinnedMeshRenderer and get a static MeshRenderer
        // showing forwardPose with the same material. The rotation undoes the earlier 90° tilt.
        if (controller.isAIController) {
            Material sharedmaterial = character.transform.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial;
            UnityEngine.Object.Destroy(character.transform.GetComponentInChildren<Animation>());
            UnityEngine.Object.Destroy(character.transform.GetComponentInChildren<SkinnedMeshRenderer>());
            character.AddComponent<MeshRenderer>().sharedMaterial = sharedmaterial;
            character.AddComponent<MeshFilter>().sharedMesh = forwardPose;
            character.transform.Rotate(-90f, 0f, 0f);
        }

        // InitializeEffects needs jetski, so it must follow the model lookup.
        InitializeEffects();
        controller.BuildPuddleSplash();

        // Weapon

        pWeaponName = Data.Shared["JetskiData"].d[aKart].d["Weapon"].s;
        // The weapon prefab is named in the kart's data and mounted on the model's "Weapon1_Dummy"
        // child.
        weapon = Loader.LoadGameObject("Shared", "Weapons/" + pWeaponName + "_Prefab");
        weapon.transform.parent = jetski.transform.FindChild("Weapon1_Dummy").transform;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;

        // WaterCheckAndAlignment counter-rotates the muzzle flash against the model's pitch.
        pWeaponMuzzleFlash = Loader.LoadGameObject("Shared", "Effects/MuzzleFlashes/MuzzleFlash_PS");
        pWeaponMuzzleFlash.transform.parent = weapon.transform.FindChild("MuzzleFlash").transform;
        pWeaponMuzzleFlash.transform.localPosition = Vector3.zero;
        pWeaponMuzzleFlash.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        muzzleFlash = pWeaponMuzzleFlash.GetComponent<ParticleSystem>();

        // special case for flame thrower

        controller.SetFlameThrowerParent();

        // Driving Attributes

        if (!controller.isAIController) {
            // Human racers take speed and steering from the kart data. AI racers keep the field
            // defaults of 57.5 and 1.3.
            pMaxSpeed = Data.Shared["JetskiData"].d[aKart].d["Speed"].f;
            pSteeringAmount = Data.Shared["JetskiData"].d[aKart].d["Steering"].f;
        }

    }

    /// <summary>
    /// Runs after Update, so the effects see this frame's speed and grounded state.
    /// </summary>
    private void LateUpdate()
    {

        UpdateEffects();

    }

    /// <summary>
    /// Works out speed, drift and heading for FixedUpdate to apply.
    /// </summary>
    private void Update()
    {

        // While paused, the timers and the input handling are skipped as well.
        if (Data.pause)
            return;


        // Animation runs before the race-state check, so the rider also animates during the
        // countdown.
        UpdateCharacterAnimation();

        // Outside RACE and FINISHED the racer only floats and aligns. Speed and steering are not
        // processed.
        if (Scripts.levelScript.levelState != LevelScript.gameState.RACE && Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            FloatOnWater();
            jetski.transform.rotation = Quaternion.Euler(jetski.transform.eulerAngles + new Vector3(0.0f, pDriftDirection * 10f, 0f));
            WaterCheckAndAlignment();
            return;
        }

        // Both the distance and its sign are recomputed each frame.
        pPositionDelta = Vector3.Distance(pOldPosition, transform.position);

        if (pDrivingForward) pPositionDelta = -pPositionDelta;

        // Returns true for HIT and SKID. That skips driving, and also the sound-delay countdowns
        // at the end.
        if (CheckSpecificKartState()) return;

        // A 1% decay per frame. With full throttle adding 1 each frame, speed settles where s =
        // 0.99s + 1, so s = 100, and the cap below is what limits it.
        currentSpeed *= 0.99f;
        if (controller.inputDrift > 0)
            pDriftDirection = Mathf.Lerp(pDriftDirection, controller.inputHorAxis * 3.0f, 0.05f);
        else
            pDriftDirection = Mathf.Lerp(pDriftDirection, 0f, 0.05f);

        currentSpeed += controller.inputVerAxis;
        // Clamped between -10 (reverse) and the max speed plus the controller handicaps. For
        // example, 57.5 + 2.5 gives a top of 60.
        currentSpeed = Mathf.Max(-10.0f, Mathf.Min(pMaxSpeed + controller.pRubberbandHandicap + controller.pSpeedHandicap, currentSpeed));

        // The off-track cap of 20 applies only in the controller's RACING state, and a TANK racer
        // is exempt from it.
        if (controller.pDrivingOffTrack && controller.controllerState == JetskiController.ControllerState.RACING)
            if (jetskiState != JetskiState.TANK)
                currentSpeed = Mathf.Max(-10.0f, Mathf.Min(currentSpeed, pOffTrackMaxSpeed));

        // Drift is cancelled below 3 units of speed.
        if (currentSpeed < 3.0f) pDriftDirection = 0f;
        // The target yaw is -6° per unit of drift, so drift 3 aims at -18°, reached 10% at a time.
        pDriftAngle = Quaternion.Lerp(pDriftAngle, Quaternion.AngleAxis(-(6f*pDriftDirection), Vector3.up), 0.1f);
        pJetskiForward = transform.forward;
        // Velocity follows this turned heading, so a drifting racer slides at an angle to where it
        // points.
        pJetskiForward = pDriftAngle*pJetskiForward;

        pSteeringAngle = new Vector3(0.0f, controller.inputHorAxis, 0.0f);
        // In reverse the steering sign is flipped, so left input still turns the craft to the left
        // on screen.
        if (pDrivingForward) pSteeringAngle = new Vector3(0.0f, controller.inputHorAxis, 0.0f);
        else pSteeringAngle = new Vector3(0.0f, -controller.inputHorAxis, 0.0f);

        pSteeringSpeed = 0f;
        // Drift lowers steering. At drift 3, AI or finished racers get 1.5 - 1.5 = 0, and a human
        // with 1.3 gets 1.3 - 0.75 = 0.55.
        if (controller.isAIController || controller.isFinished)
            pSteeringSpeed = 1.5f - Mathf.Abs(pDriftDirection) * 0.5f;
        else
            pSteeringSpeed = pSteeringAmount - Mathf.Abs(pDriftDirection) * 0.25f;

        // Steering sheds speed. At 50 with full input, the inner lerp aims at 20 and the outer
        // lerp moves 5% of the way, giving 48.5. Half input aims at 35 and gives 49.25.
        float inputLength = Mathf.Clamp(Mathf.Abs(controller.inputHorAxis),0.0f,1.0f);
        if (inputLength > 0f && currentSpeed > pCorneringSpeed)
        {
            currentSpeed = Mathf.Lerp(currentSpeed, Mathf.Lerp(currentSpeed, pCorneringSpeed, inputLength), 0.05f);
        }

        // Drift adds 7° of yaw per unit of drift to the model each frame. The alignment call right
        // after then slerps it back toward the surface.
        jetski.transform.rotation = Quaternion.Euler(jetski.transform.eulerAngles + new Vector3(0.0f, pDriftDirection * 7f, 0f));
        WaterCheckAndAlignment();

        // Visual lean of the model against the steering direction, applied only above speed 3.
        if (currentSpeed > 3.0f) jetski.transform.Rotate(Vector3.up, -(Mathf.Clamp(controller.inputHorAxis, -1f, 1f) * 10f) * Mathf.Min(Mathf.Abs(currentSpeed), pSteeringSpeed));

        // A zero velocity normalizes to zero, giving a dot of 0, which counts as forward.
        if (Vector3.Dot(rigidbody.velocity.normalized, transform.forward) >= 0f)
        {
            pDrivingForward = true;
        }
        else
        {
            pDrivingForward = false;
        }

        pImpactSoundDelay -= Time.deltaTime;
        pHornSoundDelay -= Time.deltaTime; 

    }

    /// <summary>
    /// Applies the yaw and speed from Update on the physics step.
    /// </summary>
    private void FixedUpdate()
    {
        
        // Euler degrees per step. At full input, steeringSpeed 1.3 and speed 40 this is 1.3°, and
        // at speed 0.5 it is 0.5°.
        transform.Rotate(pSteeringAngle * Mathf.Min(Mathf.Abs(currentSpeed), pSteeringSpeed));
        // Horizontal velocity is replaced outright, while the vertical part is kept for buoyancy
        // and gravity.
        rigidbody.velocity = pJetskiForward * currentSpeed + new Vector3(0f, rigidbody.velocity.y, 0f);
        FloatOnWater();
        // Saved so Update can measure the distance moved.
        pOldPosition = transform.position;

    }

    #endregion

    #region HelperFunctions

    /// <summary>
    /// Returns true when Update should skip normal driving for the frame. TANK returns false so the
    /// racer keeps driving while shielded.
    /// </summary>
    private bool CheckSpecificKartState()
    {
        switch (jetskiState)
        {
            case JetskiState.DEFAULT:
                return false;
            case JetskiState.HIT:
                isGrounded = false;
                FloatOnWater();
                float animationTime = 0f;
                // Any other controller state leaves the time at 0, which ends the hit at once.
                if (controller.controllerState == JetskiController.ControllerState.HITHAMMER) animationTime = controller.pStateHitHammerTime;
                if (controller.controllerState == JetskiController.ControllerState.HITROCKET) animationTime = controller.pStateHitRocketTime;
                if (controller.controllerState == JetskiController.ControllerState.HITGENERIC) animationTime = controller.pStateHitGenericTime;
                // When the timer runs out, this undoes IntoHitState: shows the meshes and marker,
                // reattaches the rider and restores the constraints.
                if (animationTime <= 0.0f) {
                    foreach (MeshRenderer renderer in jetski.GetComponentsInChildren<MeshRenderer>()) {
                        renderer.enabled = true;
                    }
                    controller.pPositionMarker.transform.FindChild("PositionMarker").gameObject.SetActive(true);
                    // DestroyImmediate removes the rigidbody added in IntoHitState within this
                    // frame, before the rider is parented again.
                    DestroyImmediate(character.rigidbody);
                    character.transform.parent = transform;
                    character.transform.localPosition = Vector3.zero;
                    character.transform.parent = jetski.transform;
                    character.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
                    // Euler(-90, 180, 0) is the model's neutral orientation, also used by SKID and
                    // AlignStraight.
                    jetski.transform.localRotation = Quaternion.Euler(-90f, 180f, 0f);
                    // Frees X and Z position again, which IntoHitState had locked.
                    rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
                    jetskiState = JetskiState.DEFAULT;
                    if (!controller.isFinished && !controller.isAIController) {
                        Scripts.audioManager.PlaySFX("Interface/ReSpawn");
                    }
                    if (!controller.isAIController) {
                        if (!GameData.splitScreen) GenericFunctionsScript.Fade("FromWhiteToZeroInterface");
                        Scripts.interfacePanel.ShowPlayerInterface(controller.playerID);
                    }
                }
                // Returns true on every HIT frame, including the one that ends it.
                return true;
            case JetskiState.SKID:
                // Pulls down in addition to the buoyancy that FixedUpdate still applies.
                rigidbody.AddForce(new Vector3(0f, -pGravity * rigidbody.mass, 0f));
                // One full spin per second of remaining hazard time. At 0 the angle is 180, which
                // matches the neutral pose it snaps to.
                float rotationOffset = controller.pStateHazardTime * 360f + 180f;
                jetski.transform.localRotation = Quaternion.Euler(new Vector3(-90f,rotationOffset,0f));
                if (controller.pStateHazardTime <= 0.0f) {
                    jetski.transform.localRotation = Quaternion.Euler(-90f, 180f, 0f);
                    jetskiState = JetskiState.DEFAULT;
                }
                return true;
            case JetskiState.TANK:
                if (controller.pStateEquipTankTime <= 0.0f)
                {
                    pItemShield.SetActive(false);
                    jetskiState = JetskiState.DEFAULT;
                }
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// The rocket, hammer and generic hits share one effect. The controller's state and timers set
    /// how long it lasts.
    /// </summary>
    public void hitItemRocket()
    {
        IntoHitState();
    }

    public void hitItemHammer()
    {
        IntoHitState();
    }

    public void hitGeneric()
    {
        IntoHitState();
    }

    /// <summary>
    /// The spin is timed by the controller's pStateHazardTime.
    /// </summary>
    public void hitHazard()
    {
        jetskiState = JetskiState.SKID;
    }

    /// <summary>
    /// Humans get a sound and camera shake at most every 0.4 s. Every racer loses 10% of its speed
    /// on each call.
    /// </summary>
    public void hitItemBlock()
    {
        if (!controller.isAIController && pImpactSoundDelay <= 0f)
        {
            pImpactSoundDelay = 0.4f;
            if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
                Scripts.audioManager.PlaySFX3D("Effects/KartCollision" + UnityEngine.Random.Range(1, 4), transform.gameObject);
            CameraManager.ShakeCamera(0.1f, controller.playerID);
        }
        currentSpeed = currentSpeed * 0.9f;
    }

    /// <summary>
    /// Launches the racer. The upward speed is 2.5 × sqrt(2 × 1.5 × 50) ≈ 30.6, added to half of
    /// the current velocity.
    /// </summary>
    public void hitItemTornado()
    {
        isGrounded = false;
        currentSpeed = 10f;
        rigidbody.velocity = rigidbody.velocity * 0.5f + new Vector3(0f, CalculateJumpVerticalSpeed() * 2.5f, 0f);
    }

    /// <summary>
    /// Freezes all rotation and horizontal position, so only vertical motion remains, then throws
    /// the rider off as a separate rigidbody and hides the craft.
    /// </summary>
    private void IntoHitState()
    {

        jetskiState = JetskiState.HIT;
        isGrounded = false;
        
        currentSpeed = 0f;
        if (!controller.isAIController)
        {
            Scripts.interfacePanel.HidePlayerInterface(controller.playerID);
            CameraManager.ShakeCamera(0.1f, controller.playerID);
            Scripts.medalsManager.UpdateMedal((int)Medals.Name.BEINGDAMAGED,1);
        }

        rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        character.transform.parent = null;
        character.AddComponent<Rigidbody>();
        // A VelocityChange of (forward + up) × 20 gives about 28 units per second when forward is
        // level.
        character.rigidbody.AddForce((transform.forward + Vector3.up) * 20f, ForceMode.VelocityChange);

        foreach (MeshRenderer renderer in jetski.GetComponentsInChildren<MeshRenderer>())
        {
            renderer.enabled = false;
        }
        controller.pPositionMarker.transform.FindChild("PositionMarker").gameObject.SetActive(false);

        GameObject explosion = Loader.LoadGameObject("Shared", "Effects/RocketExplosion_PS");
        explosion.transform.position = transform.position;
        explosion.transform.localRotation = Quaternion.identity;
        // The explosion removes itself after 1.5 s.
        UnityEngine.Object.Destroy(explosion, 1.5f);
        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        Scripts.audioManager.PlaySFX3D("Effects/ExplosionSmall", explosion);

    }

    /// <summary>
    /// The shield stays on until CheckSpecificKartState sees pStateEquipTankTime reach 0. While
    /// TANK is set, the off-track cap is skipped.
    /// </summary>
    public void equipItemTank()
    {
        jetskiState = JetskiState.TANK;
        pItemShield.SetActive(true);
    }

    /// <summary>
    /// AI riders have no Animation component after Initialize, so every Play*Animation method
    /// returns early for them. The override lasts 90% of the clip, letting the automatic choice
    /// cross-fade in before the clip ends.
    /// </summary>
    public void PlayNitroAnimation()
    {
        if (controller.isAIController) return;
        pAnimationOverride = character.animation[pCharacterName + "RaceNitro"].length * 0.9f;
        character.animation.CrossFade(pCharacterName + "RaceNitro", 0.1f);
    }

    public void PlayUseAnimation()
    {
        if (controller.isAIController) return;
        pAnimationOverride = character.animation[pCharacterName + "RaceUseItem"].length * 0.9f;
        character.animation.CrossFade(pCharacterName + "RaceUseItem", 0.1f);
    }

    public void PlayHitAnimation()
    {
        if (controller.isAIController) return;
        // Picks Hit1, Hit2 or Hit3.
        string anim = "Hit" + UnityEngine.Random.Range(1, 4);
        pAnimationOverride = character.animation[pCharacterName + anim].length * 0.9f;
        character.animation.CrossFade(pCharacterName + anim, 0.1f);
    }

    public void PlayYeahAnimation()
    {
        if (controller.isAIController) return;
        pAnimationOverride = character.animation[pCharacterName + "RaceTaunt2"].length * 0.9f;
        character.animation.CrossFade(pCharacterName + "RaceTaunt2", 0.1f);
    }

    public void PlayWinAnimation()
    {
        if (controller.isAIController) return;
        pAnimationOverride = character.animation[pCharacterName + "Win1"].length * 0.9f;
        character.animation.CrossFade(pCharacterName + "Win1", 0.1f);
    }

    public void PlayLoseAnimation()
    {
        if (controller.isAIController) return;
        pAnimationOverride = character.animation[pCharacterName + "Lose1"].length * 0.9f;
        character.animation.CrossFade(pCharacterName + "Lose1", 0.1f);
    }

    /// <summary>
    /// Buoyancy. pos is one unit above the transform, so the factor is 5 - 5 × (y + 1 - waterY). A
    /// transform 0.2 below the water gives 1, and 0.6 below gives 3.
    /// </summary>
    private void FloatOnWater()
    {
        Vector3 pos = transform.position + Vector3.up;
        pFloatForceFactor = 5f - (pos.y - pRayPosition.y) / 1f * 5f;
        if (pFloatForceFactor > 0f)
        {
            // Upward velocity damps the push (factor 3 at vy 5 becomes 2), capped at 7. A factor
            // of 1 matches the gravity force.
            float factor = Mathf.Min(pFloatForceFactor - rigidbody.velocity.y * 0.2f, 7f);
            rigidbody.AddForce(new Vector3(0f, pGravity * rigidbody.mass * factor, 0f));
            // Caps the upward speed at 20 while submerged.
            if (rigidbody.velocity.y > 20f) rigidbody.velocity = new Vector3(rigidbody.velocity.x, 20f, rigidbody.velocity.z);
            // A splash cue needs a 1-in-3 roll, at least 0.3 s of prior airtime, a push factor
            // above 3, a human racer and an unfinished race.
            if (UnityEngine.Random.Range(1, 4) == 1 && pWaterSplashSoundDelay > 0.3f && factor > 3f && !controller.isAIController && Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
            {
                Scripts.audioManager.PlaySFX("Effects/WaterSplash" + UnityEngine.Random.Range(1, 4));
                Scripts.interfaceScript.Splash(UnityEngine.Random.Range(1, 4));
                pWaterSplashSoundDelay = 0f;
            }
        }
        else
        {
            // Above the water, gravity applies and airtime builds up. Inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            rigidbody.AddForce(new Vector3(0f, -pGravity * rigidbody.mass, 0f));
            pWaterSplashSoundDelay += Time.deltaTime;
        }
    }

    #endregion

    #region CollisionFunctions

    /// <summary>
    /// Handles each contact separately, matching the other collider by substrings of its name.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {

        if (Data.pause)
            return;

        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.otherCollider.name.Contains("InvisibleWall"))
            {
                // The bump sound needs an expired delay, speed above 2 and a human racer. Sparks
                // appear above speed 10 for every racer.
                if (pImpactSoundDelay < 0f && currentSpeed > 2f)
                {
                    if (!controller.isAIController)
                    {
                        pImpactSoundDelay = 0.1f;
                        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
                            Scripts.audioManager.PlaySFX3D("Effects/Bump" + UnityEngine.Random.Range(1, 4), transform.gameObject);
                    }
                }
                if (currentSpeed > 10f)
                {
                    GameObject sparkEffect = Loader.LoadGameObject("Shared", "Effects/ImpactSparks_PS");
                    sparkEffect.transform.position = contact.point;
                    sparkEffect.transform.forward = contact.normal;
                    Destroy(sparkEffect, 1.5f);
                }
            }

            if (contact.otherCollider.name.Contains("Jetski"))
            {
                if (pImpactSoundDelay < 0f)
                {
                    // AI racers get a random 0.5 to 10.5 s delay, so their sparks come rarely even
                    // though they play no sound.
                    if (controller.isAIController)
                        pImpactSoundDelay = 0.5f + UnityEngine.Random.Range(0f, 10f);
                    else
                        pImpactSoundDelay = 0.1f;
                    if(Scripts.levelScript.levelState != LevelScript.gameState.FINISHED && !controller.isAIController)
                    Scripts.audioManager.PlaySFX3D("Effects/Clunk" + UnityEngine.Random.Range(1, 5), transform.gameObject);
                    GameObject effects = Loader.LoadGameObject("Shared", "Effects/SmallImpactSparks_PS");
                    effects.transform.position = contact.point;
                    effects.transform.forward = contact.normal;
                    effects.transform.parent = transform;
                    Destroy(effects, 1.5f);
                }
                // The horn has its own random 3 to 20 s cooldown, starting at 0 to 20 s.
                if (pHornSoundDelay <= 0.0f) {
                    if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
                        Scripts.audioManager.PlaySFX3D("Characters/" + controller.controllerCharacter + "/" + controller.controllerCharacter + "Horn", transform.gameObject);
                    pHornSoundDelay = UnityEngine.Random.Range(3f, 20f);
                }
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
    }

    /// <summary>
    /// Keeps pushing off walls and braking for as long as contact lasts.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {

        if (Data.pause)
            return;

        foreach (ContactPoint contact in collision.contacts)
        {   
            if (contact.otherCollider.name.Contains("InvisibleWall"))
            {
                Debug.DrawRay(contact.point, contact.normal, Color.white, 5.0f);
                // The sign of the normal along transform.right decides which cross-product order
                // is used to tilt forward along the wall.
                float direction = Vector3.Dot(contact.normal.normalized, transform.right.normalized);
                if (direction > 0f)
                {
                    transform.forward -= Vector3.Cross(Vector3.up, contact.normal) * 0.05f;
                }
                else
                    transform.forward -= Vector3.Cross(contact.normal, Vector3.up) * 0.05f;
                // Braking scales with how head-on the contact is. A dot of 1 keeps 70% of the
                // speed per contact per step, and a dot of 0.2 keeps 94%.
                currentSpeed *= 1 - Mathf.Abs(Vector3.Dot(contact.normal.normalized, transform.forward.normalized)) * 0.3f;
            }
            else
                if (!contact.otherCollider.name.Contains("Jetski") && !contact.otherCollider.name.Contains("Ramp"))
                {
                    currentSpeed *= 1 - Mathf.Abs(Vector3.Dot(contact.normal.normalized, transform.forward.normalized)) * 0.3f;
                }
        }
    }

    /// <summary>
    /// Sets the vertical speed to 2 × sqrt(2 × 1.5 × 50) ≈ 24.5 and keeps the horizontal motion.
    /// </summary>
    public void Jump()
    {
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, CalculateJumpVerticalSpeed() * 2f, rigidbody.velocity.z);
        isGrounded = false;
    }

    /// <summary>
    /// v = sqrt(2gh) is the launch speed needed to rise h under gravity g. Here it is sqrt(150) ≈
    /// 12.25.
    /// </summary>
    private float CalculateJumpVerticalSpeed()
    {
        return Mathf.Sqrt(2 * pJumpHeight * pGravity);
    }

    #endregion

    #region AlignmentFunctions
    /// <summary>
    /// Casts from 100 units above over 200 units, covering ±100 around the racer. With no hit it
    /// returns 0, the same value as a hit at height 0.
    /// </summary>
    private float GetWaterHeight()
    {
        Ray ray = new Ray(transform.position + new Vector3(0.0f, 100f, 0.0f), Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 200.0f, waterLayers))
            return hit.point.y;
        return 0.0f;
    }

    /// <summary>
    /// Casts down from 10 units above the racer on mask 16400, which is layers 4 and 14. It orients
    /// the helper and the model, sets isGrounded, and triggers the surface pads.
    /// </summary>
    private void WaterCheckAndAlignment()
    {
        
        Ray ray = new Ray(transform.position + new Vector3(0.0f,10.0f,0.0f), Vector3.down);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 200.0f, 16400))
        {
            pHelper.transform.position = jetski.transform.position;
            // side lies along the surface. LookAt with the hit normal as up, then the -90° pitch,
            // makes the helper match the model's -90° base orientation.
            Vector3 side = Vector3.Cross(-transform.right, hit.normal);
            pHelper.transform.LookAt(jetski.transform.position + side, hit.normal);
            pHelper.transform.Rotate(-90f, 0f, 0f);
            // A hit distance of 10 ± 0.5 means the surface is within 0.5 of the transform. 10.3
            // counts as grounded and 11 does not.
            if (Mathf.Abs(hit.distance - 10f) < 0.5f)
            {
                isGrounded = true;
            }
            else
            {
                isGrounded = false;
            }

            if ((controller.inputVerAxis > 0f && Scripts.levelScript.levelState == LevelScript.gameState.RACE) || (controller.inputVerAxis > 0f && Scripts.levelScript.levelState == LevelScript.gameState.FINISHED))
            {
                // Under throttle the nose pitches by the clamped vertical speed plus 20 ×
                // throttle. At vy 5 and full throttle that is 25°, giving Euler(-65, 180, 0).
                float rotationAngle = Mathf.Clamp(pRigidBody.velocity.y, -45f, 45f) + 20f * Mathf.Clamp(controller.inputVerAxis, 0f, 1f);
                jetski.transform.localRotation = Quaternion.Slerp(jetski.transform.localRotation, Quaternion.Euler(-90.0f + rotationAngle, 180f, 0f), 0.5f);
                // Counter-rotates the muzzle flash so it stays level while the model pitches.
                pWeaponMuzzleFlash.transform.localRotation = Quaternion.Euler(-90.0f - rotationAngle, 0f, 0f);
            }
            else {
                jetski.transform.rotation = Quaternion.Slerp(jetski.transform.rotation, pHelper.transform.rotation, 0.25f);
                pWeaponMuzzleFlash.transform.localRotation = Quaternion.Euler(-90.0f, 0f, 0f);
            }


            // Only updated on a hit. When nothing is hit, FloatOnWater keeps the previous height.
            pRayPosition = hit.point;

            // Pads are matched by name, with Puddle checked first. Each one clears the off-track
            // flag.
            if (hit.collider.name.Contains("Puddle"))
            {
                controller.hitPuddle(hit.collider.name);
                controller.pDrivingOffTrack = false;
            }
            else if (hit.collider.name.Contains("Turbo"))
            {
                controller.hitTurboPad();
                controller.pDrivingOffTrack = false;
            }
            else if (hit.collider.name.Contains("Hazard"))
            {
                controller.hitHazard(hit.collider.name);
                controller.pDrivingOffTrack = false;
            }
        }
    }

    /// <summary>
    /// Slerps the model 25% of the way toward its neutral orientation.
    /// </summary>
    private void AlignStraight()
    {
        jetski.transform.localRotation = Quaternion.Slerp(jetski.transform.localRotation, Quaternion.Euler(-90.0f, 180f, 0f), 0.25f);
    }

    /// <summary>
    /// Pitches the model by vertical speed, clamped to ±45°, moving 25% of the way each call.
    /// </summary>
    private void AlignInAir()
    {
        float rotationAngle = Mathf.Clamp(pRigidBody.velocity.y, -45f, 45f);
        jetski.transform.localRotation = Quaternion.Slerp(jetski.transform.localRotation, Quaternion.Euler(-90.0f + rotationAngle, 180f, 0f), 0.25f);
    }

    #endregion

    #region CharacterControllerFunctions
    /// <summary>
    /// Human riders get a clip cross-faded in every frame. AI riders get the matching baked mesh.
    /// </summary>
    private void UpdateCharacterAnimation()
    {
        if (!controller.isAIController)
        {
            if (jetskiState == JetskiState.HIT)
            {
                float animationTime = 0f;
                if (controller.controllerState == JetskiController.ControllerState.HITHAMMER) animationTime = controller.pStateHitHammerTime;
                if (controller.controllerState == JetskiController.ControllerState.HITROCKET) animationTime = controller.pStateHitRocketTime;
                if (controller.controllerState == JetskiController.ControllerState.HITGENERIC) animationTime = controller.pStateHitGenericTime;
                // Plays Death1 until 0.3 s remain, then idles, so the rider has blended back
                // before respawn.
                if (animationTime >= 0.3f)
                {
                    character.animation.CrossFade(pCharacterName + "Death1", 0.3f);
                }
                else
                {
                    character.animation.CrossFade(pCharacterName + "RaceIdle1", 0.3f);
                }
                
            }
            else
                if (pAnimationOverride <= 0f)
                {
                    // Automatic clips only run while racing and not finished, or after the race is
                    // over.
                    if ((Scripts.levelScript.levelState == LevelScript.gameState.RACE && !controller.isFinished) || Scripts.levelScript.levelState == LevelScript.gameState.FINISHED)
                    {
                        if (Input.GetAxis(controller.playerInputPrimaryFireAxis) > 0f)
                        {
                            character.animation.CrossFade(pCharacterName + "RaceUseItem", 0.3f);
                        }
                        else
                            if (pDrivingForward)
                            {
                                // Falling picks the plain clips and rising or level speed picks
                                // the "Land" clips. A horizontal input of exactly ±0.1 matches no
                                // branch, so the current clip continues.
                                if (pRigidBody.velocity.y < 0f)
                                {
                                    if (controller.inputHorAxis > 0.1f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceRight", 0.3f);
                                    }
                                    if (controller.inputHorAxis < -0.1f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceLeft", 0.3f);
                                    }
                                    if (Mathf.Abs(controller.inputHorAxis) < 0.1f && controller.inputVerAxis > 0f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceForward", 0.3f);
                                    }
                                    if (Mathf.Abs(controller.inputHorAxis) < 0.1f && controller.inputVerAxis <= 0f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceIdle1", 0.3f);
                                    }
                                }
                                else
                                {
                                    if (controller.inputHorAxis > 0.1f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceRightLand", 0.3f);
                                    }
                                    if (controller.inputHorAxis < -0.1f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceLeftLand", 0.3f);
                                    }
                                    if (Mathf.Abs(controller.inputHorAxis) < 0.1f && controller.inputVerAxis > 0f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceForwardLand", 0.3f);
                                    }
                                    if (Mathf.Abs(controller.inputHorAxis) < 0.1f && controller.inputVerAxis <= 0f)
                                    {
                                        character.animation.CrossFade(pCharacterName + "RaceIdle1", 0.3f);
                                    }
                                }
                            }
                            else
                            {
                                // Reversing always shows the look-back clip.
                                character.animation.CrossFade(pCharacterName + "RaceLookBack", 0.3f);
                            }
                    }
                }
                else
                {
                    pAnimationOverride -= Time.deltaTime;
                }
        }
        else
        {
            if (jetskiState == JetskiState.HIT)
            {
                float animationTime = 0f;
                if (controller.controllerState == JetskiController.ControllerState.HITHAMMER) animationTime = controller.pStateHitHammerTime;
                if (controller.controllerState == JetskiController.ControllerState.HITROCKET) animationTime = controller.pStateHitRocketTime;
                if (controller.controllerState == JetskiController.ControllerState.HITGENERIC) animationTime = controller.pStateHitGenericTime;
                if (animationTime >= 0.3f)
                {
                    // Same 0.3 s switch as the human branch, swapping meshes instead of clips.
                    character.GetComponent<MeshFilter>().sharedMesh = hitPose;
                }
                else
                {
                    character.GetComponent<MeshFilter>().sharedMesh = forwardPose;
                }
            }
            else
            {
                character.GetComponent<MeshFilter>().sharedMesh = forwardPose;
            }
            // Reset each frame so the static mesh stays upright under the model.
            character.transform.localRotation = Quaternion.identity;
        }

    }
    #endregion


    #region EffectFunctions

    /// <summary>
    /// Loads the shield, exhaust and splash prefabs under the model. The three splash children are
    /// looked up by name.
    /// </summary>
    private void InitializeEffects()
    {

        pItemShield = Loader.LoadGameObject("Shared", "Effects/Shield_PS");
        pItemShield.SetActive(false);
        pItemShield.transform.parent = jetski.transform;
        pItemShield.transform.localPosition = new Vector3(0f, 0f, -0.5f);
        pItemShield.transform.localRotation = Quaternion.identity;

        pExhaustEffect = Loader.LoadGameObject("Shared", "Effects/ExhaustDefault_PS");
        pExhaustEffect.transform.parent = jetski.transform;
        pExhaustEffect.transform.localPosition = Vector3.zero;
        pExhaustEffect.transform.localRotation = Quaternion.Euler(-90f, 180f, 0f);

        pSplashEffect = Loader.LoadGameObject("Shared", "Effects/WaterSplashes/Splash_PS");
        pSplashEffect.transform.parent = jetski.transform;
        pSplashEffect.transform.localPosition = Vector3.zero;
        pSplashEffect.transform.localRotation = Quaternion.identity;
        pSplashBig = pSplashEffect.transform.FindChild("SplashBig").gameObject;
        pSplashSmall = pSplashEffect.transform.FindChild("SplashSmall").gameObject;
        pSplashWater = pSplashEffect.transform.FindChild("SplashWater").gameObject;

    }

    private void UpdateEffects()
    {
        // Humans show exhaust only when nearly stopped (|speed| < 2). AI racers never emit exhaust
        // or splashes.
        if (Mathf.Abs(currentSpeed) < 2f && !controller.isAIController)
        {
            foreach (ParticleSystem ps in pExhaustEffect.GetComponentsInChildren<ParticleSystem>())
            {
                ps.enableEmission = true;
            }
        }
        else
        {
            foreach (ParticleSystem ps in pExhaustEffect.GetComponentsInChildren<ParticleSystem>())
            {
                ps.enableEmission = false;
            }
        }

        // Splashes emit while grounded and stop in the air.
        if (isGrounded && !controller.isAIController)
        {
            pSplashBig.particleSystem.enableEmission = true;
            pSplashSmall.particleSystem.enableEmission = true;
            pSplashWater.particleSystem.enableEmission = true;
        }
        else
        {
            pSplashBig.particleSystem.enableEmission = false;
            pSplashSmall.particleSystem.enableEmission = false;
            pSplashWater.particleSystem.enableEmission = false;
        }
    }

    #endregion
}
