using UnityEngine;
using UnityEngine.UI;

//buttons for the left panel where user can chose a feature to modify
public class AirCraftCategoryButton : MonoBehaviour, ICategoryButton
{
    public PlaneSkinType type;

     
    #region ICategoryButton implementation

    /// <summary>
    /// Category is the PlaneSkinType value cast to int, so enum order defines the number.
    /// </summary>
    public int Category
    {
        get
        {
            return (int)type;
        }
    }

    #endregion
}
