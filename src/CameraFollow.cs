/*
 * Places and turns the main camera each frame in one of three setups: a fixed menu pose captured
 * in Awake, first person locked to the plane body, or third person following one of three anchor
 * points chosen by CurCameraMode. SetThirdPersonView and SetFirstPersonView switch between the
 * last two and show or hide the Motorcycle layer. SetMenuMode(true) also forces first person.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public static CameraFollow Instance;
	public bool PositionLerp = true;
	public float PositionLerpSpeed = 5f;
	public bool AngleLerp = true;
	public float LerpSpeedX = 5f;
	public float LerpSpeedY = 3f;
	public float LerpSpeedZ = 5f;
	public Transform CameraPlaneForwardPosition;
	public Transform CameraPlaneReversePosition;
	public Transform CameraPlaneFirstPersonPosition;
	public Transform CameraLookAt;
	private bool isMenuMode = true;
	private bool isThirdPerson;
	public int CurCameraMode;
	private Vector3 _CameraMenuPosition;
	private Vector3 _CameraMenuRotation;
	private Camera MainCamera;
	
	public Vector3 CameraMenuPosition
	{
		get
		{
			return _CameraMenuPosition;
		}
		set
		{
			_CameraMenuPosition = value;
		}
	}
	
	public Vector3 CameraMenuRotation
	{
		get
		{
			return _CameraMenuRotation;
		}
		set
		{
			_CameraMenuRotation = value;
		}
	}
	
	private void Awake()
	{
		Instance = this;
		MainCamera = GetComponent< Camera >();
		CameraMenuPosition = base.transform.position;
		CameraMenuRotation = base.transform.localRotation.eulerAngles;
	}
	
	private void Update()
	{
		// The camera freezes only when a third-person view is active, menu mode is off and the
		// plane has crashed.
		if (isMenuMode || !isThirdPerson || !Motorcycle_Controller.Instance.crashed)
		{
			Vector3 cameraModePosition = Vector3.zero;
			if (isThirdPerson && !isMenuMode && Motorcycle_Controller.Instance != null)
			{
				// Mode 0 follows smoothly with Lerp, while the first-person and reverse anchors
				// snap into place. PositionLerp is rewritten here on every third-person frame.
				switch (CurCameraMode)
				{
				case 0:
				default:
					cameraModePosition = CameraPlaneForwardPosition.position;
					PositionLerp = true;
					break;
				case 1:
					cameraModePosition = CameraPlaneFirstPersonPosition.position;
					PositionLerp = false;
					break;
				case 2:
					cameraModePosition = CameraPlaneReversePosition.position;
					PositionLerp = false;
					break;
				}
			}
			Vector3 targetPosition = ((!isMenuMode) ? ((!isThirdPerson) ? CameraPlaneFirstPersonPosition.position : cameraModePosition) : CameraMenuPosition);
			base.transform.position = ((!PositionLerp) ? targetPosition : Vector3.Lerp(base.transform.position, targetPosition, PositionLerpSpeed * Time.deltaTime));
			if (isThirdPerson && CameraLookAt != null)
			{
				// Modes above 0 copy the plane's rotation, and mode 0 looks at CameraLookAt. Only
				// pitch is smoothed, at LerpSpeedX; yaw and roll apply at once.
				Vector3 eulerAngles = ((CurCameraMode > 0) ? Motorcycle_Controller.Instance.body.transform.rotation.eulerAngles : Quaternion.LookRotation(CameraLookAt.position - base.transform.position).eulerAngles);
				base.transform.rotation = Quaternion.Euler(Mathf.LerpAngle(base.transform.rotation.eulerAngles.x, eulerAngles.x, LerpSpeedX * Time.deltaTime), eulerAngles.y, eulerAngles.z);
			}
			else if (isMenuMode)
			{
				base.transform.rotation = Quaternion.Euler(CameraMenuRotation);
			}
			else
			{
				base.transform.rotation = Motorcycle_Controller.Instance.body.rotation;
			}
		}
	}
	
	public void SetThirdPersonView(Transform CamLookView)
	{
		// Masking the layer index with 0x1F keeps the shift within 0 to 31.
		MainCamera.cullingMask |= 1 << (LayerMask.NameToLayer("Motorcycle") & 0x1F);
		CameraLookAt = CamLookView;
		isThirdPerson = true;
	}
	
	public void SetFirstPersonView()
	{
		MainCamera.cullingMask &= ~(1 << (LayerMask.NameToLayer("Motorcycle") & 0x1F));
		CameraLookAt = null;
		isThirdPerson = false;
	}
	
	public void SetMenuMode(bool state)
	{
		if (state)
		{
			SetFirstPersonView();
		}
		isMenuMode = state;
	}
}
