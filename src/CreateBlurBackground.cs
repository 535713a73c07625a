/*
 * Builds a reduced-size, optionally blurred snapshot of the scene for a background image.
 * CreateTexture renders a camera into a render texture one fifth of the screen size, with the
 * camera's Blur effect enabled only for that render, and reads the result into a Texture2D.
 * ActivateBluredImage can blend a UI camera snapshot over the scene snapshot by alpha, then wraps
 * the result in a sprite and swaps it into the background.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class CreateBlurBackground : MonoBehaviour {
    [SerializeField]
    private Image background;
    public const int ReduceFactor = 5;
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private Camera uiCamera;
    [SerializeField]
    private Texture texture;

    Texture2D CreateTexture (Camera camera) {
        // Uses integer division, e.g. a 1920 by 1080 screen gives 384 by 216; the third argument
        // is the depth buffer bits.
        RenderTexture screenTexture = new RenderTexture (Screen.width / ReduceFactor, Screen.height / ReduceFactor, 8);
        RenderTexture.active = screenTexture;
        camera.targetTexture = screenTexture;
        Blur blur = camera.gameObject.GetComponent<Blur> ();
        // The background is made fully transparent while the camera renders, then set back to
        // opaque white.
        background.color = new Vector4 (0, 0, 0, 0);
        if (blur != null) {
            blur.enabled = true;
            camera.Render ();
            blur.enabled = false;
        } else
            camera.Render ();

        background.color = new Vector4 (1, 1, 1, 1);
        camera.targetTexture = null;

        Texture2D tex = new Texture2D (Screen.width / ReduceFactor, Screen.height / ReduceFactor);

        // ReadPixels copies from the active render texture, so it must run before
        // RenderTexture.active is reset.
        tex.ReadPixels (new Rect (0, 0, Screen.width / ReduceFactor, Screen.height / ReduceFactor), 0, 0);
        tex.Apply ();
        RenderTexture.active = null;
        Destroy (screenTexture);
        texture = tex;
        return tex;
    }

    public void ActivateBluredImage (bool withUI = false) {
        background.gameObject.SetActive (true);

        Texture2D backgroundImage = CreateTexture (mainCamera);

        if (withUI) {
            AddOverlay (backgroundImage, CreateTexture (uiCamera));
        }

        Sprite sprite = Sprite.Create (backgroundImage, new Rect (0f, 0f, Screen.width / ReduceFactor, Screen.height / ReduceFactor), new Vector2 (Screen.width / 2, Screen.height / 2));

        // The previous blurred frame and its texture are destroyed once replaced.
        if (background.sprite != null) {
            Destroy (background.sprite.texture);
            Destroy (background.sprite);
        }
        background.sprite = sprite;

    }

    public void HideBlurredImage () {
        background.gameObject.SetActive (false);
    }

    public Texture2D AddOverlay (Texture2D background, Texture2D overlayTexture) {
        int startX = 0;
        int startY = 0;
        for (int x = startX; x < background.width; x++) {
            for (int y = startY; y < background.height; y++) {
                Color bgColor = background.GetPixel (x, y);
                Color wmColor = overlayTexture.GetPixel (x, y);

                // Lerps by overlay alpha: alpha 1 takes the overlay pixel, 0 keeps the background,
                // and 0.5 averages the two. The result is forced opaque and written into the
                // background in place.
                Color finalColor = Color.Lerp (bgColor, wmColor, wmColor.a / 1.0f);
                finalColor.a = 1f;

                background.SetPixel (x, y, finalColor);
            }
        }

        background.Apply ();
        return background;
    }

}
