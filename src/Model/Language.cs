/*
 * Holds the Chinese text for the menu, settings, lobby, in-game, mission and tooltip labels as
 * public static strings on one component, so callers read them without an instance. getWordRandom
 * alone chooses between Chinese and English, reading the shared Option.languageCN flag at call
 * time. The strings are grouped by screen. None of the fields is readonly, so any code may
 * overwrite a label at run time, and every later reader sees the new text.
 */
using UnityEngine;

public class Language : MonoBehaviour {
    /// <summary>
    /// Checks the language flag on every call rather than caching it, so switching
    /// Option.languageCN takes effect on the next call; with the flag off the English word is
    /// returned.
    /// </summary>
    public static string getWordRandom() {
        if (Option.languageCN)
            return "随机";
        return "Random";
    }
    //Menu
    static public string CN_MENU_TITLE = "Armor Clash II";
    /// <summary>
    /// Main menu entries; the title entry above is kept in Latin letters even in this Chinese
    /// table.
    /// </summary>
    static public string CN_MENU_SKIRMISH = "遭遇战";
    static public string CN_MENU_QUICK_COMBAT = "随机战斗";
    static public string CN_MENU_LAN = "局域网";
    static public string CN_MENU_OPTION = "设置";
    static public string CN_MENU_EXIT = "退出游戏";

    /// <summary>
    /// Settings screen: volume and camera-speed labels, then the two camera modes, each with a
    /// short label and a _DES line that explains it.
    /// </summary>
    static public string CN_OPTION_TITLE = "设置";
    static public string CN_OPTION_SOUND = "总体音量";
    static public string CN_OPTION_MUSIC = "音乐音量";
    static public string CN_OPTION_SCROLL = "镜头速度";
    static public string CN_OPTION_FREE_CAMERA = "自由视角";
    static public string CN_OPTION_FREE_CAMERA_DES = "使用W，S，A，D来控制视角移动";
    static public string CN_OPTION_RTS_CAMERA = "传统RTS视角";
    static public string CN_OPTION_RTS_CAMERA_DES = "传统即时战略俯视视角";
    static public string CN_OPTION_CAMERA_CONTROL = "镜头控制";
    /// <summary>
    /// Labels for the key-binding rows, listed under the camera-control and unit-control headings
    /// declared beside them.
    /// </summary>
    static public string CN_OPTION_HOTKEY_FORWARD = "前进";
    static public string CN_OPTION_HOTKEY_BACK = "后退";
    static public string CN_OPTION_HOTKEY_LEFT = "左移";
    static public string CN_OPTION_HOTKEY_RIGHT = "右移";
    static public string CN_OPTION_HOTKEY_ROTATE_LEFT = "左转";
    static public string CN_OPTION_HOTKEY_ROTATE_RIGHT = "右转";
    static public string CN_OPTION_HOTKEY_HOME = "回到基地";
    static public string CN_OPTION_HOTKEY_LAST_EVENT = "回到上次事件";
    static public string CN_OPTION_UNIT_CONTROL = "单位控制";
    static public string CN_OPTION_HOTKEY_ATTACKMOVE = "移动攻击";
    static public string CN_OPTION_HOTKEY_STOP = "停止";
    static public string CN_OPTION_HOTKEY_REVERSE = "倒车";
    static public string CN_OPTION_HOTKEY_AUTO_BOARD = "（步兵）自动上车";
    static public string CN_OPTION_HOTKEY_GET_OUT = "（步兵）撤出";
    static public string CN_OPTION_HOTKEY_ALL_ARMY = "选择全体部队";
    static public string CN_OPTION_SAVE = "保存";
    static public string CN_OPTION_BACK = "默认";

    /// <summary>
    /// Difficulty choices for the quick-combat screen, plus its back button.
    /// </summary>
    static public string CN_QUICK_COMBATE_EASY = "简单";
    static public string CN_QUICK_COMBATE_NORMAL = "普通";
    static public string CN_QUICK_COMBATE_HARD = "困难";
    static public string CN_QUICK_COMBATE_BACK = "后退";

