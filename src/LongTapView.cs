/*
 * Radial progress image that is placed over an object and then fills while it stays active.
 */
using UnityEngine;
using UnityEngine.UI;

public class LongTapView : MonoBehaviour
{
    private Image image;
    private Settings settings;
    public float fillDelta;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {
        settings = Settings.Instance;
    }

    void OnEnable()
    {
        image.fillAmount = 0;
    }

    void FixedUpdate()
    {
        // FixedUpdate's deltaTime is the fixed step, so the fill reaches 1 after about HoldTime
        // seconds. OnEnable restarts it at 0.
        image.fillAmount += Time.deltaTime / settings.HoldTime;
    }

    public void ShowProgressBar(Vector3 objPos)
    {
        transform.position = objPos;
        gameObject.SetActive(true);
    }

    public void HideProgressBar()
    {
        gameObject.SetActive(false);
    }
}
