/*
 * Steps the plane through the children of the scene object named Checkpoints, one goal post at a
 * time. It tints the current post red while the plane has drifted out on one side and white again
 * when it comes back. Trigger handlers set lastdirection, which HighLightPilon and ResetPilon read
 * to choose which post to tint. OnGoalNext turns the per-goal flags into a GOAL_SUCCESS or
 * GOAL_MISS dispatch, then NextPoint advances and wraps the index. Start calls OnReset, which
 * fills GoalPosts and selects the first post, and handlers that read currentGoal depend on that.
 */
using UnityEngine;

public class CheckPointProcessor : MonoBehaviour 
{
	const int Left = -1;
	const int Center = 0;
	const int Right = 1;

	/// <summary>
	/// -1 means no post is selected; NextPoint increments before indexing, so the first post is
	/// index 0.
	/// </summary>
	public int current = -1;
	private bool infinite = true;
	public GameObject[] GoalPosts;
	private GameObject currentGoal;

	/// <summary>
	/// Holds Left (-1), Center (0) or Right (1).
	/// </summary>
	public int lastdirection;

	private TrackCollider tCollider;

	public CheckPointProcessor()
	{
	}

	void Start()
	{
		tCollider = GetComponent<TrackCollider>();
		OnReset();
	}

	void OnReset()
	{
		current = -1;
		GameObject p = GameObject.Find("Checkpoints");
		GoalPosts = new GameObject[p.transform.childCount];
	
		for (int i = 0; i < p.transform.childCount; i ++)
		{
			GoalPosts[i] = p.transform.GetChild(i).gameObject;
		}
		
		// firstRun is set only after this call, so selecting the first post does not start the
		// timer. The next NextPoint, reached through OnGoalNext after passing that post, runs the
		// Timer and dispatches GAME_START.
		NextPoint();
		firstRun = true;
	}

	void OnNextSegment(CEvent e)
	{
		ConfirmPosition();
	}


	void ConfirmPosition()
	{		
		// The post is untinted and the side cleared only when TrackCollider reports Center, LeftIn
		// and RightIn all true.
		if (tCollider.Center & tCollider.LeftIn & tCollider.RightIn)
		{
			ResetPilon();
			lastdirection = Center;
		}
	}

    void OnPlaneInRight()
    {
        // Ignored while lastdirection is Left; otherwise the tint is cleared and the side
        // recentered.
        if (lastdirection != Left)
        {
            ResetPilon();
            lastdirection = Center;
        }
    }

    void OnPlaneInCenter()
    {      
    }

    void OnPlaneInLeft()
    {
        if (lastdirection != Right)
        {
            ResetPilon();
            lastdirection = Center;
        }
    }
	
	void OnPlaneOutRight()
	{
		// The first side the plane leaves by wins: once lastdirection is Left, a right exit is
		// ignored until something recenters it.
		if (lastdirection != Left)
		{
			lastdirection = Right;
			HighLightPilon();
		}
	}

	void OnPlaneOutCenter()
	{
		ConfirmPosition();
	}
	
	void OnPlaneOutLeft()
	{
		if (lastdirection != Right)
		{
			lastdirection = Left;
			HighLightPilon();
		}
	}

	void OnPHit()
	{
		hitPilon = true;
	}


	void Reset()
	{
		currentGoal = null;
		current = -1;
	}

	void ResetPosition()
	{
		lastdirection = Center;
	}

	void HighLightPilon()
	{
		// Center means nothing to tint.
		if (lastdirection == Center)
		{
			return;
		}

		// Center has already returned, so a left post is tinted for Left and a right post for
		// Right. The finish post F holds child posts L and R and tints the one on the drifted
		// side. Other post names are left untouched.
		if (currentGoal.name == "Goalpost L" && lastdirection != Right)
		{
			currentGoal.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
		}
		else if(currentGoal.name == "Goalpost R" && lastdirection != Left)
		{
			currentGoal.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
		}
		else if(currentGoal.name == "Goalpost F")
		{
			if (lastdirection == Left)
			{
				currentGoal.transform.Find("Goalpost L").GetComponent<Renderer>().material.SetColor("_Color", Color.red);
			}
			
			if (lastdirection == Right)
			{
				currentGoal.transform.Find("Goalpost R").GetComponent<Renderer>().material.SetColor("_Color", Color.red);
			}
		}
	}

	void ResetPilon()
	{
		// Mirrors HighLightPilon with white. For the finish post the child to whiten depends on
		// lastdirection, so callers set Center only after this runs.
		if (currentGoal.name == "Goalpost L" && lastdirection != Right)
		{
			currentGoal.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		}
		else if(currentGoal.name == "Goalpost R" && lastdirection != Left)
		{
			currentGoal.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		}
		else if(currentGoal.name == "Goalpost F")
		{
			if (lastdirection == Left)
			{
				currentGoal.transform.Find("Goalpost L").GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			}
			
			if (lastdirection == Right)
			{
				currentGoal.transform.Find("Goalpost R").GetComponent<Renderer>().material.SetColor("_Color", Color.white);
			}
		}
	}

	// Move the the next point of the race
	public void NextPoint()
	{
		if (firstRun)
		{
			GetComponent<Timer>().Run();
            GlobalSoundPlayer gsp = GlobalSoundPlayer.Instance;

            if (gsp != null)
            {
                gsp.Play(gsp.Start);
            }

            firstRun = false;
			Dispatcher.The.dispatch(GameEvents.GAME_START);
		}

		// reset previous pilon
		if (currentGoal != null)
		{
			ResetPilon();
		}

		current ++;

		// With 3 posts, current goes 0, 1, 2 and then wraps from 3 back to 0 while infinite is
		// set.
		if (current > GoalPosts.Length - 1)
		{
			if (infinite)
			{
				current = 0;
			}
			else
			{
				return;
			}
		}
        
        currentGoal = GoalPosts[current];

		// Listeners receive the new post as event data.
		Dispatcher.The.dispatch(GameEvents.GAME_NEXT_CHECKPOINT, currentGoal);

		// Applies any drift that is still active to the newly selected post.
		HighLightPilon();
	}

	/// <summary>
	/// success is set by OnGoalHit and hitPilon by OnPHit during the current goal; OnGoalNext reads
	/// and clears both.
	/// </summary>
	bool success;
	bool hitPilon;
	bool firstRun;

	void OnGoalNext()
	{
		// if finish post
		if (currentGoal.name == "Goalpost F")
		{
			 Dispatcher.The.dispatch(GameEvents.GAME_FINISH_POST);
		}
		
		// A goal counts only if it was hit with no pilon struck. Both flags are cleared before
		// advancing, so they apply to one post at a time.
		if (success && !hitPilon)
		{
			Dispatcher.The.dispatch(GameEvents.GOAL_SUCCESS);
		}
		else
		{
			Dispatcher.The.dispatch(GameEvents.GOAL_MISS);
		}

		success = false;
		hitPilon = false;

		NextPoint();

		return;
	}

	void OnGoalHit()
	{
		 success = true;
	}
}
