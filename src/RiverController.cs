/*
 * Scrolls the renderer's _Detail texture upward, its offset growing by flowSpeed each second, to
 * animate flowing water.
 */
using UnityEngine;

public class RiverController : MonoBehaviour
{
    private Material riverMaterial;

    [SerializeField]
    private float flowSpeed;
    private Vector2 vectorUp;

    void Awake()
    {
        vectorUp = Vector2.up;
        riverMaterial = GetComponent<Renderer>().material;
    }

    void Update()
    {
        riverMaterial.SetTextureOffset("_Detail", vectorUp * Time.time * flowSpeed);
    }
}
