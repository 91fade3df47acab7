/*
 * Applies area damage around a point. Jetskis whose controller name differs from
 * anOriginController and that are not in the EQUIPTANK state take damage. In SpawnDamage, track
 * objects whose name differs from it are hit too. Damage falls linearly from aDamage at the centre
 * to zero at aRange. Both methods then shake each registered camera within three times the range,
 * more weakly with distance; SpawnDamageFromTrackObject repeats this but skips the track-object
 * pass.
 */
using UnityEngine;

public static class AreaDamageManager {
	public static void SpawnDamage(Vector3 aSpawnPosition, float aDamage, float aRange, string anOriginController){
		
		foreach (JetskiScript jetski in TrackData.jetskiList){
			if (jetski.controller.controllerName!=anOriginController && jetski.controller.controllerState!= JetskiController.ControllerState.EQUIPTANK)
			{
				float distance = Vector3.Distance(jetski.controller.transform.position, aSpawnPosition);
				if (distance < aRange)
				{
					// With aDamage 100 and aRange 10, a jetski 4 units away takes 100 * (1 - 0.4)
					// = 60; the strict < keeps damage above zero.
					float damage = aDamage * (1 - (distance / aRange));
					jetski.controller.hitGeneric(damage);
				}
			}
		}
		
		foreach (GameObject trackObject in TrackData.trackObjectList){

			// The GameObject name is compared against the controller name, so an object named
			// after the origin is spared.
			if (trackObject.name!=anOriginController)
			{
				float distance = Vector3.Distance(trackObject.transform.position, aSpawnPosition);
				if (distance < aRange)
				{
					float damage = aDamage * (1 - (distance / aRange));
					// Objects without a TrackObject component are in range but take nothing.
					if (trackObject.GetComponent<TrackObject>()!=null){
						trackObject.GetComponent<TrackObject>().Hit(damage);
					}
				}
			}
		}
		
		float amount;
		float cameraDistance;
		// With aRange 10, cameras within 30 units shake; one 15 units away gets 0.5 * 0.32 = 0.16.
		float distanceRange = aRange * 3;
		float shakeAmount = 0.32f;
		// One branding value lowers the shake scale to 0.2.
		if (Data.branding == "QuavaBex"){
			shakeAmount = 0.2f;
		}
		foreach (GameObject cam in CameraManager.cameraList){
			cameraDistance = Vector3.Distance(aSpawnPosition, cam.transform.position);
			if (cameraDistance > distanceRange){
				
			}
			else{
				amount = Mathf.Max(0f, 1 - (cameraDistance / distanceRange));
				cam.GetComponent<CameraScript>().ShakeCamera(amount * shakeAmount);
			}
		}
	}
	
	
	public static void SpawnDamageFromTrackObject(Vector3 aSpawnPosition, float aDamage, float aRange, string anOriginController){
		
		foreach (JetskiScript jetski in TrackData.jetskiList){
			if (jetski.controller.controllerName!=anOriginController && jetski.controller.controllerState!= JetskiController.ControllerState.EQUIPTANK)
			{
				float distance = Vector3.Distance(jetski.controller.transform.position, aSpawnPosition);
				if (distance < aRange)
				{
					float damage = aDamage * (1 - (distance / aRange));
					jetski.controller.hitGeneric(damage);
				}
			}
		}
		
		float amount;
		float cameraDistance;
		float distanceRange = aRange * 3;
		float shakeAmount = 0.32f;
		if (Data.branding == "QuavaBex"){
			shakeAmount = 0.2f;
		}
		foreach (GameObject cam in CameraManager.cameraList){
			cameraDistance = Vector3.Distance(aSpawnPosition, cam.transform.position);
			if (cameraDistance > distanceRange){
				
			}
			else{
				amount = Mathf.Max(0f, 1 - (cameraDistance / distanceRange));
				cam.GetComponent<CameraScript>().ShakeCamera(amount * shakeAmount);
			}
		}
	}
}
