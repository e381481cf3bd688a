using System.IO;
using UnityEngine;

public static class ScreenShot
{
    //카메라 화면을 width x height 이미지로 찍어 folder/fileName.png 로 저장
    public static void ClickScreenShot(Camera camera, int width, int height, string folder, string fileName)
    {
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        camera.targetTexture = renderTexture;
        camera.Render();

        // ReadPixels copies from RenderTexture.active, so the render texture must be made active
        // before the read below.
        RenderTexture.active = renderTexture;
        Texture2D screenShot = new Texture2D(width, height);
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        // Clear both targets before saving so the camera draws to the screen again and later reads
        // do not hit this texture.
        camera.targetTexture = null;
        RenderTexture.active = null;

        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, fileName + ".png"), screenShot.EncodeToPNG());

        Object.Destroy(renderTexture);
        Object.Destroy(screenShot);
    }
}
