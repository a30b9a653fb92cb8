/*
 * Serializable card collection records: a CardSetData holds a set's unlock level, completion
 * rewards and its cards, and each CardsData is one card with a star count and CardType.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class CardSetData
{
    public int _OrderId;
    public string _SetName;
    public int _UnlocksAtLevel;
    public string _SetCardIds;
    public int _SetCompletionRewardSpin;
    public PetType _SetCompetionRewardPetUnlock;
    public int _SetCompetionRewardPetFood;
    public int _SetCompetionRewardPetEnergy;
    public string _SetImageUrl;
    public string _ColorCode;
    public List<SetRewardData> _RewardData;
    /// <summary>
    /// Starts empty rather than null, so StaticGameData.GetCardData can loop over it safely for a
    /// set with no cards.
    /// </summary>
    public List<CardsData> _ListCardsData = new List<CardsData>();
}

[Serializable]
public class CardsData
{
    public int _CardId;
    public string _Name;
    public string _ImageUrl;
    public int _Star;
    public int _UnlocksAtLevel;
    public CardType _Type;
}

[Serializable]
public class SetRewardData
{
    public int _Spins;
    public PetInfo? _PetInfo;
}