    /// <summary>
    /// Lobby setup labels for the two teams; the two PLAYER_SUBFACTION strings end in a full-width
    /// colon, ready for a value to be appended on the same line.
    /// </summary>
    static public string CN_HOST_TEAM1 = "队伍1";
    static public string CN_HOST_TEAM1_FACTION = "派系";
    static public string CN_HOST_TEAM1_SUBFACTION = "子派系";
    static public string CN_HOST_TEAM1_COLOR = "颜色";
    static public string CN_HOST_TEAM2 = "队伍2";
    static public string CN_HOST_PLAYER_SUBFACTION = "玩家子派系：";
    static public string CN_HOST_PLAYER_SUBFACTION_DES = "特质：";
    static public string CN_HOST_TIME = "昼夜循环";
    static public string CN_HOST_START = "开始";
    static public string CN_HOST_BACK = "后退";

    /// <summary>
    /// Labels for the game-list screen.
    /// </summary>
    static public string CN_LIST_PLAYERNAME = "玩家名";
    static public string CN_LIST_CREATEGAME = "创建";
    static public string CN_LIST_REFRESH = "刷新";
    static public string CN_LIST_BACK = "后退";

    /// <summary>
    /// Pause menu labels; GAME_MENU_BUTTON names the Esc key inside its own text.
    /// </summary>
    static public string CN_GAME_MENU_TITLE = "菜单";
    static public string CN_GAME_MENU_OPTION = "设定";
    static public string CN_GAME_MENU_RESTART = "重新开始";
    static public string CN_GAME_MENU_MAINPAGE= "回到主页";
    static public string CN_GAME_MENU_QUIT = "退出游戏";
    static public string CN_GAME_MENU_RESUME = "返回游戏";
    static public string CN_GAME_MENU_BUTTON = "菜单（Esc）";

    //UI
    static public string CN_UI_CLASS = "类型";
    /// <summary>
    /// Unit info panel headings; CLASS and WEAPON_TYPE carry the same text, and the DPS entry stays
    /// in Latin letters.
    /// </summary>
    static public string CN_UI_ARMOR = "护甲";
    static public string CN_UI_WEAPON_DPS = "DPS";
    static public string CN_UI_WEAPON_TYPE = "类型";
    static public string CN_UI_WEAPON_TARGET = "目标";

    /// <summary>
    /// Faction choices; FACTION0 holds the same word getWordRandom returns in Chinese mode, and
    /// FACTION1 stays untranslated.
    /// </summary>
    static public string CN_HOST_FACTION0 = "随机";
    static public string CN_HOST_FACTION1 = "Gaia";
    static public string CN_HOST_FACTION2 = "钢铁联盟";

    /// <summary>
    /// Lobby slot choices: four AI difficulties, an open slot and a closed slot, then the day and
    /// night settings, where HOST_CYCLE repeats the text of HOST_TIME.
    /// </summary>
    static public string CN_HOST_DIFFICULTY_EASY = "容易AI";
    static public string CN_HOST_DIFFICULTY_NORMAL = "普通AI";
    static public string CN_HOST_DIFFICULTY_HARD = "困难AI";
    static public string CN_HOST_DIFFICULTY_BRUTAL = "残酷AI";
    static public string CN_HOST_DIFFICULTY_OPEN = "开放";
    static public string CN_HOST_CLOSED = "关闭";
    static public string CN_HOST_CYCLE = "昼夜循环";
    static public string CN_HOST_DAY = "始终白天";
    static public string CN_HOST_NIGHT = "始终黑夜";

