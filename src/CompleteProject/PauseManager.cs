using UnityEngine;

namespace CompleteProject
{
    public class PauseManager : MonoBehaviour
    {
        public static bool showMouse;       // Whether the cursor stays free while playing.
    }
}
