/*
 * Holds the ship computer's text for a scene object. Start picks the text from gameObjectID. When
 * the player presses Use on this object, or on a child whose parent carries it, PlayerInput passes
 * message on to SetAaiscMessage.
 */
using UnityEngine;

public class AaiscMessage : MonoBehaviour 
{
    public string message;
    public int gameObjectID;

    // Use this for initialization
    void Start () 
    {
        // An ID outside 0 to 3 leaves message as it was set in the Inspector.
        switch (gameObjectID) {
        case 0:
            message = "We need to replace that scanner. You can throw it away. \nCome to the engine room, I'll give you new one. \nUse the airlock at the left rear side of the ship. ";
            break;
        case 1:
            message = "Nice to see you! Short range scanner doesn't respond to my messages. \nI need you to replace it. \nPick up a new one. It's that small box. \nUse the EMU again to do the task";
            break;
        case 2:
            message = "That is the door to the engine room, but it's damaged.";
            break;
        case 3:
            message = "Airlock door is controlled by the bridge.";
            break;
        default:
            break;
        }

	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
