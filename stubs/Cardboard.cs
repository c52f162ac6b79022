// Stand-in for the headset SDK's main behaviour, which can't be had here: only the tap setting that
// the game turns off when it goes back to the start screen.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public bool TapIsTrigger = true;        // Whether a tap on the headset counts as the trigger.
}
