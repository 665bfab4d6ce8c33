/// <summary>
/// String event names for the hub before a race: vehicle and fuel changes, enabling the next step,
/// cash updates and shortfalls, purchase and fuel panels, and vehicle lock states. They also cover
/// repairs and their status, INIT_REWARD_VID, closing a message, and a notice just before the race
/// starts.
/// </summary>
public class MainHubEvents{

	public const string VEHICLE_CHANGE = "vehicle_change";
	public const string FUEL_CHANGE = "fuel_change";
	public const string NEXT_ENABLE = "next_enable";
	public const string NEXT_DISABLED = "next_disabled";
	public const string UPDATE_CASH = "update_cash";
	public const string SHOW_PURCHASE_PANEL = "show_purchase_panel";
	public const string SHOW_FUEL_PANEL = "show_fuel_panel";
	public const string ON_VEHICLE_LOCK = "on_vehicle_lock";
	public const string ON_VEHICLE_LOCK_FREE = "on_vehicle_lock_free";
	public const string BEFORE_RACE_START = "before_race_start";
	public const string REPAIR_COMPLETE = "repair_complete";
	public const string REPAIR_FAIL = "repair_fail";

    public const string ON_REPAIR_STATUS = "on_repair_status";

    public const string NO_CASH = "no_cash";

	public const string INIT_REWARD_VID = "init_reward_vid";

	public const string ON_MESSAGE_CLOSE = "on_message_close";
}
