/*
 * Reports device hardware details and sets texture resolution, either from a given level or from
 * the main camera's screen width. Nothing in the class reads FXQualityLevel.
 */
using UnityEngine;


public class OS_GameOptimization
{

    public static int FXQualityLevel=0;

    /// <summary>
    /// Returns one "name: value" line for each of ten SystemInfo properties. It only describes the
    /// device and changes no quality setting.
    /// </summary>
    public static string FXQualityLevelAuto()
    {
        string get_device_info = string.Empty;

        get_device_info += "graphicsDeviceID: " + SystemInfo.graphicsDeviceID + "\n";
        get_device_info += "graphicsMemorySize: " + SystemInfo.graphicsMemorySize + "\n";
        get_device_info += "graphicsPixelFillrate: " + SystemInfo.graphicsPixelFillrate + "\n";
        get_device_info += "graphicsShaderLevel: " + SystemInfo.graphicsShaderLevel + "\n";
        get_device_info += "processorCount: " + SystemInfo.processorCount + "\n";
        get_device_info += "processorType: " + SystemInfo.processorType + "\n";
        get_device_info += "npotSupport: " + SystemInfo.npotSupport + "\n";
        get_device_info += "supportedRenderTargetCount: " + SystemInfo.supportedRenderTargetCount + "\n";
        get_device_info += "supportsInstancing: " + SystemInfo.supportsInstancing + "\n";
        get_device_info += "systemMemorySize: " + SystemInfo.systemMemorySize + "\n";



        return get_device_info;
    }


    #region Texture quality
    public static void TextureQualityLevel(int level)
    {
        // Unity skips this many top mipmap levels, so 0 means full-size textures and 1 means
        // half-size.
        QualitySettings.masterTextureLimit = level;
    }



    public static void TextureQualityLevelAuto()
    {
        //optimize per screen width.
        if (Camera.main.pixelRect.xMax <= 550)
        {
            QualitySettings.masterTextureLimit = 1;

        }


        if (Camera.main.pixelRect.xMax > 550)
        {
            QualitySettings.masterTextureLimit = 0;
        }


    }

    #endregion
}
