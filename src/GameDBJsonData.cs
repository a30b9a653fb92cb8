/*
 * Plain property containers nested in GameDBJsonData, one for each kind of database row, with no
 * behaviour of their own. Many match top-level serializable types of the same name but keep values
 * flat. Positions and scales are strings, numbered fields stand where the serializable form has a
 * list, and pet and card types are strings instead of enums. Because they are nested, they are
 * named through GameDBJsonData and don't clash with the top-level types.
 */
using UnityEngine;

public class GameDBJsonData
{
    public class SampleData
    {
        public int SampleDataInt { get; set; }
        public string SampleDataString { get; set; }
    }

    /// <summary>
    /// Several counters, such as XpPerSpin, XpDropAfterNumOfSpin and AddSpinPerTime, are strings,
    /// while MaxSpinCount and DailySpinRefreshDuration are ints, so the string ones need parsing
    /// before any arithmetic.
    /// </summary>
    public class GlobalData
    {
        public string ReachUsId { get; set; }
        public string PrivacyURL { get; set; }
        public string IntroVideoURL { get; set; }
        /// <summary>
        /// PlayVideo is a bool, but VideoSkippable below is an int.
        /// </summary>
        public bool PlayVideo { get; set; }
        public int MaxPlaybackCount { get; set; }
        public int VideoSkippable { get; set; }

        public string XpPerSpin { get; set; }
        public string XpDropAfterNumOfSpin { get; set; }
        public string FoodDropAfterNumOfSpin { get; set; }
        public int PetAtctiveTimeForPerFood { get; set; }
        public int MaxSpinCount { get; set; }
        public string AddSpinPerTime { get; set; }
        public int DailySpinRefreshDuration { get; set; }
        public int CardSetAtlasCount { get; set; }
    }

    /// <summary>
    /// Theme-order row that pairs an order number with a theme name, unlike ThemeOrderData below,
    /// which carries only a CommonRegion string.
    /// </summary>
    public class ThemeOrderDataOld
    {
        public int ThemeOrder { get; set; }
        public string ThemeName { get; set; }
    }

    /// <summary>
    /// Flat form of the top-level ThemeData: four numbered RaidImageUrl and RaidImagePos pairs take
    /// the place of _RaidDetailList, and every position and scale is a string instead of a Vector3.
    /// </summary>
    public class ThemeData
    {
        public string RestaurantName { get; set; }
        public string FolderPath { get; set; }
        public string Desc { get; set; }
        public string BgImageUrl { get; set; }

        public int SucessAttackReward { get; set; }
        public int FilureAttackReward { get; set; }

        public string RaidImageUrl1 { get; set; }
        public string RaidImageUrl2 { get; set; }
        public string RaidImageUrl3 { get; set; }
        public string RaidImageUrl4 { get; set; }

        public string RaidImagePos1 { get; set; }
        public string RaidImagePos2 { get; set; }
        public string RaidImagePos3 { get; set; }
        public string RaidImagePos4 { get; set; }

        public string SlotBgImgUrl { get; set; }
        public string SlotBgImgScale { get; set; }
        public string SlotBgImgPos { get; set; }
        public string SlotHeaderImgUrl { get; set; }
        public string SlotHeaderImgScale { get; set; }
        public string SlotHeaderImgPos { get; set; }

        public string CoinSlotUrl { get; set; }
        public string RaidSlotUrl { get; set; }
        public string BagSlotUrl { get; set; }
        public string EnergySlotUrl { get; set; }
        public string ShieldSlotUrl { get; set; }
        public string AttackSlotUrl { get; set; }
        public string JackPotSlotUrl { get; set; }

        public int C { get; set; }
        public int CC { get; set; }
        public int CCC { get; set; }

        public int B { get; set; }
        public int BB { get; set; }
        public int BBB { get; set; }

        public int AAA { get; set; }
        public int SSS { get; set; }
        public int EEE { get; set; }
        public int RRR { get; set; }

        /// <summary>
        /// Each of these is a single string where the top-level ThemeData keeps lists of
        /// RestoCustomImage and SlotCustomImage objects, one object for each image.
        /// </summary>
        public string RestoCustomImgURLs { get; set; }
        public string RestoCustomImgPositions { get; set; }
        public string RestoCustomImgScale { get; set; }
        public string RestoCustomImgLayer { get; set; }
        /// <summary>
        /// These existence flags are strings here but bools on RestoCustomImage.
        /// </summary>
        public string CustomImgExistInResto { get; set; }
        public string CustomImgExistInRaid { get; set; }