    /// <summary>
    /// Map names numbered 01 to 10; these numbers are not the MapData ids, and MapData keeps its
    /// own Chinese map names.
    /// </summary>
    static public string CN_MAP_01 = "废弃铁路";
    static public string CN_MAP_02 = "湾区";
    static public string CN_MAP_03 = "浓烟峡谷";
    static public string CN_MAP_04 = "十字路口";
    static public string CN_MAP_05 = "绿区";
    static public string CN_MAP_06 = "绿区（大型）";
    static public string CN_MAP_07 = "浓烟峡谷（大型）";
    static public string CN_MAP_08 = "环形岛屿";
    static public string CN_MAP_09 = "高速通道";
    static public string CN_MAP_10 = "近距离作战";

    //Ability
    static public string CN_ABILITY_GETOUT_1 = "撤出";
    /// <summary>
    /// Each ability has a _1 entry with its short name and a _2 entry with a full sentence
    /// describing what it does.
    /// </summary>
    static public string CN_ABILITY_GETOUT_2 = "步兵撤出运兵车或建筑。";

    static public string CN_ABILITY_AUTOBOARD_1 = "自动上车";
    static public string CN_ABILITY_AUTOBOARD_2 = "步兵自动寻找和登上附近的运兵车。";

    static public string CN_ABILITY_REVERSEMOVE_1 = "后退";
    static public string CN_ABILITY_REVERSEMOVE_2 = "车辆倒车一段距离，战斗机返回机场。";

    static public string CN_ABILITY_CANCELBUILDING_1 = "取消建筑";
    static public string CN_ABILITY_CANCELBUILDING_2 = "取消正在建造的建筑。";

    /// <summary>
    /// Weapon slot names, then the words for which targets a weapon can hit: ground, air, or both.
    /// </summary>
    static public string CN_WEAPON01_NAME = "武器1";
    static public string CN_WEAPON02_NAME = "武器2";
    static public string CN_WEAPON_GROUND = "地面";
    static public string CN_WEAPON_AIR = "空中";
    static public string CN_WEAPON_BOTH = "地/空";

    /// <summary>
    /// Result headings, then the reason lines: _1 for a destroyed base, _2 for holding more or
    /// fewer resource points when time runs out, and DRAW_1 for both bases falling at once.
    /// </summary>
    static public string CN_VICTORY = "胜利";
    static public string CN_FAILED = "战败";
    static public string CN_VICTORY_1 = "敌方基地已被摧毁";
    static public string CN_VICTORY_2 = "时间结束时占领更多资源点";
    static public string CN_FAILED_1 = "基地已被摧毁";
    static public string CN_FAILED_2 = "时间结束时占领更少资源点";
    static public string CN_DRAW_1 = "双方基地同时被摧毁";

    static public string CN_MISSION_ACCOMPLISHED = "任务完成";
    static public string CN_MISSION_FAILED = "任务失败";

    //Warning
    static public string CN_WARNING_NOT_ENOUGH_FUNDS = "资金不足";
    static public string CN_WARNING_CAN_NOT_BUILD_HERE = "无法在此建造";
    static public string CN_WARNING_STRUCTURE_COMPLETE = "建造完成";
    static public string CN_WARNING_CONTROL_POINT_CAPTURED = "已占领资源点";
    static public string CN_WARNING_CONTROL_POINT_LOST = "资源点已失守";
    /// <summary>
    /// Mission task prompts and status lines for clearing and defending a target zone.
    /// </summary>
    static public string CN_TASK_BUTTON = "点击前往任务目标";
    static public string CN_TASK_WAITING = "等待";
    static public string CN_TASK_ENEMY_IN_ZONE = "目标区域内敌人";
    static public string CN_TASK_TARGETZONE_CLEAR = "目标区域已清除";
    static public string CN_TASK_CLEAR_ZONE = "清楚目标区域敌人";
    static public string CN_TASK_DEFEND = "防御目标区域";
    static public string CN_TASK_TARGETZONE_DEFENDED = "成功防御目标区域";
    static public string CN_TASK_END_TIP = "成功占领目标区域。";

