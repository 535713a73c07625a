/*
 * Step data for a dialogue: its text and a sprite.
 */
using UnityEngine;

public class MessageModel : StepModel {

    public string Text;
    public Sprite Sprite;
}