        public string SlotCustomImgURLs { get; set; }
        public string SlotCustomPositions { get; set; }
        public string SlotCustomImgScale { get; set; }
        public string SlotCustomImgExist { get; set; }
        public string SlotCustomImgLayer { get; set; }
    }

    /// <summary>
    /// Six fixed ImageUrl and AttackEffectPos pairs, numbered 0 to 5, take the place of
    /// _DishDetailList on the top-level RestaurantDishDetail, so one row holds at most six images.
    /// </summary>
    public class RestaurantDishDetail
    {
        public string DishName { get; set; }
        public string DishDesc { get; set; }
        public string DishPosition { get; set; }
        public string DishScale { get; set; }
        /// <summary>
        /// Free text here; the top-level class maps its _Type to DISHTYPE only on an exact ordinal
        /// match with "food" or "drink".
        /// </summary>
        public string DishType { get; set; }

        public string ImageUrl0 { get; set; }
        public string AttackEffectPos0 { get; set; }

        public string ImageUrl1 { get; set; }
        public string AttackEffectPos1 { get; set; }

        public string ImageUrl2 { get; set; }
        public string AttackEffectPos2 { get; set; }

        public string ImageUrl3 { get; set; }
        public string AttackEffectPos3 { get; set; }

        public string ImageUrl4 { get; set; }
        public string AttackEffectPos4 { get; set; }

        public string ImageUrl5 { get; set; }
        public string AttackEffectPos5 { get; set; }
    }

    /// <summary>
    /// One row for each spin output, with a separate int column for each of five named columns
    /// (Indian through Vietnamese). The top-level SlotPayOut keeps a single _PayValue for each
    /// output instead.
    /// </summary>
    public class SlotPayOut
    {
        public string SpinOutPut { get; set; }
        public string PayItemType { get; set; }
        public int Indian { get; set; }
        public int Chinese { get; set; }
        public int Italian { get; set; }
        public int Japanese { get; set; }
        public int Vietnamese { get; set; }
    }

    /// <summary>
    /// One pet level row: the level number with its upgrade cost and reward value.
    /// </summary>
    public class PetData
    {
        public int LevelNumber { get; set; }
        public int UpgradeCost { get; set; }
        public int RewardValue { get; set; }
    }

    /// <summary>
    /// The reward and level percent fields are strings, so any numbers in them must be parsed by
    /// whatever reads the row.
    /// </summary>
    public class PetInfo
    {
        public int Id { get; set; }
        public string PetName { get; set; }
        public string PetType { get; set; }
        public string PetRewardInfo { get; set; }
        public string PetLevelPercentInfo { get; set; }
        public string PeTNextLevelPercentInfo { get; set; }
    }

    public class ThemeOrderData
    {
        public string CommonRegion { get; set; }
    }

    /// <summary>
    /// Free and paid values sit side by side in one row here, whereas DailySpinPayoutData splits
    /// them into _FreeDailySpinPayout and _PaidDailySpinPayout lists; PaidSpinXmultiplier appears
    /// in both forms.
    /// </summary>
    public class DailySpinPayout
    {
        public double FreeSpinValue { get; set; }
        public string FreeSpinDisplayText { get; set; }
        public double PaidSpinBaseValue { get; set; }
        public string PaidSpinDisplayText { get; set; }
        public int PaidSpinXmultiplier { get; set; }
    }

    /// <summary>
    /// Eight fixed Param fields rather than a list, so exactly eight values fit in one row.
    /// </summary>
    public class DailySpinPercentage
    {
        public int Param1 { get; set; }
        public int Param2 { get; set; }
        public int Param3 { get; set; }
        public int Param4 { get; set; }
        public int Param5 { get; set; }
        public int Param6 { get; set; }
        public int Param7 { get; set; }
        public int Param8 { get; set; }
    }

    /// <summary>
    /// Flat card set row: the pet-unlock reward is a string here but a PetType on the top-level
    /// CardSetData, and the row has neither the reward list nor the card list.
    /// </summary>
    public class CardSetData
    {
        public int OrderId { get; set; }
        public string SetName { get; set; }
        public int UnlocksAtLevel { get; set; }
        public string SetCardIds { get; set; }
        public int SetCompletionRewardSpin { get; set; }
        public string SetCompetionRewardPetUnlock { get; set; }
        public int SetCompetionRewardPetFood { get; set; }
        public int SetCompetionRewardPetEnergy { get; set; }
        public string SetImageUrl { get; set; }
        public string ColorCode { get; set; }
    }

    /// <summary>
    /// Type is a string here, while the top-level CardsData stores it as a CardType.
    /// </summary>
    public class CardsData
    {
        public int CardId { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public int Star { get; set; }
        public int UnlocksAtLevel { get; set; }
        public string Type { get; set; }
    }
}
