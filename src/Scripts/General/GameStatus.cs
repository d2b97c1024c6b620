//the page the game is on (PageControl.pageStatus); the menus set 3 for the game page
public enum GameStatus
{
	START_PAGE = 1,
	INITIAL_PAGE = 2,
	GAME_PAGE = 3
}

//player slots, numbered as the PlayerPrefs keys "Player1..." "Player4..."
public enum PlayerSeq
{
	PLAYER_1 = 1,
	PLAYER_2 = 2
}
