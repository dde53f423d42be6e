/*
 * Captures a screen-sized image by rendering the main camera once into a temporary RenderTexture
 * with a 24-bit depth buffer. Its pixels are copied into a new RGB24 texture. The camera target
 * and the active render texture are then reset and the temporary one destroyed. The caller owns
 * the returned Texture2D.
 */
using UnityEngine;

public class ScreenShot
{

    //根据摄像机截图
    public static Texture2D CaptureCamera()
    {

        Rect rect = new Rect(Vector2.zero, new Vector2(Screen.width, Screen.height));
        // 创建一个RenderTexture对象
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
        Camera.main.targetTexture = rt;
        Camera.main.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenShot.Apply();

        // Without this reset the main camera would keep rendering into the destroyed texture
        // instead of the screen.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        return screenShot;
    }
}
