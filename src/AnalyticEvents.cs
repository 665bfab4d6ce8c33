using UnityEngine;

/// <summary>
/// Strings in the first group are sent as analytics hit categories and labels; those in the second
/// group are the event names dispatched on AnalyticsDispatcher.
/// </summary>
public class AnalyticEvents : MonoBehaviour
{
	public const string LEVEL_SELECTED = "Level Select";
	public const string VEHICLE_SELECTED = "Vehicle Select";
	public const string LAP_MODE = "Lap Mode";
	public const string SINGLE_LAP = "Single Lap";
	public const string THREE_LAP = "Three Lap";
	public const string RETRY = "Retry";
	public const string QUIT = "Race Quit";
	public const string RACE_COMPLETE = "Race Complete";

	public const string SELECT_OPTIONS_EVENT = "select_options_event";
	public const string RETRY_EVENT = "retry_event";
	public const string QUIT_RACE_EVENT = "quit_race_event";
	public const string RACE_COMPLETE_EVENT = "reace_complete_event";
}
