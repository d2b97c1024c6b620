/*
 * Hides and restores the in-game HUD to follow the global Option.hideUI setting, and opens the
 * end-game panel. Start scans the scene once for objects under gameUI on Unity's UI layer. It
 * caches their Image, RawImage and Text components, then finds the minimap camera and its radar.
 * Update compares Option.hideUI with isShown each frame and switches images, texts and radar only
 * when the two disagree. forceShown sets the same three parts and isShown directly, bypassing that
 * check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MovieManager : MonoBehaviour
{
    public Camera miniMap;
    public MiniMapCamera miniMapCamera;
    public RadarSystem radarSystem;
    public MovieTask debugMovie;
    public Transform talentPanel;
    public Transform gameUI;

    public MainMenuPanel mainMenuPanel;
    public EndGamePanel endGamePanel;

    GameObject[] totalGameObjectList;

    public bool hideUI = Option.hideUI;

    public List<GameObject> uiList = new List<GameObject>();
    public List<Image> imageList = new List<Image>();
    public List<RawImage> rawImageList = new List<RawImage>();

    public List<Text> textList = new List<Text>();

    public bool isShown = true;

    void Start()
    {
        // FindObjectsOfType returns only active objects, so UI that is inactive when Start runs is
        // never cached and never toggled afterwards.
        totalGameObjectList = (GameObject[])FindObjectsOfType(typeof(GameObject));

        for (int i = 0; i < totalGameObjectList.Length; i++)
        {
            if (totalGameObjectList[i].transform.IsChildOf(gameUI))
            {
                // Layer 5 is Unity's built-in UI layer; children of gameUI on other layers are
                // ignored.
                if (totalGameObjectList[i].layer == 5)
                {
                    uiList.Add(totalGameObjectList[i]);

                    if (totalGameObjectList[i].GetComponent<Image>())
                    {
                        imageList.Add(totalGameObjectList[i].GetComponent<Image>());
                    }

                    if (totalGameObjectList[i].GetComponent<RawImage>())
                    {
                        rawImageList.Add(totalGameObjectList[i].GetComponent<RawImage>());
                    }

                    if (totalGameObjectList[i].GetComponent<Text>())
                    {
                        Text text = totalGameObjectList[i].GetComponent<Text>();
                        if (text)
                        {
                            // Texts whose direct parent name contains "EndGamePanel_" are left
                            // out, so they stay visible while the rest of the HUD is hidden.
                            if (!text.transform.parent.name.Contains("EndGamePanel_"))
                            {
                                textList.Add(text);
                            }
                        }
                    }
                }
            }
        }

        miniMapCamera = FindObjectOfType<MiniMapCamera>();
        miniMap = miniMapCamera.GetComponent<Camera>();
        radarSystem = miniMapCamera.GetComponent<RadarSystem>();
    }

    void Update()
    {
        hideUI = Option.hideUI;

        // isShown records the last applied state, so the cached lists are walked only when the
        // option changes, not every frame.
        if (hideUI)
        {
            if (isShown)
            {
                isShown = false;

                showImage(false);
                showText(false);
                showRadar(false);
            }
        }
        else
        {
            if (!isShown)
            {
                isShown = true;

                showImage(true);
                showText(true);
                showRadar(true);
            }
        }
    }

    public void showImage(bool input)
    {
        for (int i = 0; i < imageList.Count; i++)
        {
            // The check skips entries whose component has been destroyed since Start.
            if (imageList[i])
            {
                imageList[i].enabled = input;
            }
        }

        for (int i = 0; i < rawImageList.Count; i++)
        {
            if (rawImageList[i])
            {
                rawImageList[i].enabled = input;
            }
        }

        // The talent panel is switched as a whole object, not per component.
        talentPanel.gameObject.SetActive(input);
    }

    public void showText(bool input)
    {
        for (int i = 0; i < textList.Count; i++)
        {
            if (textList[i])
            {
                textList[i].enabled = input;
            }
        }
    }

    public void showRadar(bool input)
    {
        // Under Option.runVR the minimap camera and radar are never touched.
        if (!Option.runVR)
        {
            miniMapCamera.enabled = input;
            radarSystem.enabled = input;
        }
    }

    public void forceShown(bool input)
    {
        showImage(input);
        showText(input);
        showRadar(input);

        // If this disagrees with Option.hideUI, the next Update switches the HUD back to match the
        // option.
        isShown = input;
    }

    public void showEndGamePanel(bool isVictory, int reason)
    {
        // Each end-panel method activates the panel object first, then passes the result to the
        // matching EndGamePanel method.
        endGamePanel.gameObject.SetActive(true);
        endGamePanel.showEndGamePanel(isVictory, reason);
    }

    public void showDrawGamePanel(int reason)
    {
        endGamePanel.gameObject.SetActive(true);
        endGamePanel.showDrawGamePanel(reason);
    }

    public void showCampaignEndGamePanel(bool isVictory)
    {
        endGamePanel.gameObject.SetActive(true);
        endGamePanel.showCampaignEndGamePanel(isVictory);
    }
}
