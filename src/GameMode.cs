/// <summary>
/// Three modes; HomeController switches between Normal and AR along with the camera.
/// </summary>
public enum GameMode
{
    Default,
    Normal,
    AR
}
