using System.Collections.Generic;

/// <summary>
/// Rewards granted with completed card sets, collected from the spin answers (PET_DATA and
/// REWARD_RETURN's SPINS_REWARD, XP_REWARD, FOOD_REWARD) in the order they arrive.
/// </summary>
public class CardSetCompletion
{
    static CardSetCompletion sInstance;

    public static CardSetCompletion Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new CardSetCompletion();
            }
            return sInstance;
        }
    }

    public List<PetDetails> _PetRewards = new List<PetDetails>();
    public List<int> _SpinRewards = new List<int>();
    public List<int> _PetXPRewards = new List<int>();
    public List<int> _PetFoodRewards = new List<int>();
}
