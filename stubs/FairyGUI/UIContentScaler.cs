// Working replacement for FairyGUI's UIContentScaler: the factor from design pixels to screen pixels.
using UnityEngine;

namespace FairyGUI
{
    public class UIContentScaler : MonoBehaviour
    {
        public static float scaleFactor = 1;

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight
        }
    }
}
