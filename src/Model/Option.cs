/*
 * Global settings and test switches held as static fields, so every script reads and writes one
 * shared copy without needing an instance. languageCN, for instance, steers the text choices made
 * in Language and MapData. Fields without an initializer start at false, zero or null.
 */
using UnityEngine;

public class Option : MonoBehaviour {
    public static bool openMovie;
    public static bool hideUI;

    public static float unitSoundDopperLevel;//多普勒音效幅度    

    public static bool filterShadow;//清空阴影

    public static bool runVR;
    public static bool isOculus;
    public static bool isPSVR;

    /// <summary>
    /// False by default, so English text is chosen until some code sets it.
    /// </summary>
    public static bool languageCN;

    public static string PlayerName = "Player";

    public static float unitSoundVolume = 1f;
    public static float unitVoiceVolumePercentage = 0.7f;

    public static bool showVersionTip;
    public static string gameTitleNormal = "Armor Clash 3";
    public static string gameTitleVR = "Armor Clash 3 VR";
    public static string currentVersion = "version 1.03";
    public static string currentVersionDate = "Updated in 2019/08/04";

    public static bool isTesting;
    public static bool AITest;
    public static bool radarMapTest;
    public static bool showAll;
    public static bool showDebugPanel;

    public static bool isMakingMovie;
    public static bool isVRSelectionAdvancedOnly = true;
    public static bool randomMapMission = true;
    public static bool openSSAO = true;
    public static bool openSearchLight = true;
    public static bool isSteamVR = true;

    public static string versionTipTitle = string.Empty;
    public static string versionTipStr = string.Empty;
    public static string versionVRTipStr = string.Empty;

    public static bool useFreeCamera;
}