    //箭头
    static public string CN_ARROW_BUILD = "放置";
    /// <summary>
    /// Short tags for the place, resource-point, camp and garrison markers.
    /// </summary>
    static public string CN_ARROW_CAPTURE = "资源点";
    static public string CN_ARROW_CAMP = "佣兵营地";
    static public string CN_ARROW_ENTER = "驻扎";

    //Page
    static public string CN_MISSION_PAGE = "章节";
    /// <summary>
    /// Page titles and a second set of settings labels; several repeat text from the settings group
    /// above under other names, such as MUSIC_VOLUME and OPTION_MUSIC.
    /// </summary>
    static public string CN_MISSION_MAP_PAGE = "任务";
    static public string CN_SKIRMISH_PAGE = "遭遇战";
    static public string CN_SKIRMISH_MAP_PAGE = "地图";
    static public string CN_OPTION_PAGE = "选项";
    static public string CN_OPTION_LAGUAGE = "语言";
    static public string CN_OPTION_SCROLL_SPEED = "鼠标速度";
    static public string CN_OPTION_SOUND_VOLUME = "主音量";
    static public string CN_OPTION_MUSIC_VOLUME = "音乐音量";
    static public string CN_OPTION_SAVE_AND_CLOSE = "保存并关闭";
    static public string CN_OPTION_DEFAULT_SETTING = "恢复默认设置";

    /// <summary>
    /// Shared buttons and captions for the match modes.
    /// </summary>
    static public string CN_BUTTON_START = "开始";
    static public string CN_BUTTON_BACK = "返回";
    static public string CN_TEXT_1V1 = "1V1对战";
    static public string CN_TEXT_2V2 = "2V2对战";
    static public string CN_TEXT_CHALLENGE = "挑战模式";

    //Informaiton
    static public string CN_NEED_T1_BUILDING_GAIA = "需要建造兵工厂";
    static public string CN_NEED_T1_BUILDING_STEEL_ALLIANCE = "需要建造兵工厂";
    static public string CN_NEED_T1_BUILDING_LEGION = "需要建造佣兵营地";

    static public string CN_NEED_T2_BUILDING_GAIA = "需要建造雷达站";
    static public string CN_NEED_T2_BUILDING_STEEL_ALLIANCE = "需要建造雷达站";
    static public string CN_NEED_T2_BUILDING_LEGION = "需要解锁军团科技";

    static public string CN_NEED_T3_BUILDING_GAIA = "需要建造航天中心";
    static public string CN_NEED_T3_BUILDING_STEEL_ALLIANCE = "需要建造核电站";
    static public string CN_NEED_T3_BUILDING_LEGION = "";

    /// <summary>
    /// Messages for units a player may own only one of at a time.
    /// </summary>
    static public string CN_ONLY_HAVE_ONE_AVENGER_AT_MAX = "最多只能拥有一个复仇者";
    static public string CN_ONLY_HAVE_ONE_ARTILLERY_FIELD_AT_MAX = "最多只能拥有一个炮兵阵地";

    /// <summary>
    /// Unlock and level requirements, then mission captions; those ending in a colon and space
    /// expect a count or time appended after them.
    /// </summary>
    static public string CN_NEED_LEGION_TECHNOLOGY = "需要解锁军团科技";
    static public string CN_NEED_LEVEL_3 = "需要达到3级";
    static public string CN_NEED_LEVEL_6 = "需要达到6级";
    static public string CN_LEGION_TECH_TITLE = "军团科技解锁:";
    static public string CN_MISSION_ENEMIES_LEFT = "附近敌人: ";
    static public string CN_MISSION_TIME_LEFT = "剩余时间: ";
    static public string CN_MISSION_COMPLETED = "任务完成";
    static public string CN_MISSION_START = "占领该点。";

    /// <summary>
    /// Record and timer captions for missions, also ending in a colon and space for an appended
    /// value.
    /// </summary>
    static public string CN_MISSION_BEST_RECORD_TITLE = "最高纪录: ";
    static public string CN_MISSION_TIME_LEFT_TITLE = "剩余时间: ";
}
