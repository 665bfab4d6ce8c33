/// <summary>
/// String event names dispatched and listened for by value through the dispatchers. They cover race
/// flow (start, pause, finish, level loaded, finish post, laps), track progress (segments,
/// checkpoints, paths), sound and music muting, and goal outcomes. They also cover plane position
/// events, which CollisionMessage sends with the plane part's name as data. The rest are throttle
/// and speed locks, angle correction, quick-time events, UI lock and race reset. A listener matches
/// only the exact string, so changing a value must be mirrored wherever it is subscribed.
/// </summary>
public class GameEvents {

	public const string GAME_START = "game_start";
	public const string GAME_PAUSE = "game_pause";
	public const string GAME_FINISH = "game_finish";
	public const string GAME_LEVEL_LOADED = "game_level_loaded";
	public const string GAME_FINISH_POST = "game_finish_post";
	public const string GAME_LAP_CHANGE = "game_lap_change";

	public const string GAME_SET_LAPS = "game_set_laps";

	public const string GAME_LAST_GOAL = "game_last_goal";
	public const string GAME_NEXT_SEGMENT = "game_next_segment";
	public const string GAME_NEXT_CHECKPOINT = "game_next_checkpoint";
	public const string GAME_NEW_RECORD = "game_new_record";

	public const string GAME_ON_NEXT_PATH = "game_on_next_path";
	public const string ON_PATH_END = "on_path_end";
	
	public const string MUTE_SOUND = "mute_sound";
	public const string UNMUTE_SOUND = "unmute_sound";

	public const string MUTE_MUSIC = "mute_music";
	public const string UNMUTE_MUSIC = "unmute_music";

	public const string PILON_HIT = "pilon_hit";

	public const string GOAL_NEXT = "goal_next";
	public const string GOAL_HIT = "goal_hit";
	public const string GOAL_SUCCESS = "goal_success";
	public const string GOAL_MISS = "goal_miss";
	
	public const string PLANE_OUT = "plane_out";
	public const string PLANE_OUT_LEFT = "plane_out_left";
	public const string PLANE_OUT_RIGHT = "plane_out_right";
	public const string PLANE_OUT_CENTER = "plane_out_center";

	public const string PLANE_OUT_BOUND = "plane_out_bound";

	public const string PLANE_THROTTLE_LOCK = "plane_throttle_lock";
	public const string PLANE_THROTTLE_UNLOCK = "plane_throttle_unlock";

	public const string PLANE_SPEED_LOCK = "plane_speed_lock";
	public const string PLANE_SPEED_UNLOCK = "plane_speed_unlock";

	public const string PLANE_CORRECT_ANGLE = "plane_correct_angle";

	public const string PLANE_IN = "plane_in";
	public const string PLANE_IN_LEFT = "plane_in_left";
	public const string PLANE_IN_RIGHT = "plane_in_right";
	public const string PLANE_IN_CENTER = "plane_in_center";


	public const string QTE_INITIATED = "qte_initiated";
	public const string QTE_COMPLETE = "qte_complete";
	public const string QTE_FAILED = "qte_failed";

	public const string UI_LOCK = "ui_lock";

	public const string RACE_RESET = "race_reset";
}
