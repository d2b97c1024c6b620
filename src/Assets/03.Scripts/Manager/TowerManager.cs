/*
 * Runs a two-team score race over three towers and mirrors it into UI text and star icons. Start
 * finds the towers by scene object name and gives both teams the configured starting score.
 * FixedUpdate polls Saving until the game has started, then caches the player's team, the Tower
 * components and their platforms, and hides the platforms. After that, on a fixed-step timer, each
 * owned tower drains the opposing team by one point, and the first team at zero ends the game from
 * the player's point of view. clickTowerIcon and showTowerPlatform depend on the towers cached in
 * that setup step.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerManager : MonoBehaviour
{

    public Text score1;
    public Text score2;
    public RawImage tower1Texture;
    public RawImage tower2Texture;
    public RawImage tower3Texture;
    public Texture blueStar;
    public Texture whiteStar;
    public Texture redStar;

    public int team1Score;
    public int team2Score;

    /// <summary>
    /// Tower2 is the center and Tower1/Tower3 are the sides. They are only looked up when "Tower1"
    /// exists; otherwise centerTower stays null and every tower step below is skipped.
    /// </summary>
    Transform centerTower;
    Transform sideTower1; 
    Transform sideTower2;

    Tower tower1 = null;
    Tower tower2 = null;
    Tower tower3 = null;

    BuildingPlatform tower1Platform = null;
    BuildingPlatform tower2Platform = null;
    BuildingPlatform tower3Platform = null;

    PlayerSet playerSet;
    PlayerManager playerManager;

    string currentPlayerId = string.Empty;
    string currentTeamId = string.Empty;

    bool started = false;

    /// <summary>
    /// A tick fires once frame passes 250. Frame climbs from 1 to 251 over 250 steps, and the next
    /// step ticks and resets it, so ticks come every 251 fixed updates.
    /// </summary>
    int frame = 1;

    int currentScoreGet1 = 0;
    int currentScoreGet2 = 0;

    Transform camera;

    void Start()
    {
        if (GameObject.Find("Tower1"))
        {
            centerTower = GameObject.Find("Tower2").transform;
            sideTower1 = GameObject.Find("Tower1").transform;
            sideTower2 = GameObject.Find("Tower3").transform;
        }

        playerSet = GetComponent<PlayerSet>();

        team1Score = Config.START_PLAYER_SCORE;
        team2Score = Config.START_PLAYER_SCORE;

        camera = GameObject.Find("mainCamera").transform;
    }

    void FixedUpdate()
    {
        if (!started)
        {
            // The return below means the step that first sees the start only does setup, and
            // scoring begins on later steps.
            started = Saving.isStarted();
            if (started)
            {
                currentPlayerId = Saving.getCurrentPlayerId();

                playerManager = playerSet.getPlayerManager(currentPlayerId);
                currentTeamId = playerManager.teamId;

                if (centerTower)
                {
                    tower1 = sideTower1.GetComponent<Tower>();
                    tower2 = centerTower.GetComponent<Tower>();
                    tower3 = sideTower2.GetComponent<Tower>();

                    tower1Platform = tower1.platform;
                    tower2Platform = tower2.platform;
                    tower3Platform = tower3.platform;

                    // Hiding must come after the platforms are cached, because showTowerPlatform
                    // checks tower1Platform.
                    showTowerPlatform(false); //hide tower platform at begining;
                }
            }

            return;
        }

        if (frame > 250)
        {
            frame = 1;

            if (centerTower) 
            { 
                // Owner "1" drains team 2, and any owner other than "1" or the unowned "0" drains
                // team 1. For example, holding all three towers as "1" costs team 2 three points
                // per tick.
                if (tower1.ownerId == "1")
                {
                    team2Score--;
                }
                else if (tower1.ownerId != "0")
                {
                    team1Score--;
                }

                if (tower2.ownerId == "1")
                {
                    team2Score--;
                }
                else if (tower2.ownerId != "0")
                {
                    // Of the three towers, only the center one gets its icon refreshed here, and
                    // only when it is held by a team other than "1".
                    changeColor(tower2);

                    team1Score--;
                }

                if (tower3.ownerId == "1")
                {
                    team2Score--;
                }
                else if (tower3.ownerId != "0")
                {
                    team1Score--;
                }

                // Scores are clamped so the zero checks below still match after a tick that
                // subtracts more than the remaining points.
                if (team1Score < 0)
                {
                    team1Score = 0;
                }

                if (team2Score < 0)
                {
                    team2Score = 0;
                }

                // When the player is on team "1", score1 shows team 1; for any other team id the
                // two labels are swapped.
                if (currentTeamId == "1")
                {
                    score1.text = team1Score.ToString();
                    score2.text = team2Score.ToString();
                }
                else
                {
                    score1.text = team2Score.ToString();
                    score2.text = team1Score.ToString();
                }

                // Team 1 is tested first, so if both teams reach zero on the same tick, only team
                // 1's loss is reported.
                if (team1Score == 0)
                {
                    if (currentTeamId == "1")
                    {
                        endGame(false);
                    }
                    else
                    {
                        endGame(true);
                    }
                }
                else if (team2Score == 0)
                {
                    if (currentTeamId == "1")
                    {
                        endGame(true);
                    }
                    else
                    {
                        endGame(false);
                    }
                }
            }
        }
        else
        {
            frame++;
        }
    }

    public void endGame(bool isVictory)
    {
    }

    /// <summary>
    /// The tower is matched by reference against the cached towers. Blue marks the player's team,
    /// white marks "0", and red marks any other owner. A tower that is not one of the three is left
    /// unchanged.
    /// </summary>
    public void changeColor(Tower tower)
    {
        if (tower == tower1)
        {
            if (tower1.ownerId == currentTeamId)
            {
                tower1Texture.texture = blueStar;
            }
            else if (tower1.ownerId == "0")
            {
                tower1Texture.texture = whiteStar;
            }
            else
            {
                tower1Texture.texture = redStar;
            }
        }
        else if (tower == tower2)
        {
            if (tower2.ownerId == currentTeamId)
            {
                tower2Texture.texture = blueStar;
            }
            else if (tower2.ownerId == "0")
            {
                tower2Texture.texture = whiteStar;
            }
            else
            {
                tower2Texture.texture = redStar;
            }
        }
        else if (tower == tower3)
        {
            if (tower3.ownerId == currentTeamId)
            {
                tower3Texture.texture = blueStar;
            }
            else if (tower3.ownerId == "0")
            {
                tower3Texture.texture = whiteStar;
            }
            else
            {
                tower3Texture.texture = redStar;
            }
        }
    }

    /// <summary>
    /// This needs the towers cached by FixedUpdate. Values outside 1–3 do nothing.
    /// </summary>
    public void clickTowerIcon(int num)
    {
        if (num == 1)
        {
            moveCamera(tower1.transform.position);
        }
        else if (num == 2)
        {
            moveCamera(tower2.transform.position);
        }
        else if (num == 3)
        {
            moveCamera(tower3.transform.position);
        }
    }

    void moveCamera(Vector3 position)
    {
        // The view direction is flattened and reversed so the camera lands 250 units behind the
        // target, keeping its height and rotation. For example, a camera facing +z moves to (x, y,
        // z − 250).
        Vector3 forward = -camera.forward;
        forward.y = 0;
        forward = forward.normalized;

        camera.position = new Vector3(position.x, camera.position.y, position.z) + forward * 250f;
    }

    public void showTowerPlatform(bool input)
    {
        // The check on tower1Platform stands for all three, so nothing happens before setup or in
        // a scene without towers.
        if (input)
        {
            if (tower1Platform)
            {
                tower1Platform.show();
                tower2Platform.show();
                tower3Platform.show();
            }
        }
        else
        {
            if (tower1Platform)
            {
                tower1Platform.hide();
                tower2Platform.hide();
                tower3Platform.hide();
            }
        }
    }
}
