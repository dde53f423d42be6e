// Working replacement for FairyGUI's StageCamera: marks the camera that the stage makes for the UI.
using UnityEngine;

namespace FairyGUI
{
    public class StageCamera : MonoBehaviour
    {
    }
}
