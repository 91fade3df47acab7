/*
 * Drives one player's chase camera according to the level state. Update samples the target's
 * JetskiController look-back and steering input. LateUpdate moves the GameAudio object onto the
 * camera and calls UpdateCamera. During INTRO the camera rides each intro animation in turn, then
 * sets the level to COUNTDOWN and starts the interface sequence. COUNTDOWN snaps it behind the
 * target, and later states ease it toward a chase spot or, with showResultsCamera set, jump it
 * between TV camera spots.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraScript : MonoBehaviour{
	public GameObject target;
	
	public float height = 1.0f;
	public float distance = 1.0f;
	public float lookatHeight;
	public float nitroDistance = 2.0f;
	public float defaultFov = 45.0f;
	public float nitroFov = 55.0f;
	public float interpolation = 10.0f;
	public float angleInterpolation = 1.6f;
	public int playerID;
	
	public float targetSpeed;
	public Vector3 targetForward = new Vector3();
	public float shakeAmount;
	
	public Vector3 shakeVector = Vector3.zero;
	public float panOffset;
	public float bankOffset;
	
	bool pLookBackward;
	bool pLookingForward;
	float pInputHorAxis;
	float tCameraDistance;
	Vector3 pLookAtPosition = new Vector3();
	float pDeltaTime;
	float pCurrentFrame;
	float pLastFrame;
	float pIntroAnimationTime;
	int pIntroCameraIndex;
	
	public bool showResultsCamera = false;
	
	private GameObject OVRController;
	
	private GameObject audio;
	
	void Awake(){
		// The camera stays off until the intro branch or SplitScreen turns it on.
		gameObject.camera.enabled = false;
	}
	
	public void Initialize(int anIndex) {
		gameObject.name = "Camera" + anIndex;
		// Without split screen, only Camera1 stays active.
		if (anIndex > 1 && !GameData.splitScreen) {
			gameObject.SetActive(false);
		}
		//disable interface in player cam
		gameObject.camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Interface"));
		pIntroAnimationTime = 0.0f;
		pIntroCameraIndex = 0;
		OVRController = GameObject.Find("OVRCameraController");
		if (OVRController!=null){
			if (!Data.ovr){
				OVRController.SetActive(false);
			} else {
				// With OVR on, the OVR rig sits at this camera's origin and follows its
				// orientation, and the regular camera is switched off.
				OVRController.transform.parent = gameObject.transform;
				OVRController.transform.localPosition = Vector3.zero;
				OVRController.transform.localRotation = Quaternion.identity;
				gameObject.camera.enabled = false;
				OVRController.GetComponent<OVRCameraController>().FollowOrientation = gameObject.transform;
			}
		}
		audio = GameObject.Find("GameAudio");
		// The intro timer starts at one frame's delta, replacing the zero set above.
		pIntroAnimationTime = Time.deltaTime;
	}
	
	public void SetupCamera(GameObject aTarget, string aSetting, int aPlayer){
		target = aTarget;
		// Every value comes from the aSetting entry of CarCameraSettings; split screen then
		// narrows both FOVs by 20, e.g. 45 to 25.
		height = Data.Shared["CarCameraSettings"].d[aSetting].d["Height"].f;
		lookatHeight = Data.Shared["CarCameraSettings"].d[aSetting].d["LookatHeight"].f;
		distance = Data.Shared["CarCameraSettings"].d[aSetting].d["Distance"].f;
		nitroDistance = Data.Shared["CarCameraSettings"].d[aSetting].d["NitroDistance"].f;
		defaultFov = Data.Shared["CarCameraSettings"].d[aSetting].d["FOV"].f;
		nitroFov = Data.Shared["CarCameraSettings"].d[aSetting].d["NitroFOV"].f;
		showResultsCamera =false;
		playerID = aPlayer;
		
		if (GameData.splitScreen){
			defaultFov = defaultFov - 20;
			nitroFov = nitroFov - 20;
		}
	}
	
	void Update(){
		if (Data.pause){
			return;
		}
		if (target.GetComponent<JetskiController>().inputLookBack>0.0f){
			pLookBackward = true;
		} else {
			pLookBackward = false;
		}
		float inputHorAxis = target.GetComponent<JetskiController>().inputHorAxis;
		if (Mathf.Abs(inputHorAxis) > 0.1f){
			pInputHorAxis = Mathf.Lerp(pInputHorAxis, inputHorAxis * 1.3f, 0.1f);
		} else {
			pInputHorAxis = Mathf.Lerp(pInputHorAxis, 0f, 0.1f);
		}
		pInputHorAxis = Mathf.Lerp(0.0f, pInputHorAxis, Mathf.Min(Mathf.Abs(targetSpeed * 0.5f), 1));
		pDeltaTime = Time.deltaTime;
	}
	
	public void LateUpdate(){
		if (Data.pause){
			return;
		}
		audio.transform.position = gameObject.transform.position;
		
		UpdateCamera();
	}
	
	public void UpdateCamera(){
		// Shake decays 5% per frame (about a third left after 20 frames) and jitters the look-at
		// point by a random vector scaled by it.
		shakeAmount *= 0.95f;
		shakeVector = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * shakeAmount;
		targetSpeed = target.GetComponent<JetskiScript>().currentSpeed;
		switch(Scripts.levelScript.levelState){
			case LevelScript.gameState.INTRO:
				if (TrackData.introCameraList.Count > 0){
					gameObject.camera.enabled = true;
					// During the intro, player 2's camera is off so that one view plays it.
					if (playerID == 2){
						camera.enabled = false;
					}
					TrackData.introCameraList[pIntroCameraIndex].transform.gameObject.GetComponent<Animator>().enabled = true;
					transform.parent = TrackData.introCameraList[pIntroCameraIndex].transform;
					transform.localPosition = Vector3.zero;
					transform.localRotation = Quaternion.identity;
					
					// The next intro camera starts five frame-deltas before the animation ends,
					// e.g. at about 2.917 s of 3 s at 60 fps. Passing the last one unparents the
					// camera and starts COUNTDOWN.
					if (pIntroAnimationTime >= TrackData.introCameraAnimationDuration - (Time.deltaTime*5)){
						pIntroAnimationTime = 0;
						pIntroCameraIndex++;
						if (pIntroCameraIndex >= TrackData.introCameraList.Count){
							transform.parent = null;
							Scripts.levelScript.levelState = LevelScript.gameState.COUNTDOWN;
							Scripts.interfacePanel.StartCoroutine(Scripts.interfacePanel.InterfacePanelSequence());
						}
					}
					pIntroAnimationTime += Time.deltaTime;
				} else {
					if (playerID == 2){
						camera.enabled = true;
					}
					Scripts.levelScript.levelState = LevelScript.gameState.COUNTDOWN;
					Scripts.interfacePanel.StartCoroutine(Scripts.interfacePanel.InterfacePanelSequence());
				}
			
			break;
			
			
			case LevelScript.gameState.COUNTDOWN:
				if (!target){ return; }				
				SplitScreen();
				transform.parent = null;
				// A lerp with t = 1 returns the target's forward exactly, so the camera snaps
				// behind it with no smoothing.
				targetForward = Vector3.Lerp(targetForward, target.transform.forward, 1f);
				
				if (pLookBackward){
					targetForward = -targetForward;
				}
				
				transform.position = target.transform.position +
											-targetForward * distance +
											Vector3.up * height;
	
				transform.LookAt(target.transform.position + (Vector3.up * lookatHeight));//looking forward
				pLookAtPosition = target.transform.position + (Vector3.up * lookatHeight);
				camera.fieldOfView = defaultFov;
			break;
			
			default:
				if (!target){ return; }
				transform.parent = null;
				if (!showResultsCamera){
					float tempDistance = 0f;
					// playerData is indexed by the 1-based playerID; with nitro on, the camera
					// pulls back to nitroDistance.
					if (GameData.playerData[playerID].playerControllerNitroEnabled){
						tempDistance = nitroDistance;
					} else {
						tempDistance = distance;
					}
					if (pLookBackward && target.GetComponent<JetskiScript>().jetskiState!=JetskiScript.JetskiState.HIT){
						pLookingForward = false;
						// Looking back, unless HIT, uses -forward * 3, which puts the camera three
						// times the distance ahead and facing back. Clearing pLookingForward makes
						// the first frame after release snap forward instead of easing.
						targetForward = Vector3.Lerp(targetForward, -target.transform.forward * 3f, 1f);
					}
					else if (pLookingForward){
						// Otherwise the direction eases by angleInterpolation * dt, about 0.026
						// per frame at 60 fps with 1.6.
						targetForward = Vector3.Lerp(targetForward, target.transform.forward, angleInterpolation * pDeltaTime);
					} else {
						pLookingForward = true;
						targetForward = target.transform.forward;
					}
					
					Vector3 cameraPosition = target.transform.position +
												-targetForward * tempDistance +
												Vector3.up * height;
					// Lifts the goal when ground lies less than height below it.
					cameraPosition += Vector3.up*GetAdditionalHeight(cameraPosition);
					
					Vector3 lookAtTargetPosition = target.transform.position + (Vector3.up * lookatHeight);
					pLookAtPosition = Vector3.Lerp(pLookAtPosition, lookAtTargetPosition, 30.0f * pDeltaTime);
					
					if (target.GetComponent<JetskiScript>().jetskiState==JetskiScript.JetskiState.HIT){
						// When hit, the goal shifts 5 units to the target's left, the camera aims
						// at the rider, and the FOV narrows by 20.
						cameraPosition -= target.transform.right * 5.0f;
					}
					// The blend is capped at 0.5: interpolation 10 at 60 fps gives about 0.17, but
					// a 0.1 s frame would give 1, which is capped to 0.5.
					transform.position = Vector3.Lerp(transform.position, cameraPosition, Mathf.Min(0.5f, interpolation * pDeltaTime));
					
					if (target.GetComponent<JetskiScript>().jetskiState==JetskiScript.JetskiState.HIT){
						transform.LookAt(target.GetComponent<JetskiScript>().character.transform.position);	
					} else {
						transform.LookAt(pLookAtPosition + shakeVector);//looking forward
					}
					
					if (target.GetComponent<JetskiScript>().jetskiState==JetskiScript.JetskiState.HIT){
						camera.fieldOfView = defaultFov-20;
					} else {
						camera.fieldOfView = defaultFov;
					}
					CameraBanking();
				} else {
					// Any TV dummy within 30 units moves the camera to the TV camera with the same
					// index, and later matches win.
					for(int i=0; i<TrackData.tvCameraDummyList.Count;i++){
						if(Vector3.Distance(target.transform.position, TrackData.tvCameraDummyList[i].transform.position) < 30)
						{
							transform.position = TrackData.tvCameraList[i].transform.position;
						}
					}
					transform.LookAt(target.transform.position + GetPanOffset());
					float distance = Vector3.Distance(transform.position, target.transform.position);
					// Mathf.Lerp clamps, so the FOV zooms from defaultFov toward 4 and holds at 4
					// beyond 100 units; with 45 at 50 units it gives 24.5.
					float zoomLevel = Mathf.Lerp(defaultFov,4,distance/100);
					camera.fieldOfView = zoomLevel;
				}
			break;
		}
	}
	
	/// <summary>
	/// Casts down from 4 units above the candidate, up to 20 units, against layer 12 only. With
	/// height 1 and ground 0.4 below, it returns 0.6; no hit returns 0.
	/// </summary>
	private float GetAdditionalHeight(Vector3 anOrigin){
		Ray r;
		r = new Ray();
		r.origin = anOrigin + (Vector3.up*4);
		r.direction = Vector3.down;
		RaycastHit hit;
		if (Physics.Raycast(r,out hit, 20.0f, 1 << 12)){
			float diff = anOrigin.y - hit.point.y;
			if (diff < height){
				return height - diff;
			}
		}
		return 0;
	}
	
	private void CameraBanking(){
		// The bank target grows with steering and speed and eases 10% per frame, and only 7.5% of
		// it is blended into the roll each frame.
		bankOffset = Mathf.Lerp(bankOffset, -pInputHorAxis*3.5f*Mathf.Min(Mathf.Abs(targetSpeed*0.5f)), 0.1f);
		Vector3 t = transform.localEulerAngles + new Vector3(0, 0, bankOffset);
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(transform.localEulerAngles, t, 0.075f));
	}
	
	public void ShakeCamera(float anAmount){
		// The strongest pending shake wins, and weaker requests are dropped until decay brings it
		// lower.
		if (anAmount > shakeAmount){
			shakeAmount = anAmount;
		}
	}
	
	/// <summary>
	/// Results mode starts at the first TV camera.
	/// </summary>
	public void ShowResultsCamera(){
		showResultsCamera = true;
		transform.position = TrackData.tvCameraList[0].transform.position;
	}
	
	private Vector3 GetPanOffset(){
		Vector3 ofstVector = new Vector3();
		float inputHorAxis = target.GetComponent<JetskiController>().inputHorAxis;
		if(target.GetComponent<JetskiController>().inputDrift > 0){
			// The pan target is input * speed / 40, times 1.4 toward the turn while drifting and
			// negated otherwise. For example, input 1 at speed 40 gives 1.4 or -1, eased 2.5% per
			// frame along the target's right.
			panOffset = Mathf.Lerp(panOffset,inputHorAxis *(targetSpeed/40)*1.4f,0.025f);
		}
		else{
			panOffset = Mathf.Lerp(panOffset, -(inputHorAxis *(targetSpeed/40)), 0.025f);
		}
		ofstVector = target.transform.right * panOffset;
		return ofstVector;
	}
	
	public void SplitScreen(){
		// This enables the camera on every countdown frame.
		camera.enabled=true;
		if (playerID==2 && !camera.enabled){
			camera.enabled = true;
		}
		if (GameData.splitScreen){
			if (GameData.verticalSplit){
				// In a vertical split, player 1's viewport starts at x 0.5 and player 2 takes the
				// left half. In a horizontal split, player 1's starts at y 0.5 and player 2 takes
				// the bottom half.
				if (playerID==1){
					camera.rect = new Rect(0.5f, 0f, 1f, 1f);
				}
				if (playerID==2){
					camera.rect = new Rect(0f, 0f, 0.5f, 1f);
				}
			}
			else{
				if (playerID==1){
					camera.rect = new Rect(0f, 0.5f, 1.0f, 1f);
				}
				if (playerID==2){
					camera.rect = new Rect(0f, 0f, 1f, 0.5f);
				}
			}
		}
	}
}
