/*
 * Drives the camera through three coroutine moves: a tilted climb that follows the player as
 * platforms pile up, a pull-back that frames a given bounds while pushing fog out, and a revive
 * pull-back that first saves the pose and fog to return to. Start captures the baseline pose, the
 * z gap to the player and the fog, which resetDistance later restores. The movingOut flag is
 * shared: while it is set, goUp does nothing and any running climb loop exits, so a pull-back
 * takes precedence over a climb. Two DOTween helpers restart or retarget animations on this object
 * that are tagged with an id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Alrenix.StackJump;
using Alrenix.Framework.Events;
using Alrenix.StackJump.Level;
using Alrenix.Framework.Utility;

namespace Alrenix.StackJump.Gameplay
{
	public class CameraFollow : MonoBehaviour {

		/// <summary>
		/// Set in Awake, so the last instance to wake is the one reached statically.
		/// </summary>
		public static CameraFollow instance;
		/// <summary>
		/// Added to the computed pull-back target, so its z is extra distance beyond the fitted
		/// framing.
		/// </summary>
		public Vector3 offset = new Vector3(0f,0f,-12.806f);
		public AnimationCurve cameraMoveUpCurve;
		public float cameraMoveUpTime;
		public float maxXRotation = 10f;
		/// <summary>
		/// Platform span over which the tilt ramps from zero to maxXRotation; being a float, it
		/// makes the division in goUpCoor fractional rather than integer.
		/// </summary>
		public float maxPlatformsForRotation = 20;
		public int minimumPlatformsForRotation = 5;
		public AnimationCurve finalMoveOutCurve;
		public float finalMoveOutTime;
		/// <summary>
		/// Target of the pull-back, set by the public moveOut overloads and zeroed by
		/// resetDistance.
		/// </summary>
		private Vector3 finalDistance = Vector3.zero;
		public float rotationDamping = 10f;
		private readonly Vector3 zero = Vector3.zero;
		private float targetRotation = 0;

		private IEnumerator goUpCoroutine;

		private Vector3 startPos;
		private Quaternion startRot;
		private float startingZPos;

		private float cameraFogStart;
		private float cameraFogEnd;

		private Vector3 revivePosition;
		private Quaternion reviveRotation;
		public float reviveFogStart;
		public float reviveFogEnd;

		public bool movingOut = false;

		/// <summary>
		/// Incremented on each goUp call; a climb coroutine keeps running only while its own id is
		/// still the latest.
		/// </summary>
		private int upRoutineID;

		private void Awake () {
			instance = this;
		}

		// Use this for initialization
		void Start () {
			startPos = transform.position;
			startRot = transform.rotation;
			// Absolute z gap to the player, reused in goUpCoor as the radius for the climb's z
			// placement.
			startingZPos = Mathf.Abs(startPos.z-Player.Instance.transform.position.z);

			cameraFogStart = RenderSettings.fogStartDistance;
			cameraFogEnd = RenderSettings.fogEndDistance;
		}

		public void resetDistance () {
			if(goUpCoroutine != null){
				StopCoroutine(goUpCoroutine);
			}
			finalDistance = zero;
			targetRotation = 0f;
			transform.position = startPos;
			transform.rotation = startRot;

			revertCameraChanges();

			GL.InvalidateState();
		}

		public void revertCameraChanges () {
			RenderSettings.fogStartDistance = cameraFogStart;
			RenderSettings.fogEndDistance = cameraFogEnd;
		}

		/// <summary>
		/// Restores the pose and fog saved by the last moveOutRevive coroutine; before one has run,
		/// these hold default or inspector values.
		/// </summary>
		public void ResetCameraRevive()
		{
			transform.position = revivePosition;
			transform.rotation = reviveRotation;

			RenderSettings.fogStartDistance = reviveFogStart;
			RenderSettings.fogEndDistance = reviveFogEnd;
		}

		IEnumerator moveOut(float time){
			movingOut = true;

			float timeMod = GameManager.instance.GetTimeMod ();

			Vector3 startPos = this.transform.position;
			Quaternion startRot = this.transform.rotation;
			// Fog is pushed back by the z distance travelled: a camera at z -20 heading to -50
			// gives deltaZ 30, so both fog distances end 30 units farther.
			float deltaZ = this.transform.position.z - finalDistance.z;

			float cameraFogStart = this.cameraFogStart + deltaZ;
			float cameraFogEnd = this.cameraFogEnd + deltaZ;

			Debug.LogFormat("fogStart {0} fogEnd {1} deltaZ {2}", this.cameraFogStart, this.cameraFogEnd, deltaZ);

			float timer = 0f;
			while(timer < time){
				float delta = finalMoveOutCurve.Evaluate(timer/time);
				this.transform.position = Vector3.Lerp(startPos,finalDistance,delta);
				this.transform.rotation = Quaternion.Lerp(startRot,Quaternion.identity,delta);

				// Interpolates from the baseline fog captured in Start rather than from the
				// current fog.
				RenderSettings.fogStartDistance = Mathf.Lerp(this.cameraFogStart, cameraFogStart, delta);
				RenderSettings.fogEndDistance = Mathf.Lerp(this.cameraFogEnd, cameraFogEnd, delta);

				// timeMod scales the step, so the duration is measured in modified game time.
				timer += Time.deltaTime * timeMod;
				yield return null;
			}

			// Snaps to the exact end values because the last loop frame stops before the curve
			// reaches 1.
			RenderSettings.fogStartDistance = cameraFogStart;
			RenderSettings.fogEndDistance = cameraFogEnd;
			this.transform.position = finalDistance;
			this.transform.rotation = Quaternion.identity;

			this.movingOut = false;
			GameManager.instance.unhideButton();
		}

		IEnumerator moveOutRevive(float time){
			movingOut = true;

			float timeMod = GameManager.instance.GetTimeMod();
			
			Vector3 startPos = this.transform.position;
			Quaternion startRot = this.transform.rotation;
			// Saved before moving so that ResetCameraRevive can put the camera back where the
			// revive began.
			this.revivePosition = this.transform.position;
			this.reviveRotation = this.transform.rotation;
			this.reviveFogStart = RenderSettings.fogStartDistance;
			this.reviveFogEnd = RenderSettings.fogEndDistance;

			float deltaZ = this.transform.position.z - finalDistance.z;

			float cameraFogStart = this.cameraFogStart + deltaZ;
			float cameraFogEnd = this.cameraFogEnd + deltaZ;

			Debug.LogFormat("fogStart {0} fogEnd {1} deltaZ {2}", this.cameraFogStart, this.cameraFogEnd, deltaZ);

			float timer = 0f;
			while(timer < time){
				float delta = finalMoveOutCurve.Evaluate(timer/time);
				this.transform.position = Vector3.Lerp(startPos,finalDistance,delta);
				this.transform.rotation = Quaternion.Lerp(startRot,Quaternion.identity,delta);

				RenderSettings.fogStartDistance = Mathf.Lerp(this.cameraFogStart, cameraFogStart, delta);
				RenderSettings.fogEndDistance = Mathf.Lerp(this.cameraFogEnd, cameraFogEnd, delta);

				timer += Time.deltaTime * timeMod;
				yield return null;
			}

			RenderSettings.fogStartDistance = cameraFogStart;
			RenderSettings.fogEndDistance = cameraFogEnd;
			this.transform.position = finalDistance;
			this.transform.rotation = Quaternion.identity;

			this.movingOut = false;

			GameEventManager.Instance.Notify("OnReviveRequestEvent", new GameEventArgs());
		}
		public void goUp(){
			if(!movingOut){
				if(goUpCoroutine != null){
					StopCoroutine(goUpCoroutine);
				}
				// Bumping the id makes any older climb loop exit on its next check.
				goUpCoroutine = goUpCoor(++upRoutineID);
				StartCoroutine(goUpCoroutine);
			}
		}

		IEnumerator goUpCoor(int coid){
			int platformsCountDiff = ChunksManager.instance.currentPlatformsCount - minimumPlatformsForRotation;
			// Tilt grows linearly past the minimum: with 15 platforms, minimum 5, span 20 and max
			// 10, the diff of 10 gives 0.5 and tRot 5 degrees; counts below the minimum clamp to
			// 0.
			float tRot = maxXRotation * Mathf.Clamp01(platformsCountDiff / maxPlatformsForRotation);


			float objPositionY = Player.Instance.transform.position.y;
			float objPositionZ = Player.Instance.transform.position.z;

			float timer =0;
			// At tRot 0, rad is -90 degrees, so cos is 0 and sin is -1: the target sits startPos.y
			// above the player's y and startingZPos behind it, and raising tRot lifts y by up to
			// 12 units and brings z nearer the player.
			float rad = Mathf.PI/180f * (tRot-90f);
			
			float y = startPos.y + Mathf.Cos(rad)*12f + objPositionY;
			float z = Mathf.Sin(rad)*startingZPos + objPositionZ;

			while(timer < cameraMoveUpTime && !movingOut && coid == upRoutineID){
				float delta = cameraMoveUpCurve.Evaluate(timer/cameraMoveUpTime);


				Vector3 vec=transform.position;
				float sZ = vec.z;
				float sY = vec.y;

				// Each frame closes the delta fraction of the remaining gap from the current
				// position, not from the start, so the approach compounds and reaches the target
				// only as delta nears 1.
				vec.y = sY + (y-sY) * delta;
				vec.z = sZ + (z-sZ) * delta;

				transform.position = vec;

				timer += Time.deltaTime;

				Quaternion targetRot = Quaternion.Euler (tRot,transform.eulerAngles.y,transform.eulerAngles.z);
				// Eases pitch toward tRot while keeping the current yaw and roll.
				transform.rotation = Quaternion.Slerp (transform.rotation, targetRot ,  Time.deltaTime * rotationDamping);
				yield return null;
			}
		}

		public void moveOut(Bounds containerBounds, float time=0){
			if(time ==0)
				time = finalMoveOutTime;
			// Distance at which the bounds' full height fits the vertical field of view: a height
			// of 10 with a 60 degree FOV gives 5 / tan 30, about 8.66.
			float distance = containerBounds.size.y *0.5f / Mathf.Tan (Camera.main.fieldOfView*0.5f*Mathf.Deg2Rad);
			float height = containerBounds.min.y+containerBounds.size.y*0.5f;
			// When the move is skipped, the button is unhidden at once so the end flow still
			// continues.
			if(distance >=0){
				// Keeps the current x, centres y on the bounds and places z at minus the distance,
				// then adds offset.
				finalDistance = new Vector3(transform.position.x,height,-distance)+offset;

				if(goUpCoroutine != null){
					StopCoroutine(goUpCoroutine);
				}

				StartCoroutine(moveOut(time));
			} else {
				GameManager.instance.unhideButton();
			}
		}

		public void moveOutRevive(Bounds containerBounds, float time=0){
			if(time ==0)
				time = finalMoveOutTime;
			// Same framing as moveOut; on the skipped branch the revive request is sent
			// immediately instead of after the move.
			float distance = containerBounds.size.y *0.5f / Mathf.Tan (Camera.main.fieldOfView*0.5f*Mathf.Deg2Rad);
			float height = containerBounds.min.y+containerBounds.size.y*0.5f;
			if(distance >=0){
				finalDistance = new Vector3(transform.position.x,height,-distance)+offset;
				
				if(goUpCoroutine != null){
					StopCoroutine(goUpCoroutine);
				}
				
				StartCoroutine(moveOutRevive(time));
			} else {
				GameEventManager.Instance.Notify("OnReviveRequestEvent", new GameEventArgs());
			}
		}

		public void StartAnimationFromCurrentPosition(string id){
			// Every tween on the object is paused, but only those with the id have their relative
			// start re-read from the current transform before DOTween.Restart replays every tween
			// tagged with that id.
			foreach(DOTweenAnimation anim in GetComponents<DOTweenAnimation>()){
				anim.DOPause();
				if(anim.id == id){
					anim.ReEvaluateRelativeTweenStart();
				}
			}
			DOTween.Restart(id);
		}

		public void SetZPosForAnimation(float zpos,string id){
			foreach(DOTweenAnimation anim in GetComponents<DOTweenAnimation>()){
				// Only Move animations with a matching id are changed.
				if(anim.id == id && anim.animationType == DG.Tweening.Core.DOTweenAnimationType.Move){
					anim.endValueV3.z = zpos;
				}
			}
		}
	}

}
