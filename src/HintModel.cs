using System.Collections.Generic;

// The hints the player has already learned; ProgressController saves them with PlayerData.
public class HintModel
{
    static HintModel instance;
    public static HintModel Instance => instance ??= new HintModel();

    public List<HintType> LearnedHints;

    HintModel()
    {
        LearnedHints = ProgressController.PlayerData.LearnedHints ?? new List<HintType>();
        // A reload (on resume) brings the stored list back.
        EventAggregator.PlayerDataLoaded.Subscribe(p => LearnedHints = (p[0] as PlayerData).LearnedHints ?? new List<HintType>());
    }
}
