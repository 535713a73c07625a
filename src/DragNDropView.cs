/*
 * Draws the drag hint: a hand, which can carry an item sprite, that moves from a path's Start
 * child to its End child. Initialize finds those children by name. The animator states call
 * MoveHandBack and MoveHand, and MoveHand tweens the hand over the length of the current clip.
 * Enabling the view plays ShowUp, and disabling it returns to Idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragNDropView : MonoBehaviour {

    public static DragNDropView Instance;

    public GameObject HandContainerGO;
    public Animator HandAnimator;

    private Transform start;
    private Transform end;
    private LTDescr moveTween;

    [SerializeField] GameObject itemContainer;

    public DragNDropView() {

    }

    void Awake() {
        Instance = this;
    }

    public void Initialize(Transform path, Sprite itemSprite) {
        bool enabled = itemSprite != null;
        itemContainer.SetActive(enabled);
        if (enabled) {
            itemContainer.GetComponentInChildren<Image>().sprite = itemSprite;
        }
        // The search includes the path itself and inactive children; if several match a name, the
        // last one wins, and if none matches, the earlier value stays.
        Transform[] points = path.GetComponentsInChildren<Transform>(true);

        foreach (Transform point in points) {
            if (point.name == "Start") {
                start = point;
            }

            if (point.name == "End") {
                end = point;
            }
        }
    }

    public void Display(bool value) {
        this.enabled = value;
        HandAnimator.enabled = value;
        HandContainerGO.SetActive(value);
    }

    void OnEnable() {
        HandAnimator.Play("ShowUp");
    }

    void OnDisable() {
        HandAnimator.Play("Idle");
    }

    public void MoveHand() {
        moveTween = LeanTween.moveLocal(HandContainerGO, end.localPosition, HandAnimator.GetCurrentAnimatorStateInfo(0).length);
    }

    public void MoveHandBack() {
        if (moveTween != null) {
            moveTween.reset();
        }
        HandContainerGO.transform.position = start.position;
    }
}
