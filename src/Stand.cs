/*
 * Moves the main camera between stands and tracks the single stand it is locked to. Lock tweens
 * the camera to the new stand's point and deactivates the previously locked stand at once, which
 * sets the camera field of view. When the move ends, it calls ChangeActiveLate on both stands. A
 * static field of view cache lets a return to the player restore the view it had before leaving,
 * and LerpDof tweens the depth-of-field blur toward or away from a focus target.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.CinematicEffects;

public class Stand : Clickable {

    /// <summary>
    /// The stand the camera is currently locked to; IsLocked compares against it and Lock reassigns
    /// it.
    /// </summary>
    public static Stand LockedStand;
    /// <summary>
    /// Field of view saved when the camera leaves for a stand other than the player; ChangeActive
    /// falls back to it when given -1.
    /// </summary>
    public static float CachedStandFieldOfView;

    [HideInInspector]
    public bool locking = false;

    [Header("Stand")]
    public Transform cameraPoint;
    /// <summary>
    /// Field of view applied when the camera locks to this stand; -1 means restore the cached
    /// value.
    /// </summary>
    public float desiredCameraFOv = -1f;

    public string onLockSound;
    public string onActiveSound;
    public string onInactiveSound;

    /// <summary>
    /// Camera rotation captured at Start and whenever the stand is deactivated; Lock rotates back
    /// to Player.Me's copy when returning to the player.
    /// </summary>
    Quaternion _cameraRotationBackup;

    public bool IsLocked {
        get {
            return LockedStand == this;
        }
    }

    public virtual Transform CameraPoint {
        get {
            return cameraPoint;
        }
    }

    public virtual void Start()
    {
        _cameraRotationBackup = Camera.main.transform.rotation;
    }

    public void LerpDof(Transform target, float endValue, float time)
    {
        DepthOfField dof = FpsCamera.Me.GetComponent<DepthOfField>();
        if (dof != null)
        {
            if (target != null)
            {
                // With a target, the blur starts from zero and grows to endValue over time, while
                // nearRadius stays zero.
                dof.nearRadius = 0;

                dof.radius = 0;
                dof.farRadius = 0;
                dof.focusTransform = target;
                dof.enabled = true;

                DOTween.To(() => dof.farRadius, x => dof.farRadius = x, endValue, time);
                DOTween.To(() => dof.radius, x => dof.radius = x, endValue, time);

            }
            else
            {
                // Without a target the radii tween to endValue, and the effect is switched off and
                // unfocused only when the radius tween finishes.
                DOTween.To(() => dof.farRadius, x => dof.farRadius = x, endValue, time);
                DOTween.To(() => dof.radius, x => dof.radius = x, endValue, time).OnComplete(delegate
                {
                    dof.enabled = false;
                    dof.focusTransform = null;
                });
            }

        }
    }

    /// <summary>
    /// Both overloads forward to the time-first Lock; a custom point only moves the camera, without
    /// parenting it.
    /// </summary>
    public virtual void Lock(Transform customPoint, OnMoveEndCallback onLockEnd = null, float time = 0.7f)
	{
		Lock(time, onLockEnd, customPoint);
	}
	
   public virtual void Lock(OnMoveEndCallback onLockEnd = null, float time = 0.7f)
    {
		Lock(time, onLockEnd);
    }

    public virtual void Lock(float time, OnMoveEndCallback onLockEnd = null, Transform customPoint = null) {
        // Does nothing unless a different stand is already locked.
        if (LockedStand != null && LockedStand != this) {

            // Kept because LockedStand is reassigned below, before the tween callback runs.
            Stand lockedStandCopy = LockedStand;

            Transform point = (customPoint != null) ? customPoint :  CameraPoint;
            // Without a point the previous stand is deactivated with the cached field of view and
            // the camera stays put, yet this stand still becomes LockedStand.
            if (point == null) {
                LockedStand.ChangeActive(false, time, -1f);
            }

            if (point != null) {
                // Example: leaving the player at field of view 60 caches 60; returning to the
                // player skips this line, so if the player's desiredCameraFOv is -1, 60 is
                // restored.
                if (this != Player.Me) {
                    CachedStandFieldOfView = Camera.main.fieldOfView;
                }
                LockedStand.ChangeActive(false, time, desiredCameraFOv);

                if (customPoint == null)
                {
                    Camera.main.transform.parent = point;
                }
                locking = true;
                // Returning to the player uses its backed-up rotation rather than its point's
                // rotation.
                Camera.main.transform.DORotate((this == Player.Me) ? Player.Me._cameraRotationBackup.eulerAngles : point.rotation.eulerAngles, time).SetEase(Ease.InOutSine);
                Camera.main.transform.DOMove(point.position, time).SetEase(Ease.InOutSine).OnComplete(delegate {
                    locking = false;
                    lockedStandCopy.ChangeActiveLate(false);
                    ChangeActiveLate(true);

                    if (onLockEnd != null) {
                        onLockEnd();
                    }
                });
            }
            LockedStand = this;

            if (!string.IsNullOrEmpty(onLockSound)) {
                MasterAudio.PlaySound3DAtTransformAndForget(onLockSound, transform);
            }
        }
    }
    /// <summary>
    /// Deactivation sets the field of view, tweened through FpsCamera for its normal camera or set
    /// at once otherwise, and stores the camera rotation; an active stand cannot be clicked.
    /// </summary>
    public virtual void ChangeActive(bool active, float time, float fovToSet = -1) {
        ClickAllowed = !active;
        if (!active) {
            float cfov = fovToSet != -1f ? fovToSet : CachedStandFieldOfView;
            if (Camera.main == FpsCamera.Me.normalCamera)
            {
                FpsCamera.Me.ChangeCamerasFOV(cfov, time);
            } else
            {
                Camera.main.fieldOfView = cfov;
            }

            _cameraRotationBackup = Camera.main.transform.rotation;
        }
        if (active) {
            if (!string.IsNullOrEmpty(onActiveSound)) {
                MasterAudio.PlaySound3DAtTransformAndForget(onActiveSound, transform);
            }
        } else {
            if (!string.IsNullOrEmpty(onInactiveSound)) {
                MasterAudio.PlaySound3DAtTransformAndForget(onInactiveSound, transform);
            }
        }
    }
    /// <summary>
    /// Empty hook called after Lock's camera move ends: false on the previous stand, then true on
    /// the new one.
    /// </summary>
    public virtual void ChangeActiveLate(bool active) {

    }
}
