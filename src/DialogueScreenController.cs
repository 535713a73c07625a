/*
 * Shows one dialogue step. The MessageController passed as the first invoke parameter is notified,
 * and its text and sprite fill the view. Closing the window, including by a screen tap, ends that
 * step.
 */
using UnityEngine;

public class DialogueScreenController : WindowController
{
    public static DialogueScreenController Instance;

    MessageController messageController;

    public void onScreenPress()
    {
        UiController.Instance.CloseCurrentWindow();
    }    

    void Awake()
    {
        Instance = this;
    }

    public override void Invoke()
    {
        base.Invoke();

        messageController = InitialParameters[0] as MessageController;

        messageController.OnInvoke();

        SoundController.Instance.OnDialogueScreenOpen();
        ((MessageView)View).Initialize(messageController.MessageModel.Text, messageController.MessageModel.Sprite);
    }

    public override void Close()
    {
        base.Close();

        messageController.EndStep();
    }
}
