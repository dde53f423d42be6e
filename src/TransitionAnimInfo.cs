/*
 * Holds two integer settings, 24 and 20, for frame speed and transition frames.
 */
using UnityEngine;

public class TransitionAnimInfo {

    public static readonly int FRAME_SPPED = 24;
    public static readonly int TRANSITION_FRAME = 20;

}
