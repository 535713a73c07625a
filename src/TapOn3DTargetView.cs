/*
 * Places a pointer arrow for a 3D target every frame. It projects the target to screen space and
 * casts a ray from that point toward OriginTransform against a screen-sized box collider. On a hit
 * it shows a 2D arrow at the hit point, rotated by the target's screen direction. Otherwise it
 * shows a 3D arrow above TargetTransform. Initialize must set the target before Display(true) or
 * Update run, since both read its position.
 */
using UnityEngine;
using Singleton;

public class TapOn3DTargetView : View {

	public static TapOn3DTargetView Instance;

	public BoxCollider Collider;
	public Transform TargetTransform;
	private Transform target3DGOTransform;
	public Transform OriginTransform;
	public RectTransform Arrow2DRectTransform;
	public RectTransform Arrow3DRectTransform;
	public Camera cam;

	bool isArrow2dVisible;

    void Awake()
    {
        Instance = this;
		isArrow2dVisible = true;
    }

    void Start()
    {
        // Sizes the collider to the reference UI width and matched height, with a depth of 300.
        Collider.size = new Vector3(Singleton.Singleton<UiModel>.Instance.ReferenceResolutionWigth, Singleton.Singleton<UiModel>.Instance.MatchedHeight, 300);
	}

	void Update()
	{
		DisplayArrows();
	}

	void DisplayArrows()
	{

		RaycastHit hit;		
		var ray = GetRay();

		if (Collider.Raycast(ray, out hit, Mathf.Infinity))
		{
			if (!isArrow2dVisible)
			{
				ShowArrow2d(true);
			}

			var screenPos = getScreenPosition();
			var rotAngle = AngleBetweenVector2(screenPos, Vector3.up);

			Arrow2DRectTransform.position = hit.point;
			Arrow2DRectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,rotAngle + 90));
		}
		else
		{
			if (isArrow2dVisible)
			{
				ShowArrow2d(false);
			}
			Arrow3DRectTransform.position = TargetTransform.position;
			// Raises the 3D arrow 30 units above the target in its parent's space.
			Arrow3DRectTransform.localPosition += new Vector3(0,30);
		}
	}

	Ray GetRay()
	{		
		// Moves TargetTransform to the target's screen point, then aims the ray from there toward
		// OriginTransform.
		TargetTransform.localPosition = getScreenPosition();
		var dir = OriginTransform.position - TargetTransform.position;
		return new Ray(TargetTransform.position, dir);
	}

	Vector3 getScreenPosition()
	{
		return Singleton.Singleton<UiModel>.Instance.GetScreenPosition(target3DGOTransform.position, true);
	}

	void ShowArrow2d(bool value)
	{
		Arrow3DRectTransform.gameObject.SetActive(!value);
		Arrow2DRectTransform.gameObject.SetActive(value);
		isArrow2dVisible = value;
	}

	/// <summary>
	/// Returns the signed angle of vec2 - vec1 from the x axis, negative when vec1 lies above vec2,
	/// and 0 when the two are within 3 units. For example, vec1 (0,-100) and vec2 (0,1) give 90.
	/// </summary>
	float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
	{
		var delta = vec2.y < vec1.y ? -1f : 1f;
		Vector2 diference = vec2 - vec1;

		if ((vec2 - vec1).magnitude > 3)
		{
			return Vector2.Angle(Vector2.right, diference) * delta;
		}
		else
			return 0;
		
	}

	public override void Display(bool value)
	{
		enabled = value;
		DisplayArrows();

		// Showing recomputes visibility so only the matching arrow is active. Hiding turns both
		// arrows off.
		if (value == true)
		{
			CheckArrow2DVisibility();
			ShowArrow2d(isArrow2dVisible);
		}
		else
		{
			Arrow3DRectTransform.gameObject.SetActive(value);
			Arrow2DRectTransform.gameObject.SetActive(value);
		}
	}

	void CheckArrow2DVisibility()
	{
		RaycastHit hit;
		var ray = GetRay();
		if (Collider.Raycast(ray, out hit, Mathf.Infinity))
		{
			isArrow2dVisible = true;
		}
		else
		{
			isArrow2dVisible = false;
		}
	}

	public void Initialize(Transform transform)
	{
		target3DGOTransform = transform;
	}
}
