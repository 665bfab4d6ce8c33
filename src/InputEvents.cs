/// <summary>
/// String event names for player input: directional moves, move active and inactive, throttle on
/// and off, control scheme changes (horizontal, vertical, 360), pull directions, and hiding the
/// controls. MOVE_UP's value ends in upper-case UP, unlike its siblings, so listeners must match
/// that exact text.
/// </summary>
public class InputEvents {

    public const string MOVE_LEFT = "move_left";
    public const string MOVE_RIGHT = "move_right";
    public const string MOVE_DOWN = "move_down";
    public const string MOVE_UP = "move_UP";
    
    public const string ON_MOVE_ACTIVE = "on_move_active";
    public const string ON_MOVE_INACTIVE = "on_move_inactive";

    public const string THROTTLE_ON = "throttle_on";
	public const string THROTTLE_OFF = "throttle_off";

    public const string CONTROLS_CHANGE_HORIZONTAL = "controls_change_horizontal";
    public const string CONTROLS_CHANGE_VERTICAL = "controls_change_vertical";
    public const string CONTROLS_CHANGE_360 = "controls_change_360";

    public const string CONTROLS_CHANGE_PULL_UP = "controls_change_pull_up";
	public const string CONTROLS_CHANGE_PULL_DOWN = "controls_change_pull_down";
	public const string CONTROLS_CHANGE_PULL_LEFT = "controls_change_pull_left";
	public const string CONTROLS_CHANGE_PULL_RIGHT = "controls_change_pull_right";

    public const string HIDE_CONTROLS = "hide_controls";
}
