/*
 * A full-screen dialogue that shows a localized message in quotes next to a character image.
 * Showing it enables the input aggregator that listens for presses, and closing it disables that
 * aggregator. DisplayNext replays the ShowUp animation on both the character and the speech
 * bubble.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageView : FullScreenView {

    public static MessageView Instance;

    [SerializeField] private MessageViewInputAggregator aggregator;

    public Text Message;
    public Image BoyIMG;

    public Animator BoyAnimator;
    public Animator BubbleAnimator;

    public MessageView() {

    }

    void Awake() {
        Instance = this;
    }

    public void Initialize(string message, Sprite sprite) {
        Message.text = "\" " + Localization.GetString(message) + " \"";
        BoyIMG.sprite = sprite;
    }

    public override void Show() {
        base.Show();
        EnableInputAggregator(true);
    }

    public override void Close() {
        base.Close();

        EnableInputAggregator(false);
    }
    
    public void DisplayNext() {
        BoyAnimator.Play("ShowUp");
        BubbleAnimator.Play("ShowUp");
    }


    public void EnableInputAggregator(bool value) {
        aggregator.enabled = value;
    }
}
