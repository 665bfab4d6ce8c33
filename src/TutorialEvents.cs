/// <summary>
/// String event names for finishing one tutorial page and the whole tutorial.
/// </summary>
public class TutorialEvents {

	public const string ON_PAGE_DONE = "on_page_done";
	public const string ON_TUTORIAL_DONE = "on_tutorial_done";
}
