// The scenes of the build, by build index (scene 0 is the launch scene): each builder creates its scene's objects.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
    }
}
